/*
 * An activity that installs a custom action bar and then shows one of three layouts, chosen by the
 * "SyncPageType" intent extra: the cover page, the take-break page or the product listing page.
 * Its click handlers start other activities. The product listing section first asks the server
 * whether today's listing limit is reached. Back, skip and home all restart the task at the
 * profile web view with the auto-login URL. Home also pops the first queued user from
 * TrustFlowUserInfoDownloader.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Newtonsoft.Json;
using Velsavo.NewAndroidApp;
using System.Collections.Generic;
using Android.Util;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// LoadCustomizeActionbar uses ActionBar directly, so the theme named here must supply an
    /// action bar.
    /// </summary>
    [Activity(Label = "Circle of trust", Theme = "@style/Theme.TrustFlowNavigation", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TrustFlowSyncCoverPageActivity : Activity
    {
        //LoadTrustFlowSyncCoverPage
        private TextView txtBuiltTrust;
        /// <summary>
        /// These cover-page views are looked up only by LoadTrustFlowSyncCoverPage and stay null
        /// for the other page types.
        /// </summary>
        private Button btnWhosOn;
        private TextView txtSkip;

        //LoadTrustFlowSyncProductListingPage
        private RelativeLayout sectionItem;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The custom action bar is installed for every page type, before the switch sets the
            // content view.
            LoadCustomizeActionbar();

            // A missing extra gives null, and null or any unknown value falls through to the cover
            // page.
            switch (Intent.GetStringExtra("SyncPageType"))
            {
                case "TakeBreak":
                    LoadTrustFlowSyncTakeBreakPage();
                    break;
                case "ProductListing":
                    LoadTrustFlowSyncProductListingPage();
                 
                    break;
                default:
                    LoadTrustFlowSyncCoverPage();
                    break;
            }
        }
        private void LoadTrustFlowSyncTakeBreakPage()
        {
            SetContentView(Resource.Layout.TrustFlowSyncTakeBreakPage);
        }

        private void LoadTrustFlowSyncProductListingPage()
        {
            SetContentView(Resource.Layout.TrustFlowSyncProductListingPage);

            sectionItem =
               FindViewById<RelativeLayout>(Resource.Id.section_item);

            // The handler is async, so each tap sends its own daily-limit request and then starts
            // its own activity.
            sectionItem.Click += async (object sender, EventArgs e) =>
            {
                var listingTypeResult =
                    await WebDataRequest.GetDailyLimit(RateLimitingActionType.List);
                // Only a successful response that reports the limit as reached redirects; a failed
                // request goes on to the selling screen.
                if (listingTypeResult.Success && listingTypeResult.ActionReachLimit)
                {
                    TrustFlowUtility.RedirectToDailyLimitActivity(this,listingTypeResult, TrustFlowUtility.PageType.List);
                }
                else
                {
                    StartActivity(new Intent(this, typeof(ProductListingSellProductActivity)));
                }
            };
        }

        private void LoadTrustFlowSyncCoverPage()
        {
            SetContentView(Resource.Layout.TrustFlowSyncCoverPage);

            txtBuiltTrust =
                FindViewById<TextView>(Resource.Id.txt_nb_of_trust);
            btnWhosOn =
                FindViewById<Button>(Resource.Id.btn_whos_on);
            txtSkip =
                FindViewById<TextView>(Resource.Id.txt_skip);
            
            txtBuiltTrust.Text =
                "You've built trust with over 50 people on velsavo.";

            btnWhosOn.Click += delegate
            {
                // The extra tells InviteSyncCoverPage that it was opened from this trust page.
                this.StartActivity(new Intent(
                    this, typeof(InviteSyncCoverPage))
                    .PutExtra("FromPeopleTrustPage", true));
                
            };

            txtSkip.Click += delegate
            {
                // NewTask with ClearTask clears the current task, so the web view becomes its root
                // and Back cannot return here.
                this.StartActivity(new Intent(
                        this,
                        typeof(MobileProfileWebViewActivity))
                        .PutExtra("URL", MainActivity.AutoLoginCOTURL)
                        .AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
            };
        }

        private void LoadCustomizeActionbar()
        {
            // Show Custom Actionbar with back, home and logo buttons
            ActionBar.SetDisplayShowCustomEnabled(true);
            ActionBar.SetDisplayShowHomeEnabled(false);
            ActionBar.SetDisplayShowTitleEnabled(false);
            // The layout is inflated with a null parent, so its root layout parameters are
            // ignored; the MatchParent params below make the bar fill the action bar area.
            var customizedActionBar =
                this.ApplicationContext
                .GetSystemService(Context.LayoutInflaterService)
                .JavaCast<LayoutInflater>()
                .Inflate(Resource.Layout.CustomizeActionbar, null);
            var layoutParams =
                new ActionBar.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ActionBar.SetCustomView(customizedActionBar, layoutParams);

            //Set listener for back button
            customizedActionBar
                .FindViewById<LinearLayout>(Resource.Id.backButton)
                .Click += delegate
                {
                    // The back button starts a new TrustFlowBackPageActivity and does not finish
                    // this one.
                    StartActivity(new Intent(this, typeof(TrustFlowBackPageActivity)));
                };

            //Start home page listener
            customizedActionBar.FindViewById<LinearLayout>(Resource.Id.btnGoHome).Click += delegate
            {
                this.StartActivity(new Intent(
                        this,
                        typeof(MobileProfileWebViewActivity))
                        .PutExtra("URL", MainActivity.AutoLoginCOTURL)
                        .AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));

                // RemoveFirst cannot be awaited, so any refill of the user queue may still be
                // running after the web view starts.
                TrustFlowUserInfoDownloader.RemoveFirst();

            };

            // When inflated, assign all buttons and image variables
            ImageView logo =
                customizedActionBar.FindViewById<ImageView>(Resource.Id.actionbarLogo);
            ImageView btnMessage =
                customizedActionBar.FindViewById<ImageView>(Resource.Id.imgMsgIcon);
            ImageView btnInvite =
                customizedActionBar.FindViewById<ImageView>(Resource.Id.imgInviteIcon);
            ImageView btnBalance =
                customizedActionBar.FindViewById<ImageView>(Resource.Id.imgBalancesIcon);
            ImageView btnMore =
                customizedActionBar.FindViewById<ImageView>(Resource.Id.imgMoreIcon);

            // The message, invite, balance and more icons each start their activity with no flags,
            // so it is stacked above this one.
            btnMessage.Click += (object sender, EventArgs e) =>
            {
                StartActivity(new Intent(this, typeof(InboxMessageActivity)));
            };

            btnInvite.Click += (object sender, EventArgs e) =>
            {
                StartActivity(new Intent(this, typeof(InviteSyncCoverPage)));
            };

            btnBalance.Click += (object sender, EventArgs e) =>
            {
                StartActivity(new Intent(this, typeof(BalanceActivity)));
            };

            btnMore.Click += (object sender, EventArgs e) =>
            {
                StartActivity(new Intent(this, typeof(MoreActivity)));
            };

            logo.SetImageDrawable(ContextCompat.GetDrawable(this, Resource.Drawable.ActionbarLogo));
        }
        /// <summary>
        /// Base is not called, so the default finish does not happen; the task is reset to the
        /// profile web view instead.
        /// </summary>
        public override void OnBackPressed()
        {
            StartActivity(new Intent(
                        this,
                        typeof(MobileProfileWebViewActivity))
                        .PutExtra("URL", MainActivity.AutoLoginCOTURL)
                        .AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
        }
    }
}
