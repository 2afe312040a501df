/*
 * Shows the user's trusted-people screen: a network gauge panel fetched once at creation, plus a
 * paged list of trusted people that grows as the user scrolls to the bottom. OnCreate wires the
 * views, starts the gauge request without awaiting it, and awaits the first page; after that the
 * Scroll handler requests further pages. Paging state is shared through bookmark,
 * canContinueLoadMore and loadingTrustPeopleList. The list object is shared with the adapter, so
 * appended pages appear after a change notification. Gauge results feed the two percentage dials
 * and the details screen, and the optimize button opens a dialog built from the server's optimize
 * response.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;

namespace Velsavo.NewAndroidApp
{

    [Activity(Label = "TrustFlowPeopleTrustActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TrustFlowPeopleTrustActivity : Activity
    {
        View actionBarView;
        ListView lvTrustList;
        LinearLayout btnLearnHow;
        RelativeLayout sectionAccountOptimized,sectionAccountNotOptimized;
        Button btnWhoElseOnVelsavo,btnOptimize;
        TextView txtProgress,txtPeopleTrust,txtMaximizePercent,txtMonetizePercent,txtMaximizeMore,txtMonetizeMore;
        ImageView imgMaximizePointer,imgMonetizePointer;
        /// <summary>
        /// Paging cursor from the last successful page. It is set only when the server says more
        /// pages follow, and a history load needs it to be present.
        /// </summary>
        TrustFlowTrustedPeopleBookmark bookmark;
        /// <summary>
        /// Same list instance the adapter reads, so AddRange on it changes what the ListView shows
        /// once NotifyDataSetChanged runs; a first-page load replaces it with a new list.
        /// </summary>
        List<TrustFlowUserProfileInfo> trustedPeopleList;
        TrustFlowTrustedPeopleListAdapter adapter;
        /// <summary>
        /// Cleared for good once a page arrives whose bookmark says no more follow, which stops the
        /// scroll handler from requesting further pages.
        /// </summary>
        bool canContinueLoadMore = true;
        /// <summary>
        /// True while a page request is in flight, so repeated Scroll events during one request
        /// don't start a second one.
        /// </summary>
        bool loadingTrustPeopleList = false;

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Action bar setup runs before the layout is set; it swaps the title for a custom view
            // whose Done button acts as back.
            LoadCustomizeActionbar();
            SetContentView(Resource.Layout.TrustFlowPeopleTrustLayout);

            lvTrustList = FindViewById<ListView>(Resource.Id.lvPeopleTrust);
            btnLearnHow = FindViewById<LinearLayout>(Resource.Id.btnLearnHow);
            sectionAccountOptimized = FindViewById<RelativeLayout>(Resource.Id.section_accountOptimized);
            sectionAccountNotOptimized = FindViewById<RelativeLayout>(Resource.Id.section_accountNotOptimized);
            btnWhoElseOnVelsavo = FindViewById<Button>(Resource.Id.btnWhoElseOnVelsavo);
            btnOptimize = FindViewById<Button>(Resource.Id.btnOptimize);
            txtProgress = FindViewById<TextView>(Resource.Id.txtProgress);
            txtPeopleTrust = FindViewById<TextView>(Resource.Id.txtPeopleTrust);
            txtMaximizePercent = FindViewById<TextView>(Resource.Id.txtMaximizePercent);
            txtMonetizePercent = FindViewById<TextView>(Resource.Id.txtMonetizePercent);
            txtMaximizeMore = FindViewById<TextView>(Resource.Id.txtMaximizeMore);
            txtMonetizeMore = FindViewById<TextView>(Resource.Id.txtMonetizeMore);
            imgMaximizePointer = FindViewById<ImageView>(Resource.Id.imgMaximizePointer);
            imgMonetizePointer = FindViewById<ImageView>(Resource.Id.imgMonetizePointer);

            btnLearnHow.Click += (sender, e) =>
            {
                StartActivity(new Intent(this,typeof(VideoPlayerActivity)));
            };

            btnWhoElseOnVelsavo.Click += (sender, e) =>
            {
                StartActivity(new Intent(this,typeof(InviteSyncCoverPage)));
            };

            // Starts empty so the Scroll handler's count check has a list to test before the first
            // page arrives.
            trustedPeopleList = new List<TrustFlowUserProfileInfo>();
            lvTrustList.Scroll += async (sender, e) =>
            {
                if (trustedPeopleList == null || trustedPeopleList.Count == 0)
                    return;
                // Fires when the last row is on screen: with 50 rows, LastVisiblePosition 49
                // triggers the next page, unless a load is already running or the end was reached.
                if (lvTrustList.LastVisiblePosition == trustedPeopleList.Count - 1
                    && !loadingTrustPeopleList && canContinueLoadMore)
                {
                    await LoadTrustedPeopleList(true);
                }
            };

            // Not awaited, so the gauge request and the first page load run at the same time; each
            // one updates only its own views.
            LoadNetworkGaugeInfo();
            await LoadTrustedPeopleList();
			// The first page can come back empty while still yielding a bookmark; one extra
			// history load then tries the next page so the screen isn't left blank.
			if (trustedPeopleList.Count == 0 && bookmark != null)
			{
				await LoadTrustedPeopleList(true);
			}
        }

        /// <summary>
        /// Fetches gauge data and, on success, fills the dials and attaches the click handlers that
        /// need the result; on failure nothing is filled or wired, so the More and Optimize
        /// controls do nothing.
        /// </summary>
        private async void LoadNetworkGaugeInfo()
        {
            WebDataRequestHandler handler = new WebDataRequestHandler();
            var gaugeResult = await handler.GetNetworkGaugeInfo();
            if (gaugeResult.success)
            {
                SetTutorialProgress(gaugeResult.watchPercentage);
                // Only the not-optimized case changes visibility; when earnings are optimized, the
                // layout's default visibility stands.
                if (!gaugeResult.EarningsOptimized)
                {
                    sectionAccountNotOptimized.Visibility = ViewStates.Visible;
                    sectionAccountOptimized.Visibility = ViewStates.Gone;
                }
                var maximizeGaugeRotation = gaugeResult.MaximizeYourNetworkGaugePercentile;
                var monetizeGaugeRotation = gaugeResult.MonetizeYourNetworkGaugePercentile;
                // Percentiles are fractions turned into whole percents by truncation, so 0.456
                // becomes 45%.
                txtMaximizePercent.Text = (int)(maximizeGaugeRotation * 100) + "%";
                txtMonetizePercent.Text = (int)(monetizeGaugeRotation * 100) + "%";
                // Pointer rotation comes from the same fraction through a shared utility, so the
                // text and the dial use one source value.
                imgMaximizePointer.Rotation = TrustFlowUtility.GetGaugeRotationPercentage(maximizeGaugeRotation);
                imgMonetizePointer.Rotation = TrustFlowUtility.GetGaugeRotationPercentage(monetizeGaugeRotation);

                // These handlers capture this gaugeResult, so the details screen gets the values
                // as fetched when the activity was created.
                txtMaximizeMore.Click += (sender, e) =>
                {
                    this.HandleMoreButtonClickAction(gaugeResult, 1);
                };
                txtMonetizeMore.Click += (sender, e) =>
                {
                    this.HandleMoreButtonClickAction(gaugeResult, 2);
                };

                btnOptimize.Click += (sender, e) =>
                {
                    this.HandleOptimizeButtonClickAction();
                };
            }
        }

        /// <summary>
        /// Opens the gauge details screen with every gauge value as a float extra. ONGPick tells it
        /// which gauge was tapped: 1 from the Maximize panel and 2 from Monetize. FromTrustFlow
        /// marks the caller.
        /// </summary>
        private void HandleMoreButtonClickAction(NetworkGaugesResult gaugeResult,int ONGPick)
        {
            Intent newIntent = new Intent(this,typeof(ONGMoreActivity));
            newIntent.PutExtra ("EarningsOptimized", gaugeResult.EarningsOptimized);
            newIntent.PutExtra ("MaximizeYourNetworkGaugePercentile", (float)gaugeResult.MaximizeYourNetworkGaugePercentile);
            newIntent.PutExtra ("BuildALargeNetworkGaugePercentile", (float)gaugeResult.BuildALargeNetworkGaugePercentile);
            newIntent.PutExtra ("StimulateYourNetworkGaugePercentile", (float)gaugeResult.StimulateYourNetworkGaugePercentile);
            newIntent.PutExtra ("MonetizeYourNetworkGaugePercentile", (float)gaugeResult.MonetizeYourNetworkGaugePercentile);
            newIntent.PutExtra ("EarningByPostingGaugePercentile", (float)gaugeResult.EarningByPostingGaugePercentile);
            newIntent.PutExtra ("EarningBySellingGaugePercentile", (float)gaugeResult.EarningBySellingGaugePercentile);
            newIntent.PutExtra ("OfferManyItemsForSaleGaugePercentile", (float)gaugeResult.OfferManyItemsForSaleGaugePercentile);
            newIntent.PutExtra ("SponsorManyItemsGaugePercentile", (float)gaugeResult.SponsorManyItemsGaugePercentile);
            newIntent.PutExtra ("PostFrequencyGaugePercentile", (float)gaugeResult.PostFrequencyGaugePercentile);
            newIntent.PutExtra ("PostQualityGaugePercentile", (float)gaugeResult.PostQualityGaugePercentile);
            newIntent.PutExtra ("FromTrustFlow",true);
			newIntent.PutExtra("ONGPICK", ONGPick);
            StartActivity(newIntent);
        }

        /// <summary>
        /// Sizes the progress strip as a share of the current txtProgress width: at 400 px and 25
        /// percent, 400 * 25 / 100 gives a strip 100 px wide and 8 px tall. The math is integer, so
        /// fractions of a pixel are dropped.
        /// </summary>
        private void SetTutorialProgress(int watchPercentage)
        {
            RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(Convert.ToInt32(txtProgress.Width * watchPercentage / 100), 8);
            // Anchors the strip's left edge to the Learn How button so it lines up with it.
            lp.AddRule(LayoutRules.AlignLeft, Resource.Id.btnLearnHow);
            lp.SetMargins(8, 0, 8, -16);
            txtProgress.LayoutParameters = lp;
            txtProgress.Invalidate();
        }

        /// <summary>
        /// Fetches one page of 50 trusted people. Without isLoadingHistory it requests from the
        /// start with cursor values 0 and 0, replaces the list and builds a fresh adapter. With it,
        /// the bookmark's last user number and trust bar percentage are passed as the cursor, and
        /// the page is appended. A history load needs bookmark and adapter already set by an
        /// earlier successful first load.
        /// </summary>
        private async System.Threading.Tasks.Task LoadTrustedPeopleList(bool isLoadingHistory = false)
        {
            // Set before the await and cleared at the end, so the Scroll handler skips its
            // triggers in between.
            loadingTrustPeopleList = true;
            ProgressDialog dialog = Utilities.BuildProgressDialog(this, "Loading...");

            TrustFlowPeopleITrustResult peopleITrustResult;
            if(isLoadingHistory)
            {
                peopleITrustResult = 
                    await new WebDataRequestHandler().GetTrustedPeopleList(bookmark.LastSeenTargetUserNo,50,bookmark.TrustBarPercentage, MainActivity.authentication);
            }
            else
            {
                peopleITrustResult = 
                    await new WebDataRequestHandler().GetTrustedPeopleList(0,50,0, MainActivity.authentication);
            }

            if (peopleITrustResult.Success)
            {
                if(isLoadingHistory)
                {
                    trustedPeopleList.AddRange(peopleITrustResult.TrustedPeopleList);
                    adapter.NotifyDataSetChanged();
                }
                else
                {
                    // A new adapter is needed here because the old one still points at the
                    // previous list object.
                    trustedPeopleList = peopleITrustResult.TrustedPeopleList;
                    adapter = new TrustFlowTrustedPeopleListAdapter(this, trustedPeopleList);
                    lvTrustList.Adapter = adapter;
                }

                // The bookmark moves forward only when more pages exist; otherwise the previous
                // one is kept and canContinueLoadMore blocks further loads.
                if(peopleITrustResult.Bookmark.CanContinue)
                {
                    bookmark = peopleITrustResult.Bookmark;
                }
                else
                {
                    canContinueLoadMore = false;
                }

                // The count covers all pages loaded so far, so two full pages show 100.
                txtPeopleTrust.Text = "People I trust ( " + trustedPeopleList.Count + " )";
            }
            
            // Runs whether or not the request succeeded, so a failed page leaves the list as it
            // was.
            dialog.Cancel();
            loadingTrustPeopleList = false;
        }

        /// <summary>
        /// Replaces the standard action bar with a custom layout, hides its delete button and
        /// title, and turns its right button into Done, which behaves like the back key.
        /// </summary>
        private void LoadCustomizeActionbar()
        {
            ActionBar.SetDisplayShowCustomEnabled(true);
            ActionBar.SetDisplayShowHomeEnabled(false);
            ActionBar.SetDisplayShowTitleEnabled(false);

            LayoutInflater layoutInflater = (LayoutInflater)ApplicationContext.GetSystemService(Context.LayoutInflaterService);
            actionBarView = layoutInflater.Inflate(Resource.Layout.ActionbarCustomizationLayout, null);
            var layout = new ActionBar.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ActionBar.SetCustomView(actionBarView, layout);

            Button btnDelete = actionBarView.FindViewById<Button>(Resource.Id.btnDelete);
            TextView actionBarTitle = actionBarView.FindViewById<TextView>(Resource.Id.actionbar_title);
            Button btnDone = actionBarView.FindViewById<Button>(Resource.Id.btnDone);

            btnDelete.Visibility = ViewStates.Invisible;
            actionBarTitle.Visibility = ViewStates.Invisible;
            btnDone.Text = "Done";
            btnDone.Click += (sender, e) =>
            {
                OnBackPressed();
            };
        }

        /// <summary>
        /// Asks the server to optimize the account, then shows a dialog describing the outcome. A
        /// WebException or a null result ends the method with no dialog. On success, only the
        /// success rows, title and OK are shown. On failure, each row pair shows the variant chosen
        /// by its flag, the fees row appears when fees aren't current, and Pay replaces OK.
        /// </summary>
        private async void HandleOptimizeButtonClickAction()
        {
            AlertDialog dialog;
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            LayoutInflater inflater = LayoutInflater;


            View vw = inflater.Inflate(Resource.Layout.TrustFlowOptimizeAccountDialog, null);
            var failTitle = vw.FindViewById<RelativeLayout>(Resource.Id.optimize_failTitle);
            var description11 = vw.FindViewById<LinearLayout>(Resource.Id.descriptionLayout11);

            var description12 = vw.FindViewById<LinearLayout>(Resource.Id.descriptionLayout11_1);
            var description21 = vw.FindViewById<LinearLayout>(Resource.Id.descriptionLayout21);
            var description22 = vw.FindViewById<LinearLayout>(Resource.Id.descriptionLayout22);
            var description31 = vw.FindViewById<LinearLayout>(Resource.Id.descriptionLayout31);
            var description32 = vw.FindViewById<LinearLayout>(Resource.Id.descriptionLayout32);
            var description41 = vw.FindViewById<LinearLayout>(Resource.Id.descriptionLayout41);
            var pay = vw.FindViewById<TextView>(Resource.Id.optimize_descriptionPay);
            var ok = vw.FindViewById<TextView>(Resource.Id.optimize_descriptionOk);
            var successTitle = vw.FindViewById<TextView>(Resource.Id.optimize_successTitle);
            var cancelbutton = vw.FindViewById<ImageView>(Resource.Id.cancelbutton);

            NewsFeedUpdater up = new NewsFeedUpdater();

            ONGOptimizeResult optimizeResult;
            try
            {
                optimizeResult = await up.optimizeAccount(MainActivity.authentication);
            }
            catch (System.Net.WebException)
            {
                optimizeResult = null;
            }

            if (optimizeResult == null)
                return;

            if (optimizeResult.success)
            {
                description11.Visibility = ViewStates.Visible;
                description12.Visibility = ViewStates.Gone;
                description21.Visibility = ViewStates.Visible;
                description22.Visibility = ViewStates.Gone;
                description31.Visibility = ViewStates.Visible;
                description32.Visibility = ViewStates.Gone;
                description41.Visibility = ViewStates.Gone;
                pay.Visibility = ViewStates.Gone;
                ok.Visibility = ViewStates.Visible;
                successTitle.Visibility = ViewStates.Visible;
                failTitle.Visibility = ViewStates.Gone;

            }
            else
            {
                // Each row pair is mutually exclusive: one row is visible and the other gone,
                // chosen by the matching flag.
                if (optimizeResult.payLaterEnabled == true)
                {
                    description11.Visibility = ViewStates.Visible;
                    description12.Visibility = ViewStates.Gone;
                }
                else
                {
                    description11.Visibility = ViewStates.Gone;
                    description12.Visibility = ViewStates.Visible;
                }

                if (optimizeResult.starterBoostEnabled == true)
                {
                    description21.Visibility = ViewStates.Visible;
                    description22.Visibility = ViewStates.Gone;

                }
                else
                {
                    description21.Visibility = ViewStates.Gone;
                    description22.Visibility = ViewStates.Visible;
                }

                if (optimizeResult.automaticUpgradeEnabled == true)
                {
                    description31.Visibility = ViewStates.Visible;
                    description32.Visibility = ViewStates.Gone;
                }
                else
                {
                    description31.Visibility = ViewStates.Gone;
                    description32.Visibility = ViewStates.Visible;
                }

                // The fees row shows only when pay-later fees are not current.
                if (optimizeResult.payLaterFeesCurrent == true)
                {
                    description41.Visibility = ViewStates.Gone;
                }
                else
                {
                    description41.Visibility = ViewStates.Visible;
                }
                successTitle.Visibility = ViewStates.Gone;
                failTitle.Visibility = ViewStates.Visible;
                ok.Visibility = ViewStates.Gone;
                pay.Visibility = ViewStates.Visible;
            }

            builder.SetView(vw);
            dialog = builder.Create();

            // The handlers reference dialog, which is assigned just above, so they close the
            // instance that was created and shown.
            cancelbutton.Click += (object ser, EventArgs ee) =>
            {
                dialog.Cancel();
            };

            ok.Click += (object ser, EventArgs ee) =>
            {
                dialog.Cancel();
            };

            // Pay opens the server-provided redirection URL in the in-app web view; it does not
            // cancel the dialog.
            pay.Click += (sr, eee) =>
            {
                Intent newIntent = new Intent(this, typeof(WebViewActivity));
                newIntent.PutExtra("URL", optimizeResult.RedirectionURL);
                StartActivity(newIntent);
            };

            dialog.Show();
        }
    }
}
