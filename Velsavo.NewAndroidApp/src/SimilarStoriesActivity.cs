/*
 * Lists stories in a ListView through SimilarStoriesAdapter, taking them either from the last
 * hashtag search held statically by SearchActivity, when the Source extra is "Search", or from the
 * similar stories of TrustFlowUserInfoDownloader.CurrentStory. Both sources give a list of story
 * summaries plus a visitor status map keyed by long, which NewsFeedUtilities.ConvertNewsFeedData
 * merges into Story objects for the adapter. The swipe-to-refresh container stays disabled while
 * the list is set up.
 */
using System;
using System.Collections.Generic;
using Android.App;

using Android.Widget;
using Android.OS;
using Android.Content;
using Xamarin.Auth;
using Android.Graphics;
using System.Net.Http;
using Newtonsoft.Json;
using Android.Graphics.Drawables;
using Android.Webkit;
using Android.Database;
using Android.Provider;
using Android.Views;
using Android.Content.PM;
using Android.Util;
using Android.Telephony;
using Android.Support.V4.Widget;
using Android.Support.V4.App;

namespace Velsavo.NewAndroidApp
{
	[Activity (ParentActivity = typeof(MobileProfileWebViewActivity), ScreenOrientation = ScreenOrientation.Portrait, Label = "Back")]			
	public class SimilarStoriesActivity : Activity
	{
        public ListView StoriesSection;
        public List<Story> stories;
        public SimilarStoriesAdapter adapter;
        SwipeRefreshLayout refresher;

        protected override void OnCreate (Bundle savedInstanceState){
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.TrustFlow);
            refresher = FindViewById<SwipeRefreshLayout>(Resource.Id.containerOfStories);
            // Disabled until the list is in place; the early return on an empty list leaves it
            // disabled.
            refresher.Enabled = false;


            this.StoriesSection = FindViewById<ListView>(Resource.Id.StoriesSection);

            List<FanFeedStorySummary> storySummaryList;
            Dictionary<long, FanFeedStoryVisitorStatus> vistorStatusList;

            // Only the search path gets the custom action bar with a back button; the other path
            // keeps the default title, "Back".
            if(Intent.GetStringExtra("Source") == "Search")
            {

                this.Title = "";
                ActionBar.SetCustomView(Resource.Layout.ActionBar);
                ActionBar.SetDisplayShowCustomEnabled(true);

                Button backButton = FindViewById<Button>(Resource.Id.buttonBack);
                backButton.SetText(Resource.String.ss_back);
                backButton.Click += delegate
                {
                    this.Finish();
                };

                //get search result
                HashtagSearchHandlerResult searchresult = SearchActivity.HashtagSearchResult;
                int resultcount = 0;

                // If the result or either of its collections is null, empty collections are used,
                // so the empty-list toast below is shown instead of a crash.
                if (searchresult != null && searchresult.StorySummaries != null && searchresult.StoryVisitorStatusList != null)
                {
                    storySummaryList = searchresult.StorySummaries;
                    vistorStatusList = searchresult.StoryVisitorStatusList;
                    resultcount = searchresult.StorySummaries.Count;
                }
                else
                {
                    storySummaryList = new List<FanFeedStorySummary>();
                    vistorStatusList = new Dictionary<long, FanFeedStoryVisitorStatus>();
                }

                Console.WriteLine("search result count" + resultcount);
            }
            else
            {
                // Reads the story that another screen stored statically before opening this one.
                Story StoryObj = TrustFlowUserInfoDownloader.CurrentStory;
                storySummaryList = StoryObj.similarStories;
                vistorStatusList = StoryObj.SimiliarStoriesVisitorStatus;
            }

            //add swipe to refresh
            refresher.Refresh += delegate
            {
                // A refresh gesture only stops the spinner; no stories are reloaded.
                refresher.Refreshing = false;
            };

            // The returned list is checked for null and for zero stories; only a non-empty list
            // gets an adapter.
            stories = NewsFeedUtilities.ConvertNewsFeedData(storySummaryList, vistorStatusList);


            if(stories != null)
            {
                if (stories.Count == 0)
                {
                    // With zero stories the activity stays open on an empty list and returns
                    // before enabling the refresher.
                    Toast.MakeText(this, "Sorry, network error, please reload stories.", ToastLength.Short).Show();
                    return;
                }

                adapter = new SimilarStoriesAdapter(this.StoriesSection, this, stories);
                StoriesSection.Adapter = adapter;
            }

            refresher.Enabled = true;
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.Finish();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up button in the action bar finishes this activity instead of starting the
            // declared parent activity.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
	
}
