/*
 * Shows three swipeable tabs of network-growth advice, each built as a fragment whose arguments
 * are copied from the launching intent's gauge percentiles and flags. OnCreate builds the three
 * fragments, sets the layout, and adds the fragments to a pager adapter. It then adds one tab per
 * page and opens the page named by ONGPICK. OptimizeNowFragment shows either an already-optimized
 * area or a boost action. Tapping optimize fetches the account's settings and shows them in a
 * dialog. Accepting the changes there stores EarningsOptimized in shared preferences and switches
 * the fragment to its optimized area.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Auth;
namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// A portrait-only host; back simply finishes it.
    /// </summary>
    [Activity (Label = "ONGMoreActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ONGMoreActivity : FragmentActivity
    {
        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);
            // The same flag is forwarded to both the Maximize and Monetize fragments.
            bool FromTrustFlow = Intent.GetBooleanExtra ("FromTrustFlow", false);
            // Each fragment gets its own Bundle as Arguments before it is added. A float extra the
            // caller did not send is stored as 0f, so that gauge shows zero.
            Bundle OptimizeBundle = new Bundle ();
            OptimizeBundle.PutBoolean ("EarningsOptimized", Intent.GetBooleanExtra ("EarningsOptimized", false)); 
            Android.Support.V4.App.Fragment OptimizeFragment = new OptimizeNowFragment ();
            OptimizeFragment.Arguments = OptimizeBundle;
            // OpenWoundRadiant carries the three percentiles and the flag for MaximizeFragment.
            Bundle OpenWoundRadiant = new Bundle ();
            OpenWoundRadiant.PutFloat ("MaximizeYourNetworkGaugePercentile", Intent.GetFloatExtra ("MaximizeYourNetworkGaugePercentile", 0f)); 
            OpenWoundRadiant.PutFloat ("BuildALargeNetworkGaugePercentile", Intent.GetFloatExtra ("BuildALargeNetworkGaugePercentile", 0f)); 
            OpenWoundRadiant.PutFloat ("StimulateYourNetworkGaugePercentile", Intent.GetFloatExtra ("StimulateYourNetworkGaugePercentile", 0f)); 
            OpenWoundRadiant.PutBoolean ("FromTrustFlow", FromTrustFlow);
            Android.Support.V4.App.Fragment MaximizeFragment = new MaximizeFragment ();
            MaximizeFragment.Arguments = OpenWoundRadiant;
            // MonetizeMoreFragment receives seven percentiles plus the flag.
            Bundle MonetizeBundle = new Bundle ();
            MonetizeBundle.PutFloat ("OfferManyItemsForSaleGaugePercentile", Intent.GetFloatExtra ("OfferManyItemsForSaleGaugePercentile", 0f)); 
            MonetizeBundle.PutFloat ("PostFrequencyGaugePercentile", Intent.GetFloatExtra ("PostFrequencyGaugePercentile", 0f)); 
            MonetizeBundle.PutFloat ("SponsorManyItemsGaugePercentile", Intent.GetFloatExtra ("SponsorManyItemsGaugePercentile", 0f)); 
            MonetizeBundle.PutFloat ("PostQualityGaugePercentile", Intent.GetFloatExtra ("PostQualityGaugePercentile", 0f)); 
            MonetizeBundle.PutFloat ("MonetizeYourNetworkGaugePercentile", Intent.GetFloatExtra ("MonetizeYourNetworkGaugePercentile", 0f)); 
            MonetizeBundle.PutFloat ("EarningByPostingGaugePercentile", Intent.GetFloatExtra ("EarningByPostingGaugePercentile", 0f));
            MonetizeBundle.PutFloat ("EarningBySellingGaugePercentile",Intent.GetFloatExtra ("EarningBySellingGaugePercentile",0f)); 
            MonetizeBundle.PutBoolean ("FromTrustFlow", FromTrustFlow);
            Android.Support.V4.App.Fragment MonetizeMoreFragment = new MonetizeMoreFragment ();
            MonetizeMoreFragment.Arguments = MonetizeBundle;
            // The layout must be set before FindViewById below can locate the pager.
            SetContentView (Resource.Layout.ongMore);
            // Tab navigation must be on before tabs are added to the action bar.
            ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;
            Android.Support.V4.View.ViewPager viewPager = FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.viewpager);
            // The order of AddFragment fixes the page indexes (Optimize 0, Maximize 1, Monetize 2)
            // that the tabs and ONGPICK rely on.
            var adapter = new ThreeFragmentPagerAdapter(this.SupportFragmentManager);
            adapter.AddFragment (OptimizeFragment);
            adapter.AddFragment (MaximizeFragment);
            adapter.AddFragment (MonetizeMoreFragment);
            viewPager.Adapter = adapter;
            viewPager.SetOnPageChangeListener (new ViewPageListener (this.ActionBar));
            // With only three pages, a limit of 3 keeps every fragment alive while swiping, so no
            // page is rebuilt.
            viewPager.OffscreenPageLimit = 3;
            // Tabs are added in the same order as the fragments so tab positions line up with page
            // indexes.
            this.ActionBar.AddTab (viewPager.GetViewPageTab (this.ActionBar, Resource.String.ongTabtitle1, this));
            this.ActionBar.AddTab (viewPager.GetViewPageTab (this.ActionBar, Resource.String.ongTabtitle2, this));
            this.ActionBar.AddTab (viewPager.GetViewPageTab (this.ActionBar, Resource.String.ongTabtitle3, this));
            // The tabs exist but the action bar is hidden, so the pager's swipe is the visible
            // navigation.
            ActionBar.Hide ();
            // ONGPICK is used as the page index and applied without animation; when it is absent,
            // the SHOW_MAXIMIZE_SCREEN value is cast to an index instead.
            viewPager.SetCurrentItem (this.Intent.GetIntExtra ("ONGPICK", (int)ONGEditOptionView.EditOptions.SHOW_MAXIMIZE_SCREEN), false);
        }
        public override void OnBackPressed ()
        {
            Finish ();
        }
    }

    /// <summary>
    /// The optimize tab; its state comes from Arguments and can later be changed by the dialog.
    /// </summary>
    public class OptimizeNowFragment: Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// False unless Arguments supplies true; the accept handler also sets it.
        /// </summary>
        bool EarningsOptimized;
        public override void OnCreate (Bundle savedInstanceState) 
        {
            base.OnCreate (savedInstanceState);
        }
        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView (inflater,container,savedInstanceState);
            View view = inflater.Inflate (Resource.Layout.ongOptimizeView, container, false);
        
            if (Arguments != null) 
            {
                EarningsOptimized = this.Arguments.GetBoolean ("EarningsOptimized");
            }
            // Exactly one of the two areas is visible, chosen by the flag.
            if (EarningsOptimized) 
            {
                view.FindViewById<LinearLayout> (Resource.Id.optimizeArea1).Visibility = ViewStates.Visible;
                view.FindViewById<LinearLayout> (Resource.Id.boost_action).Visibility = ViewStates.Gone;

            } 
            else 
            {
                view.FindViewById<LinearLayout> (Resource.Id.optimizeArea1).Visibility = ViewStates.Gone;
                view.FindViewById<LinearLayout> (Resource.Id.boost_action).Visibility = ViewStates.Visible;

            }
            // Each tap fetches fresh results and builds a new dialog from a freshly inflated
            // layout.
            view.FindViewById<TextView> (Resource.Id.optimize_now).Click += async (sender,e)=>{
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder (this.Activity);
                View dig = inflater.Inflate (Resource.Layout.ongOptimizeDialog, null);
                RelativeLayout loadingLayout = dig.FindViewById<Android.Widget.RelativeLayout> (Resource.Id.loadingLayout);
                LinearLayout payLaterAreaYES = dig.FindViewById<LinearLayout> (Resource.Id.payLaterYES);
                LinearLayout payLaterAreaNO = dig.FindViewById<LinearLayout> (Resource.Id.payLaterNO);
                LinearLayout starterControlAreaYES = dig.FindViewById<LinearLayout> (Resource.Id.starterYES);
                LinearLayout starterControlAreaNO = dig.FindViewById<LinearLayout> (Resource.Id.starterNO);
                LinearLayout autoUpgradeAreaYES = dig.FindViewById<LinearLayout> (Resource.Id.autoYES);
                LinearLayout autoUpgradeAreaNO = dig.FindViewById<LinearLayout> (Resource.Id.autoNO);
                LinearLayout flatFeeArea = dig.FindViewById<LinearLayout> (Resource.Id.flatFeeArea);
                LinearLayout buyEarnedPointsSourceYESView = dig.FindViewById<LinearLayout> (Resource.Id.buyEarnedPointsSourceYESView);
                LinearLayout buyEarnedPointsSourceNOView = dig.FindViewById<LinearLayout> (Resource.Id.buyEarnedPointsSourceNOView);
                TextView processLabel = dig.FindViewById<TextView> (Resource.Id.processing);
                TextView processingComplete = dig.FindViewById<TextView> (Resource.Id.changesAccepted);
                TextView optimizationFindings = dig.FindViewById<TextView> (Resource.Id.optimizationFindings);
                ImageView closeBox = dig.FindViewById <ImageView>(Resource.Id.closeBox); 
                NewsFeedUpdater ud = new NewsFeedUpdater ();
                ONGOptimizeResult optimizeResult;
                // A WebException is turned into null, and the handler then returns without showing
                // any dialog.
                try {
                    optimizeResult = await ud.optimizeAccount (MainActivity.authentication);
                } catch (System.Net.WebException) {
                    optimizeResult = null;
                }
                if (optimizeResult == null)
                    return;
                // On success, every YES area is shown, the flat-fee and processing views are
                // hidden, and the accept label becomes visible.
                if (optimizeResult.success) {
                    payLaterAreaYES.Visibility = ViewStates.Visible;
                    payLaterAreaNO.Visibility = ViewStates.Gone;
                    starterControlAreaYES.Visibility = ViewStates.Visible;
                    starterControlAreaNO.Visibility = ViewStates.Gone;
                    autoUpgradeAreaYES.Visibility = ViewStates.Visible;
                    autoUpgradeAreaNO.Visibility = ViewStates.Gone;
                    flatFeeArea.Visibility = ViewStates.Gone;
                    processLabel.Visibility = ViewStates.Gone;
                    processingComplete.Visibility = ViewStates.Visible;
                    optimizationFindings.Visibility = ViewStates.Visible;
                    loadingLayout.Visibility = ViewStates.Gone;
                } else {
                    // Otherwise each setting picks its YES or NO area separately. The flat-fee
                    // area appears only when pay-later fees are not current.
                    if (optimizeResult.payLaterEnabled) {
                        payLaterAreaYES.Visibility = ViewStates.Visible;
                        payLaterAreaNO.Visibility = ViewStates.Gone;
                    } else {
                        payLaterAreaYES.Visibility = ViewStates.Gone;
                        payLaterAreaNO.Visibility = ViewStates.Visible;
                    }
                    if (optimizeResult.starterBoostEnabled) {
                        starterControlAreaYES.Visibility = ViewStates.Visible;
                        starterControlAreaNO.Visibility = ViewStates.Gone;
                    } else {
                        starterControlAreaYES.Visibility = ViewStates.Gone;
                        starterControlAreaNO.Visibility = ViewStates.Visible;
                    }
                    if (optimizeResult.automaticUpgradeEnabled) {
                        autoUpgradeAreaYES.Visibility = ViewStates.Visible;
                        autoUpgradeAreaNO.Visibility = ViewStates.Gone;
                    } else {
                        autoUpgradeAreaYES.Visibility = ViewStates.Gone;
                        autoUpgradeAreaNO.Visibility = ViewStates.Visible;
                    }
                    if (optimizeResult.payLaterFeesCurrent) {
                        flatFeeArea.Visibility = ViewStates.Gone;
                    } else {
                        flatFeeArea.Visibility = ViewStates.Visible;
                    }
                    // The unsuccessful case shows loading and the processing label, whose click
                    // opens the redirection page, instead of the accept label.
                    optimizationFindings.Visibility = ViewStates.Gone;
                    loadingLayout.Visibility = ViewStates.Visible;
                    processingComplete.Visibility = ViewStates.Gone;
                    processLabel.Visibility = ViewStates.Visible;
                }
                // The dialog is created only after all visibilities are set, and the close box
                // cancels it.
                builder.SetView (dig);
                var optimizeDialog = builder.Create ();
                closeBox.Click+=(ser,ee)=>{
                    optimizeDialog.Cancel();
                };
                processLabel.Click+= (sr,eee)=>{
                    Intent webView = new Intent(Activity,typeof(WebViewActivity));
                    // RedirectionURL comes from the same result that filled the dialog.
                    webView.PutExtra("URL",optimizeResult.RedirectionURL);
                    StartActivity(webView);
                };
                // Accepting stores the flag under the "MyApp" preferences with Apply, which does
                // not block. It then swaps the fragment's areas to match and closes the dialog.
                processingComplete.Click += (ser, ee) => {
                    EarningsOptimized = true;
                    ISharedPreferencesEditor editor = Application.Context.GetSharedPreferences ("MyApp", FileCreationMode.Private).Edit ();
                    editor.PutBoolean("EarningsOptimized", EarningsOptimized);
                    editor.Apply ();
                    view.FindViewById<LinearLayout> (Resource.Id.optimizeArea1).Visibility = ViewStates.Visible;
                    view.FindViewById<LinearLayout> (Resource.Id.boost_action).Visibility = ViewStates.Gone;
                    optimizeDialog.Cancel ();
                };
                optimizeDialog.Show ();
            };
            // Acknowledging closes the whole hosting activity, not just this tab.
            view.FindViewById<Button> (Resource.Id.optimizeSeenButton).Click+= (object sender, EventArgs e) => {
                Activity.Finish();
            };
            return view;
        } 
    }
}
