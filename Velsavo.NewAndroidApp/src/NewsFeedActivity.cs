/*
 * Shows the signed-in user's news feed in a ListView and loads older pages as the user scrolls.
 * OnCreate wires the views and calls Initialization, which awaits GetNewsFeed (up to three
 * attempts) and only then sets layoutCreated so that scroll handling begins. OnResume attaches the
 * scroll handlers. The Scroll handler slides the post-button bar out of view or back, and starts
 * GetOlderFeed when the last row is visible; getOlderFeedLocked keeps a second page request from
 * starting while one is running. A successful result from request code 100 runs SwitchFilter,
 * which saves new feed filters and reloads the whole feed; the fields result, stories,
 * olderStoryURL and progress are shared between these paths.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;
using System.Net;
using System.Threading.Tasks;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "Back", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ParentActivity = (typeof(MobileProfileWebViewActivity)), ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class NewsFeedActivity : Activity
    {
        public static readonly int SELECT_FRIEND_CATEGORY = 3;

        private ListView lvNewsFeed;

        private LinearLayout btnStatus;
        private LinearLayout btnPhoto;
        private LinearLayout btnSection;

        private NewsFeedAdapter adapter;

        private int visitorUserNumber;
        /// <summary>
        /// Static, so every instance of this activity shares it; GetNewsFeed and GetOlderFeed
        /// overwrite it with each page's link, and a null or empty value stops further paging.
        /// </summary>
        public static string olderStoryURL;
        private List<Story> stories;

        /// <summary>
        /// Stays false until the first GetNewsFeed call finishes, so scroll events before then are
        /// ignored.
        /// </summary>
        private bool layoutCreated;
        /// <summary>
        /// Set at the start of GetOlderFeed and cleared at its end, so the Scroll handler starts at
        /// most one page request at a time.
        /// </summary>
        private bool getOlderFeedLocked;

        private ProgressDialog progress;

        private View currentVisibleChild;

        /// <summary>
        /// Shared by GetNewsFeed and GetOlderFeed; each one resets it to null before its own
        /// request.
        /// </summary>
        private FanFeedStoryListHandlerResult result;
        private List<FanFeedStorySummary> responseStories;
        private Dictionary<long, FanFeedStoryVisitorStatus> visitorStatuses;
        private List<Story> olderList;

        private FanFeedStoryListHandlerResult feedsResult;
        private FeedFiltersHandlerResult filterResult;
        private List<long> selectedGroup;

        // AbsListView scroll listener variables
        private View lastVisibleChild;

        // Get older feed variable
        private Task getOlderFeed;

        /// <summary>
        /// Snapshot of the list position from the last scroll event; OnResume resets these values
        /// to zero.
        /// </summary>
        private int lastVisiblePosition;
        private int lastVisibleTop;
        private int lastVisibleBottom;
        private int lastVisibleHeight;
        private int lastBottomPosition;

        /// <summary>
        /// Every menu item, including the up button, is handled as a back press.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            OnBackPressed();
            return true;
        }

        private async void BtnStatus_Click(object sender, EventArgs e)
        {
            // The daily post limit is checked before the status screen opens.
            DailyLimitHandlerResult result = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Post);
            // Redirects only when the check succeeded and reports the limit reached; a failed
            // check falls through and opens the post screen anyway.
            if (result.Success && result.ActionReachLimit)
            {
                TrustFlowUtility.RedirectToDailyLimitActivity(this, result, 1);
            }
            else
            {
                StartActivity(new Intent(this, typeof(PostStatusActivity)));
            }
        }

        private async void BtnPhoto_Click(object sender, EventArgs e)
        {
            // Same limit check as the status button, but the fallback opens the photo picker.
            DailyLimitHandlerResult result = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Post);
            if (result.Success && result.ActionReachLimit)
            {
                TrustFlowUtility.RedirectToDailyLimitActivity(this, result, 1);
            }
            else
            {
                StartActivity(new Intent(this, typeof(PhotoPickerActivity)));
            }
        }

        private void LvNewsFeed_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            // Skips events until the first feed has loaded and the layout is ready.
            if (stories == null || stories.Count == 0 || !layoutCreated)
            {
                return;
            }

            int firstVisiblePosition = lvNewsFeed.FirstVisiblePosition;

            // Child 0 is the view of the topmost visible row, not the row at adapter position 0.
            currentVisibleChild = lvNewsFeed.GetChildAt(0);
            int visibleTop = currentVisibleChild.Top;
            int visibleBottom = currentVisibleChild.Bottom;
            int visibleHeight = currentVisibleChild.Height;

            int bottomPosition = lvNewsFeed.LastVisiblePosition;

            // A larger last-visible position means the user is scrolling down, so the bar moves
            // down by its own height, out of view. For example, going from 4 to 5 hides it, and
            // going from 5 back to 4 brings it back to 0. An equal position leaves the bar where
            // it is.
            if (bottomPosition > lastBottomPosition)
            {
				btnSection.Animate().TranslationY((float)btnSection.Height).Alpha(1F);
            }

            if (bottomPosition < lastBottomPosition)
            {
				btnSection.Animate().TranslationY(0F).Alpha(1F);
            }

            lastBottomPosition = bottomPosition;
            lastVisiblePosition = firstVisiblePosition;
            lastVisibleTop = visibleTop;
            lastVisibleBottom = visibleBottom;
            lastVisibleHeight = visibleHeight;

            // Paging starts when the adapter's last row is visible, the list holds more than the
            // header entry inserted by GetNewsFeed, and no request is running. For example, with
            // 21 rows and last visible position 20, GetOlderFeed starts.
            if (lvNewsFeed.LastVisiblePosition == lvNewsFeed.Count - 1 && stories.Count != 1 && !getOlderFeedLocked)
            {
                getOlderFeed = GetOlderFeed();
            }
        }

        private void LvNewsFeed_ScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            // Like the Scroll handler, this returns while GetNewsFeed has not set stories yet.
            if (stories == null || stories.Count == 0)
            {
                return;
            }

            // Unlike the Scroll handler, this does not wait for layoutCreated; it only refreshes
            // the snapshot fields.
            lastVisibleChild = lvNewsFeed.GetChildAt(0);
            lastVisibleTop = lastVisibleChild.Top;
            lastVisibleBottom = lastVisibleChild.Bottom;
            lastVisibleHeight = lastVisibleChild.Height;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_news_feed);
            // If no user number has been stored, 0 is used for the performance tracking calls.
            this.visitorUserNumber = Android.App.Application.Context.GetSharedPreferences("MyApp", Android.Content.FileCreationMode.Private).GetInt("UserNumber", 0);

            lvNewsFeed = FindViewById<ListView>(Resource.Id.lvNewsFeed);
            btnStatus = FindViewById<LinearLayout>(Resource.Id.btnStatus);
            btnPhoto = FindViewById<LinearLayout>(Resource.Id.btnPhoto);
            btnSection = FindViewById<LinearLayout>(Resource.Id.btnSection);

            // The list's scroll handlers are attached in OnResume, not here.
            btnStatus.Click += BtnStatus_Click;
            btnPhoto.Click += BtnPhoto_Click;

            // Initialization is async void, so OnCreate returns before the feed has loaded.
            Initialization();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Detaches the handlers, drops the references and clears the adapter's static state;
            // any exception during this is ignored.
            try
            {
                btnStatus.Click -= BtnStatus_Click;
                btnPhoto.Click -= BtnPhoto_Click;
                lvNewsFeed.Scroll -= LvNewsFeed_Scroll;
                lvNewsFeed.ScrollStateChanged -= LvNewsFeed_ScrollStateChanged;

                btnStatus = null;
                btnPhoto = null;
                btnSection = null;
                stories = null;

                progress = null;

                lvNewsFeed = null;
                adapter = null;

                currentVisibleChild = null;

                responseStories = null;
                visitorStatuses = null;
                olderList = null;
                feedsResult = null;
                filterResult = null;
                selectedGroup = null;

                lastVisibleChild = null;

                result = null;

                NewsFeedAdapter.Cleanup();

                System.GC.Collect();
            }
            catch
            {
                /* Do nothing */
            }
        }

        public override void OnBackPressed()
        {
            // The base call comes first; Finish then runs only if no page request is running and
            // an earlier page request has finished.
            base.OnBackPressed();

            if (!getOlderFeedLocked)
            {
                if (getOlderFeed != null && getOlderFeed.IsCompleted)
                {
                    Finish();
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (lvNewsFeed != null)
            {
                // Resetting lastBottomPosition to 0 means the first scroll after resuming with a
                // bottom position above 0 hides the button bar.
                lastVisiblePosition = 0;
                lastVisibleTop = 0;
                lastVisibleBottom = 0;
                lastVisibleHeight = 0;
                lastBottomPosition = 0;

                lvNewsFeed.ScrollStateChanged += LvNewsFeed_ScrollStateChanged;
                lvNewsFeed.Scroll += LvNewsFeed_Scroll;
            }
        }

        private async void Initialization()
        {
            // layoutCreated is set even if the load failed and stories is still null; the scroll
            // handlers' null checks cover that case.
            await GetNewsFeed();

            layoutCreated = true;
        }

        private async Task GetNewsFeed()
        {
            DateTime startTime = DateTime.Now;

            result = null;

            var count = 0;

            // Tries up to three times and stops at the first non-null result; each WebException is
            // logged and tracked as a failure, while other exception types leave the method.
            do
            {
                try
                {
                    result = await new NewsFeedUpdater().getFeed(100, 0, false, 0L, MainActivity.authentication);
                }
                catch (WebException e)
                {
                    System.Console.WriteLine(e.Message);

                    StatsTracker.TrackAppPerformance(this.visitorUserNumber, StatsTracker.LoadingActivityType.MobileNewsFeedLoadFailure, startTime, DateTime.Now);
                }

                count++;

            } while (result == null && count < 3);
         
            StatsTracker.TrackAppPerformance(this.visitorUserNumber, StatsTracker.LoadingActivityType.MobileNewsFeedLoadSuccess, startTime, DateTime.Now);

            if (result != null && result.success)
            {
                olderStoryURL = result.olderStoryURL;

                // Copies the returned stories into a new list before converting them.
                responseStories = new List<FanFeedStorySummary>(result.stories);
                visitorStatuses = result.visitorStatuses;

                stories = NewsFeedUtilities.ConvertNewsFeedData(responseStories, visitorStatuses);

                // An extra Story that carries only the filter results is inserted at index 0,
                // ahead of the converted stories; this is why the Scroll handler treats a count of
                // 1 as no real stories.
                Story storyData = new Story();
                storyData.UserFilterResult = result.UserFilterResult;
                storyData.ONGResult = result.ONGResult;

                stories.Insert(0, storyData);

                // Each call builds a new adapter that replaces the old one, so a filter switch
                // also rebuilds the list from the top.
                adapter = new NewsFeedAdapter(lvNewsFeed, this, stories);

                lvNewsFeed.Adapter = adapter;
            }

            // Dismisses the dialog that SwitchFilter opens; on the first load progress is still
            // null.
            if (progress != null)
            {
                progress.Dismiss();
            }
        }

        private async Task GetOlderFeed()
        {
            DateTime startTime = DateTime.Now;

            result = null;
            // The lock is taken before the await, so scroll events that arrive during the request
            // cannot start another one.
            getOlderFeedLocked = true;

            try
            {
                // With no page link or no network the request is skipped, result stays null, and
                // the method ends in the toast branch.
                if (!string.IsNullOrEmpty(olderStoryURL) && Utilities.NetworkIsAvailable(this))
                {
                    result = await new NewsFeedUpdater().getMore(olderStoryURL, MainActivity.authentication);
                }
            }
            catch (WebException e)
            {
                System.Console.WriteLine(e.Message);

                StatsTracker.TrackAppPerformance(this.visitorUserNumber, StatsTracker.LoadingActivityType.MobileNewsFeedLoadFailure, startTime, DateTime.Now);

                // The lock is cleared before this return, so a later scroll to the bottom can
                // request the page again.
                getOlderFeedLocked = false;
                return;
            }

            StatsTracker.TrackAppPerformance(this.visitorUserNumber, StatsTracker.LoadingActivityType.MobileNewsFeedLoadSuccess, startTime, DateTime.Now);

            if (result != null && result.success)
            {
                // If the returned link matches the current one, no new page was given, so nothing
                // is appended.
                if (olderStoryURL == result.olderStoryURL)
                {
                    getOlderFeedLocked = true;
                }
                else
                {
                    olderStoryURL = result.olderStoryURL;

                    responseStories = new List<FanFeedStorySummary>(result.stories);
                    visitorStatuses = result.visitorStatuses;

                    olderList = NewsFeedUtilities.ConvertNewsFeedData(responseStories, visitorStatuses);

                    // New stories are appended through the existing adapter instead of replacing
                    // the list.
                    if (stories.Count != 0 && adapter != null)
                    {
                        adapter.UpdateDataSet(olderList);
                    }
                }
            }
            else
            {
                // Shown for a null result or one without success, which includes the skipped
                // request.
                Toast.MakeText(this, "Your feeds are already updated", ToastLength.Short).Show();
            }

            getOlderFeedLocked = false;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only a successful return for request code 100 changes the filter, and it always
            // switches to the friend filter.
            if (resultCode == Result.Ok)
            {
                if (requestCode == 100)
                {
                    SwitchFilter("friend");
                }
            }
        }

        private async void SwitchFilter(string filter)
        {
            // The dialog stays open until GetNewsFeed or one of the failure branches below
            // dismisses it.
            progress = Utilities.BuildProgressDialog(this, "Switching filter...");

            bool friendShown = false;
            bool fanShown = false;
            bool influencerShown = false;

            try
            {
                // The full feed is fetched first only to read the currently selected groups from
                // its filter result.
                feedsResult = await new NewsFeedUpdater().getFeed(100, 0, false, 0L, MainActivity.authentication);
            }
            catch (WebException e)
            {
                Log.Error("Velsavo.Android", e.Message);

                feedsResult = null;
                // The progress dialog built above is dismissed before this early return.
                if (progress != null)
                {
                    progress.Dismiss();
                }
                return;
            }

            // Exactly one flag is set for a known filter name; any other string leaves all three
            // flags false.
            switch (filter)
            {
                case "friend":
                    friendShown = true;
                    break;
                case "fan":
                    fanShown = true;
                    break;
                case "influencer":
                    influencerShown = true;
                    break;
            }

            if (feedsResult != null && feedsResult.UserFilterResult != null)
            {
                selectedGroup = feedsResult.UserFilterResult.SelectedGroups;
            }
            else
            {
                // An empty group list is sent when the feed gave no filter result.
                selectedGroup = new List<long>();
            }

            try
            {
                filterResult = await new UserInfoGetter().FeedFiltersHandler(friendShown, fanShown, influencerShown, selectedGroup, MainActivity.authentication);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);

                filterResult = null;
            }

            // On success the feed is reloaded and GetNewsFeed dismisses the dialog; on failure it
            // is dismissed here and the current list stays as it is.
            if (filterResult != null && filterResult.Success)
            {
                await GetNewsFeed();
            }
            else if (progress != null)
            {
                progress.Dismiss();
            }
        }
    }
}
