/*
 * Shows one Trust Flow user's profile as a list whose first row is a profile header, followed by
 * news feed stories. It also has a minimized header bar and a custom action bar. OnCreate starts
 * SetupApplicationFlow, which fetches webview links and picks the profile owner, either from the
 * intent or from the first entry of TrustFlowUserInfoDownloader's shared user list.
 * SetupApplicationFlow then calls Initialize to bind views and load the profile info, toasters and
 * first page of stories. Scrolling to the end of the list loads older stories through the
 * olderStoryURL cursor. Static flags set elsewhere are consumed in OnResume, TrustFlowProfileItem
 * wraps each list row, and Story is a property holder with no logic.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Xamarin;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

using Android.Util;


namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Portrait-only activity using the Trust Flow navigation theme.
	/// </summary>
	[Activity (Label = "Circle of Trust", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.TrustFlowNavigation")]			
	public class TrustFlowProfilePageActivity : Activity
	{
		/// <summary>
		/// Request code matched in OnActivityResult, so an activity started for a status post must
		/// be launched with this same value.
		/// </summary>
		public static readonly int TrustFlowStatusPostRequestCode = 2001;
		/// <summary>
		/// Shared counter that GoToNextPage sends with the swipe record; this class only reads it.
		/// </summary>
		public static int NumOfActions = 0;
        /// <summary>
        /// Set by other code to ask for a status refresh; OnResume consumes it and clears it once
        /// the adapter exists.
        /// </summary>
        public static bool ProfilePageNeedUpdate = false;
		public static bool BackButtonClicked = false;
		public static bool MobileCOTWebviewOpen = false;
		private View actionBarView;


		private ListView lvNewsFeed;
		private TextView txtName;

		private TextView txtMiniShare;
		private TextView txtMiniBuy;
		private TextView txtProgressBid;
		private TextView txtProgressList;
		private TextView txtProgressPost;
		private TextView txtProgressShare;


		private ImageView imgMiniHandShake;
		private ImageView imgMiniUserImage;
		private ImageView imgMiniPowerUserLevel;
		
		private LinearLayout sectionMinimize;
		private RelativeLayout sectionMiniChart;
		private ColorfulRingProgressView miniTrustLoop;

		/// <summary>
		/// Cleared when the server returns the same older-story URL again, and never set back to
		/// true within this instance, so paging stops for good.
		/// </summary>
		private bool canLoadMore = true;

		/// <summary>
		/// User whose profile is shown: the ProfileOwnerUserNumber extra (default 0) for a specific
		/// visit, otherwise the first entry of the shared UserInfoList.
		/// </summary>
		private int profileOwnerUserNumber;

		/// <summary>
		/// Sent with the landing stats: 1 when the shared user list was already loaded, 0 when it
		/// had to be fetched here.
		/// </summary>
		private int isPreRendered;
		/// <summary>
		/// Stops repeated scroll events from starting a second older-feed request while one is in
		/// flight.
		/// </summary>
		private bool isLoadingOlderFeed = false;

		private ProgressDialog progressDialog;

		/// <summary>
		/// Backing list handed to the adapter. When profile info loads, the header item is added
		/// first and stories are appended after it.
		/// </summary>
		private List<TrustFlowProfileItem> profileItems;
		private TrustFlowProfileItemListAdapter listAdapter;
		private TrustFlowUserProfileInfo userProfileInfo;

		/// <summary>
		/// Paging cursor for older stories; a null or empty value makes LoadOlderFeed return at
		/// once.
		/// </summary>
		public string olderStoryURL;
		/// <summary>
		/// Static and read from the intent. When true, the cached user info and feed dictionaries
		/// are bypassed and both are fetched from the server.
		/// </summary>
		public static bool isSpecificProfileVisit;

        /// <summary>
        /// Read by GoToNextPage to choose between a sync cover page and the profile webview.
        /// </summary>
        public bool NextPageIsSyncPage;
        public TrustFlowDisplayType NextDisplayType;
        public static bool NoMoreStories = false;

        /// <summary>
        /// Fetched at the start of SetupApplicationFlow; the mini chart click reads DailyGoalsURL
        /// from it.
        /// </summary>
        public static WebViewLinksResult linkResult;


		/// <summary>
		/// SetupApplicationFlow is async void, so OnCreate returns before any loading or layout has
		/// happened.
		/// </summary>
		protected override async void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			String fromWeb = Intent.GetStringExtra("fromWeb");

            isSpecificProfileVisit = Intent.GetBooleanExtra("SpecificProfileVisit", false);

			SetupApplicationFlow();

		}


		protected override void OnResume()
		{
			base.OnResume();
            // listAdapter stays null until Initialize finishes, so a flag set before then is left
            // in place for a later resume.
            if (ProfilePageNeedUpdate && listAdapter != null)
            {
                listAdapter.SendTrustFlowStatusUpdateRequest();
                ProfilePageNeedUpdate = false;
            }
            // Photo posts are reported to the adapter with true, and the flag is cleared so each
            // success is handled once.
            if (TrustFlowUserInfoDownloader.PhotoPostSuccess && listAdapter != null)
            {
                listAdapter.HandleStatusPostCallback(true);
                TrustFlowUserInfoDownloader.PhotoPostSuccess = false;
            }
		}


		protected override void OnStop()
		{
			base.OnStop();

			// Forces a full garbage collection every time the activity leaves the screen.
			GC.Collect();
		}

		public override void OnBackPressed()
		{
			// The base call finishes this activity; the back page is then opened in its place.
			base.OnBackPressed();
			this.StartActivity (new Intent (this, typeof(TrustFlowBackPageActivity)));
			Finish();
		}

		/// <summary>
		/// Only an Ok result for TrustFlowStatusPostRequestCode is handled, and only when the
		/// returned intent carries StatusPostSuccess as true.
		/// </summary>
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (requestCode == TrustFlowStatusPostRequestCode && resultCode == Result.Ok)
			{
                bool requiredGetVisitorInfo = data.GetBooleanExtra("StatusPostSuccess", false);

                if (requiredGetVisitorInfo)
                {
                    // Passes false here, whereas OnResume passes true for photo posts.
                    listAdapter.HandleStatusPostCallback(false);
                }
            }
		}


		/// <summary>
		/// Loading order matters: the progress dialog and webview links come before SetContentView,
		/// so no view can be looked up until after that await. There are two early exits that close
		/// the page. Missing visitor info restarts MainActivity with ClearTask, and an empty user
		/// list opens the sync cover page with "TakeBreak".
		/// </summary>
		private async void SetupApplicationFlow()
		{
			
			progressDialog = Utilities.BuildProgressDialog(this, "Loading....");

			linkResult = await WebDataRequest.GetWebviewLinks();

			Android.Util.Log.Info("VelsavoAndroid", "App OnCreate");
			LoadCustomizeActionbar();
			Android.Util.Log.Info("VelsavoAndroid", "App Loaded Customize ActionBar");
			SetContentView (Resource.Layout.Activity_TrustFlowProfile);
			MainActivity.UpdateCookie ();
			
			// Start of the interval reported in the landing stats below.
			DateTime startTime = DateTime.Now;
			isPreRendered = 1;
			isSpecificProfileVisit = Intent.GetBooleanExtra ("SpecificProfileVisit", false);
			
			if (isSpecificProfileVisit) {
				Android.Util.Log.Info("VelsavoAndroid", "Specific User Visiting");
				profileOwnerUserNumber = Intent.GetIntExtra("ProfileOwnerUserNumber", 0);
			} else {
				Android.Util.Log.Info("VelsavoAndroid", "Regular Trust Flow Profile Entrance");
                // Visitor info is fetched only when it is not already held by the downloader.
                if (TrustFlowUserInfoDownloader.visitorUserInfo == null)
                {
				    await TrustFlowUserInfoDownloader.GetVisitorUserInfo();
                }

				if (TrustFlowUserInfoDownloader.visitorUserInfo == null) {
					Android.Util.Log.Error ("Velsavo.Android", "Out Of Memory Crash happens here");
					this.StartActivity (new Intent (this, typeof(MainActivity)).AddFlags (ActivityFlags.ClearTask));
					Finish ();
					progressDialog.Dismiss ();
					return;
				}

				// A missing or empty shared list is fetched here and marks the page as not
				// pre-rendered.
				if (TrustFlowUserInfoDownloader.UserInfoList == null || TrustFlowUserInfoDownloader.UserInfoList.Count == 0) {
					isPreRendered = 0;
					await TrustFlowUserInfoDownloader.GetUserInfoList();
				}
				if (TrustFlowUserInfoDownloader.UserInfoList.Count != 0 && TrustFlowUserInfoDownloader.visitorUserInfo != null) {
					// The owner is the head of the shared queue; for a list [42, 7], user 42's
					// profile is shown.
					profileOwnerUserNumber = TrustFlowUserInfoDownloader.UserInfoList [0];
				}else{
					Android.Util.Log.Error("Velsavo.Android", "Empty User Info List");
				    this.StartActivity (new Intent (this, typeof(TrustFlowSyncCoverPageActivity)).PutExtra("SyncPageType", "TakeBreak"));
					progressDialog.Dismiss ();
					Finish();
					return;
				}
			}


			try{
			// Initialize is async void. Only exceptions thrown before its first await reach this
			// catch, and the lines after it run as soon as Initialize first awaits.
			Initialize ();
			}
			catch(Exception e){
				Android.Util.Log.Error("Velsavo.Android", e.Message);
				this.StartActivity (new Intent (this, typeof(MainActivity)));
				Finish();
			}
			progressDialog.Dismiss ();

            // The notification area is filled only for a notification launch that carries
            // non-empty SettingText; a missing SettingType becomes an empty string.
            if (Intent.GetBooleanExtra ("IsNotification", false) && !string.IsNullOrEmpty (Intent.GetStringExtra ("SettingText"))) {
				string settingText = Intent.GetStringExtra ("SettingText") ?? "";
				string settingType = Intent.GetStringExtra ("SettingType") ?? "";
				RelativeLayout notificationArea = base.FindViewById<RelativeLayout> (Resource.Id.tfPageNotificationArea);
				Utilities.LoadNotificationArea(this, notificationArea, settingType, settingText);
			}
			// userProfileInfo is set by now only if Initialize took the cached branch before its
			// first await. Milliseconds is the millisecond component of the elapsed TimeSpan, so
			// 1.25 s reports 250.
			if(userProfileInfo != null)
			{new WebDataRequestHandler ().RecordTrustFlowProfileStatsLanding ((DateTime.Now - startTime).Milliseconds, userProfileInfo.userInfo.userNumber, TrustFlowUserInfoDownloader.ReferPage, isPreRendered);}
			
			lvNewsFeed.InvalidateViews();

		}

		
		/// <summary>
		/// Looks up the views, then gets profile info from the shared dictionary or the server and
		/// binds it. If there is still no profile it returns to MainActivity. Otherwise it awaits
		/// the toasters and first feed page, then wires the scroll and chart handlers. The adapter
		/// is created last, after both awaits.
		/// </summary>
		private async void Initialize ()
		{
			Android.Util.Log.Info ("Velsavo.Android", "Initialize Start");
			lvNewsFeed = FindViewById<ListView> (Resource.Id.lstTfNewsFeed);
			sectionMinimize = FindViewById<LinearLayout> (Resource.Id.profile_minimize_title);
			
			txtName = FindViewById<TextView> (Resource.Id.txtProfileName);

			miniTrustLoop = FindViewById<ColorfulRingProgressView> (Resource.Id.profile_trustLoop);

			txtProgressBid = FindViewById<TextView>(Resource.Id.txtPBid);
			txtProgressList = FindViewById<TextView>(Resource.Id.txtPList);
			txtProgressPost = FindViewById<TextView>(Resource.Id.txtPPost);
			txtProgressShare = FindViewById<TextView>(Resource.Id.txtPShare);
			
			txtMiniBuy = FindViewById<TextView> (Resource.Id.txtMiniBuys);
			txtMiniShare = FindViewById<TextView> (Resource.Id.txtMiniShares);
			imgMiniHandShake = FindViewById<ImageView> (Resource.Id.imgTFMiniHandshake);
			imgMiniUserImage = FindViewById<ImageView> (Resource.Id.imgTFMiniUserImage);
			imgMiniPowerUserLevel = FindViewById<ImageView> (Resource.Id.imgTFProfilePowerUserLevel);
			sectionMiniChart = FindViewById<RelativeLayout> (Resource.Id.tf_mini_chart);
            
			profileItems = new List<TrustFlowProfileItem>();

			// The server is asked when this is a specific visit or when the shared dictionary does
			// not hold the owner.
			if (isSpecificProfileVisit || TrustFlowUserInfoDownloader.UserInfoDictionary == null || !TrustFlowUserInfoDownloader.UserInfoDictionary.ContainsKey(profileOwnerUserNumber))
			{
				await GetUserInfo();
			}
			else
			{
				userProfileInfo = TrustFlowUserInfoDownloader.UserInfoDictionary[profileOwnerUserNumber];
                // On the cached path the header item uses the downloader's shared GaugePercentage
                // rather than a per-request value.
                profileItems.Add(new TrustFlowProfileItem(TrustFlowUserInfoDownloader.UserInfoDictionary[profileOwnerUserNumber], TrustFlowUserInfoDownloader.GaugePercentage));
			}	

			// BindUserInfoData does nothing when no profile was found, which is why the null check
			// comes after it.
			BindUserInfoData();

			if (userProfileInfo == null)
			{
				Android.Util.Log.Error("Velsavo.Android", "Profile owner info unavailable");
				this.StartActivity (new Intent (this, typeof(MainActivity)));
				Finish();
				return;
			}

			// The toasters are awaited before the feed, so the two requests run one after the
			// other.
			var toasters = await GetUserToasters(userProfileInfo);
			await LoadNewsFeed();
					
			lvNewsFeed.Scroll += (object c, AbsListView.ScrollEventArgs e) => 
			{
				// The minimized bar appears once the header row has scrolled off, meaning the
				// first visible row is past index 0.
				if (lvNewsFeed.FirstVisiblePosition > 0)
				{
					sectionMinimize.Visibility = ViewStates.Visible;
					sectionMinimize.Animate().TranslationY(0).Alpha(2);
				}
				else 
				{
					sectionMinimize.Animate().TranslationY(-sectionMinimize.Height).Alpha(2);
					sectionMinimize.Visibility = ViewStates.Gone;
				}
				
				// Paging fires when the last row is visible, the list holds more than the header
				// alone, no load is running, and more pages remain. For example, with 21 rows and
				// row 20 visible, LoadOlderFeed runs.
				if (lvNewsFeed.LastVisiblePosition == lvNewsFeed.Count - 1
				    && lvNewsFeed.Count != 1
				    && !isLoadingOlderFeed 
				    && canLoadMore)
				{
					LoadOlderFeed();
				}
			};

			
			// The adapter holds the same profileItems list, so rows appended later show up only
			// after NotifyDataSetChanged.
			listAdapter = new TrustFlowProfileItemListAdapter (this, profileItems, lvNewsFeed.Width, toasters);
			
			lvNewsFeed.Adapter = listAdapter;
			
			sectionMiniChart.Click += (object c, EventArgs e) => 
			{
                // Uses the static linkResult loaded at the start of SetupApplicationFlow.
                StartActivity(new Intent(this, typeof(EarningsWebViewActivity)).PutExtra("URL", linkResult.DailyGoalsURL));
			};
			
			Android.Util.Log.Info ("Velsavo.Android", "Initialize Done");
		}
		
		
		private void BindUserInfoData ()
		{
			if (userProfileInfo == null) {
				return;
			}
			
			txtName.Text = TrustFlowUtility.GetUserName(userProfileInfo.userInfo);
			
			miniTrustLoop.SetPercent ((float)userProfileInfo.userInfo.TrustLoopPercentage);
			
			TrustFlowUserImageUtility.SetUserImage(imgMiniUserImage, userProfileInfo.userInfo.profilePhotos[80], userProfileInfo.userInfo.gender);
			TrustFlowUserImageUtility.SetPowerLevel(imgMiniPowerUserLevel, userProfileInfo.userInfo.powerLevel);

			// The handshake icon shows while the activity reminder has not been shown.
			if (!userProfileInfo.ActivityRemainderShown) {
				imgMiniHandShake.Visibility = ViewStates.Visible;
			}else{
				imgMiniHandShake.Visibility = ViewStates.Invisible;
			}
			
			// A zero remainder leaves the text as the layout defines it; UpdateMiniBarStatus, in
			// contrast, writes zeros.
			if (userProfileInfo.ShareRemainder != 0) {
				txtMiniShare.Text = userProfileInfo.ShareRemainder.ToString();
			}

			if (userProfileInfo.PurchaseRemainder != 0) {
				txtMiniBuy.Text = userProfileInfo.PurchaseRemainder.ToString();
			}

		    // Each bar is a 48 dp track scaled by a shared limit percentage and truncated to whole
		    // pixels. With 0.25 it is a quarter of the track's pixel width, 12 dp. GetUserInfo
		    // refreshes these percentages through BindUserLimitData before this runs.
		    var bidWidth = (int) (Utilities.DpToPx(48) * TrustFlowUserInfoDownloader.BidLimitPercentage);
			var listWidth = (int) (Utilities.DpToPx(48) * TrustFlowUserInfoDownloader.ListLimitPercentage);
			var postWidth = (int) (Utilities.DpToPx(48) * TrustFlowUserInfoDownloader.PostLimitPercentage);
			var shareWidth = (int) (Utilities.DpToPx(48) * TrustFlowUserInfoDownloader.ShareLimitPercentage);			
			

			txtProgressBid.LayoutParameters = new LinearLayout.LayoutParams(bidWidth, LinearLayout.LayoutParams.MatchParent);
			txtProgressList.LayoutParameters = new LinearLayout.LayoutParams(listWidth, LinearLayout.LayoutParams.MatchParent);
			txtProgressPost.LayoutParameters = new LinearLayout.LayoutParams(postWidth, LinearLayout.LayoutParams.MatchParent);
			txtProgressShare.LayoutParameters = new LinearLayout.LayoutParams(shareWidth, LinearLayout.LayoutParams.MatchParent);
		}

		/// <summary>
		/// On a failed or empty result nothing is set, so userProfileInfo stays null and Initialize
		/// leaves the page. On success the first entry becomes both the profile and the header row.
		/// </summary>
		private async Task GetUserInfo(){
			TrustFlowUserInfoListResult result = await new WebDataRequestHandler().GetProfileOwnerUserInfo(profileOwnerUserNumber);
						
			if (result.Success && result.UserInfoList.Count != 0)
			{
                userProfileInfo = result.UserInfoList[0];

                profileItems.Add(new TrustFlowProfileItem(result.UserInfoList[0], result.MaximizeYourNetworkGaugePercentile));

                TrustFlowUserInfoDownloader.BindUserLimitData(result);
			}
		}


		/// <summary>
		/// Takes the first page from the shared feed dictionary or the server, starting from the
		/// TopEntry extra (default 0). It needs userProfileInfo for DefaultDisplayLane, which
		/// Initialize's null check guarantees.
		/// </summary>
		private async Task LoadNewsFeed()
		{
			
			FanFeedStoryListHandlerResult result;
			if (isSpecificProfileVisit || !TrustFlowUserInfoDownloader.UserFeedDictionary.ContainsKey(profileOwnerUserNumber))
			{
				long topEntryID = Intent.GetLongExtra("TopEntry", 0);
				result = await new WebDataRequestHandler().GetTrustFlowNewsFeed(profileOwnerUserNumber, userProfileInfo.DefaultDisplayLane, topEntryID);
			}
			else
			{
				result = TrustFlowUserInfoDownloader.UserFeedDictionary[profileOwnerUserNumber];
			}
			
			
			if (result != null && result.stories != null && result.stories.Length > 0)
			{
				
				// Starts the paging cursor from the first page's older-story link.
				olderStoryURL = result.olderStoryURL;
				var stories = new List<FanFeedStorySummary>(result.stories);

				var visitorStatuses = result.visitorStatuses;
				
				// The landing record is written only for regular flow entries, keyed by the first
				// story's ID.
				if (!isSpecificProfileVisit)
				{
                    new WebDataRequestHandler().RecordTrustFlowProfileLanding(result.stories[0].storyID, userProfileInfo.userInfo.userNumber, userProfileInfo.BufferEntryID, userProfileInfo.SessionDateTicks, MainActivity.authentication);
				}

				LoadNewsFeedIntoFilterList(stories, visitorStatuses);
			
			}
			else
			{
				Android.Util.Log.Debug ("TrustFlowNewsFeed", "No avaliable stories to be loaded");
			}
		}
		
		
		/// <summary>
		/// Appends stories to profileItems. The whole batch is dropped if there are no stories or
		/// no visitor statuses. Each kept story gets a reference to the same statuses dictionary.
		/// </summary>
		private void LoadNewsFeedIntoFilterList(List<FanFeedStorySummary> responseStories, Dictionary<long, FanFeedStoryVisitorStatus> visitorStatuses)
		{
			if (responseStories == null || responseStories.Count == 0 || visitorStatuses == null || visitorStatuses.Count == 0) return;

			try
			{
				foreach (var story in responseStories)
				{
					// Stories whose type number is not a member of SupportingType are skipped and
					// logged.
					if(!Enum.IsDefined(typeof(NewsFeedUtilities.SupportingType), (int)story.storyType))
					{
						Console.WriteLine("UnsupportingType " + (int)story.storyType);
						continue;
					}
					
					story.visitorStatuses = visitorStatuses;
					
					profileItems.Add(new TrustFlowProfileItem(story));
					
				}
			}
			catch (Exception e)
			{
				// Exceptions are reported rather than rethrown; rows added before the failure stay
				// in the list.
				Xamarin.Insights.Report(e);
			}
			
		}


		/// <summary>
		/// Runs as async void from the scroll handler. isLoadingOlderFeed is set before the first
		/// await, so scroll events during the request do not start another.
		/// </summary>
		private async void LoadOlderFeed()
		{
			if (String.IsNullOrEmpty(this.olderStoryURL)) {
				return;
			}
			
			isLoadingOlderFeed = true;
			
			ProgressBar progressBar = new ProgressBar(this);
			// The footer spinner is added only on API level 19 or newer, and the same check guards
			// its removal.
			if ((int)Build.VERSION.SdkInt >= 19)
			{
				progressBar.SetBackgroundResource(Resource.Drawable.listview_progress_bg);
				Utilities.AddProgressBar(lvNewsFeed, progressBar, "footer");
			}

			FanFeedStoryListHandlerResult result = await WebDataRequest.LoadOlderFeed (olderStoryURL);
			
			// An unsuccessful result changes neither the cursor nor canLoadMore, so a later scroll
			// tries the same URL again.
			if(result.success)
			{
				// Getting back the URL just requested means no older page exists, so paging is
				// switched off.
				if (olderStoryURL == result.olderStoryURL)
				{
					canLoadMore = false;
				}
				else
				{
					olderStoryURL = result.olderStoryURL;
					
					var stories = new List<FanFeedStorySummary>(result.stories);
					
					var visitorStatuses = result.visitorStatuses;

					LoadNewsFeedIntoFilterList(stories, visitorStatuses);
					
					// Required because the adapter reads the same list that was just appended to.
					listAdapter.NotifyDataSetChanged();
				}
			}
			
			if ((int)Build.VERSION.SdkInt >= 19)
			{
				Utilities.RemoveProgressBar(lvNewsFeed, progressBar, "footer");
			}

            isLoadingOlderFeed = false;
		}
		
		
		/// <summary>
		/// Replaces the action bar with a custom layout that fills it and wires its buttons. It
		/// runs before SetContentView.
		/// </summary>
		private void LoadCustomizeActionbar ()
		{

			// Set up the action bar.
			ActionBar.SetDisplayShowCustomEnabled (true);
			ActionBar.SetDisplayShowHomeEnabled (false);
			ActionBar.SetDisplayShowTitleEnabled (false);
			LayoutInflater inflater = (LayoutInflater)ApplicationContext.GetSystemService(Context.LayoutInflaterService);

			actionBarView = inflater.Inflate(Resource.Layout.action_bar_trustflow , null);
			ActionBar.LayoutParams layoutParams = new ActionBar.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			ActionBar.SetCustomView(actionBarView, layoutParams);
			
			LinearLayout actionBarBack = actionBarView.FindViewById<LinearLayout> (Resource.Id.btn_trustflow_landingpage_back);

			// Unlike OnBackPressed, this button opens the back page without finishing this
			// activity.
			actionBarBack.Click += (object sender, EventArgs e) => {
				this.StartActivity (new Intent (this, typeof(TrustFlowBackPageActivity)));
			};
			
			LinearLayout btnNext = actionBarView.FindViewById<LinearLayout>(Resource.Id.mobile_backDownload_nextBtn);
            btnNext.Click += (object sender, EventArgs e) => 
            {
                // GoToNextPage runs synchronously, so the button is disabled only for the duration
                // of that call.
                btnNext.Enabled = false;
                GoToNextPage();
                btnNext.Enabled = true;

            };
			
			ImageView imgInbox = actionBarView.FindViewById<ImageView>(Resource.Id.imgInbox);
			ImageView imgInvite = actionBarView.FindViewById<ImageView>(Resource.Id.imgInvite);
			ImageView imgEarnings = actionBarView.FindViewById<ImageView>(Resource.Id.imgEarnings);
			ImageView imgMore = actionBarView.FindViewById<ImageView>(Resource.Id.imgMore);
			ImageView inboxIndicator = actionBarView.FindViewById<ImageView>(Resource.Id.inbox_indicator);
			
			ImageView imageLogo = actionBarView.FindViewById<ImageView>(Resource.Id.imageLogo);
			TextView numberProgress = actionBarView.FindViewById<TextView>(Resource.Id.txtNumberProgress);
			
			
			imgInbox.Click += (object sender, EventArgs e) => {
				this.StartActivity(new Intent(this, typeof(InboxMessageActivity)));
			};
			
			imgInvite.Click += (object sender, EventArgs e) => {
				this.StartActivity(new Intent(this, typeof(InviteSyncCoverPage)));
			};
			
			imgEarnings.Click += (object sender, EventArgs e) => {
				this.StartActivity(new Intent(this, typeof(BalanceActivity)));
			};
			
			imgMore.Click += (object sender, EventArgs e) => {
				this.StartActivity(new Intent(this, typeof(MoreActivity)));
			};
			
			
			// The inbox indicator and progress number are shown every time, whatever their
			// contents.
			inboxIndicator.Visibility = ViewStates.Visible;
			numberProgress.Visibility = ViewStates.Visible;
			imageLogo.SetImageDrawable(ContextCompat.GetDrawable(this, Resource.Drawable.ic_new_people));
		}

        /// <summary>
        /// Flattens groups, then toasters, then resolved texts, making one TrustFlowToaster per
        /// text. One group holding two toasters with 2 and 1 texts gives 3 entries, and the first
        /// two share a toasterID. A failed request returns an empty list.
        /// </summary>
        private async Task<List<TrustFlowToaster>> GetUserToasters(TrustFlowUserProfileInfo userProfileInfo)
		{
            var toasters = new List<TrustFlowToaster>();
            var result = await WebDataRequest.GetToasterStatus(userProfileInfo.userInfo.userNumber);
            if(result.Success)
            {
                foreach(var toasterGroup in result.toasterStatusList)
                {
                    foreach(var toaster in toasterGroup.toasterGroupList)
                    {
                        foreach(var resolvedText in toaster.resolvedToasterTexts)
                        {
                            var trustFlowToaster = new TrustFlowToaster(toaster.toasterID, resolvedText);
                            toasters.Add(trustFlowToaster);
                        }
                    }
                }
            }
            return toasters;
		}
		
		
		/// <summary>
		/// The handshake shows only at exactly 100, and otherwise is Gone rather than the Invisible
		/// used by BindUserInfoData. Both counts are written even when zero.
		/// </summary>
		public void UpdateMiniBarStatus (float loopPercentage, int shareRemainder, decimal purchaseRemainder)
		{
			miniTrustLoop.SetPercent(loopPercentage);
			
			if (loopPercentage == 100f)
			{
				imgMiniHandShake.Visibility = ViewStates.Visible;
			}
			else 
			{
				imgMiniHandShake.Visibility = ViewStates.Gone;
			}
			
			txtMiniShare.Text = shareRemainder.ToString();
			txtMiniBuy.Text = purchaseRemainder.ToString();
		}

		public void ScrollToTop()
		{
            // Moves to the first list row, which is the profile header when one was added.
            lvNewsFeed.SetSelectionAfterHeaderView();
            lvNewsFeed.SetSelection(0);
		}
        
        /// <summary>
        /// Picks the next screen. Both webview paths clear the back stack with NewTask and
        /// ClearTask and remove the head of the shared user queue. The sync branches leave the
        /// queue as it is and set ReferPage, which the next landing stat reports. A swipe is
        /// recorded when profile info exists; exceptions are only logged.
        /// </summary>
        private void GoToNextPage()
        {
            try
            {
                if(NextPageIsSyncPage)
                {
                    switch(NextDisplayType)
                    {
                        case TrustFlowDisplayType.EmailSyncInterstitial:
                            StartActivity(new Intent(this, typeof(TrustFlowSyncCoverPageActivity)));
                            TrustFlowUserInfoDownloader.ReferPage = TrustFlowPageType.SyncPage;
                            break;
                        case TrustFlowDisplayType.ProvideListingInterstitial:
                            StartActivity(new Intent(this, typeof(TrustFlowSyncCoverPageActivity)).PutExtra("SyncPageType", "ProductListing"));
                            TrustFlowUserInfoDownloader.ReferPage = TrustFlowPageType.ListPage;
                            break;
                        default:
                            StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags((ActivityFlags.NewTask | ActivityFlags.ClearTask)));
                            TrustFlowUserInfoDownloader.RemoveFirst();
                            break;
                    }
                    
                }
                else
                {
                    StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags((ActivityFlags.NewTask | ActivityFlags.ClearTask)));
                    TrustFlowUserInfoDownloader.RemoveFirst();
                }
                
                if (userProfileInfo != null && userProfileInfo.userInfo != null)
                {
                    new WebDataRequestHandler().RecordTrustFlowSwipe(TrustFlowProfilePageActivity.NumOfActions, userProfileInfo.userInfo.userNumber, MainActivity.authentication);
                }
                
            }
            catch(Exception e)
            {
                Log.Debug("TrustFlowProfilePage", e.Message);
            }   
 
        }
	}



	
	/// <summary>
	/// One list row. Each constructor fixes the row type: UserInfo carries the profile and gauge
	/// percentile, Feed carries a story, and the parameterless form makes a ProfileUserInfo row
	/// with no data.
	/// </summary>
	public class TrustFlowProfileItem
	{
		public enum TrustFlowProfileItemType {
			UserInfo, Feed, ProfileUserInfo   
		}

		public  TrustFlowProfileItemType ProfileItemType{ get; set; }
		public TrustFlowUserProfileInfo UserInfo{ get; set; }
		public decimal MaximizeYourNetworkGaugePercentile{ get; set; }
		public FanFeedStorySummary FeedStory { get; set; }

		public TrustFlowProfileItem(TrustFlowUserProfileInfo userInfo, decimal percentile)
		{
			ProfileItemType = TrustFlowProfileItemType.UserInfo;
			MaximizeYourNetworkGaugePercentile = percentile;
			UserInfo = userInfo;
		}

		public TrustFlowProfileItem(FanFeedStorySummary story)
		{
			ProfileItemType = TrustFlowProfileItemType.Feed;
			FeedStory = story;
		}

		public TrustFlowProfileItem()
		{
			ProfileItemType = TrustFlowProfileItemType.ProfileUserInfo;
		}
	}
	
	/// <summary>
	/// Property holder with no logic, holding paired fields with plain and Outter-prefixed names.
	/// </summary>
	public class Story
	{
		public UserFilterPreferenceResult UserFilterResult;
		public RelationshipGaugeResult GaugeResult;
		
		public NetworkGaugesResult ONGResult {get; set;}
		public int storyType { get; set; }
		public long StoryID { get; set; }
		public long RawStoryID { get; set; }
		
		public long OutterStoryID { get; set; }
		public int UserNumber { get; set; }
		public int OutterUserNumber { get; set; }
		public UserInfo UserInformation { get; set; }
		public UserInfo OutterUserInformation { get; set; }
		public string UserImage { get; set; }
		public string OutterUserImage { get; set; }
		public string UserName { get; set; }
		public string OutterUserName { get; set; }
		public DateTime PostTime { get; set; }
		public DateTime OutterPostTime { get; set; }
		public int Type { get; set; }
		public int OutterType { get; set; }
		
		public string PostText { get; set; }
		public string OutterPostText { get; set; }

		public FanFeedStorySummaryAttachment[] attachments {get; set;}
		
		public int NumOfLike { get; set; }
		public int NumOfComment { get; set; }
		public List<string> LikePeople { get; set; }
		
		public int[] ThumbnailSize { get; set; }
		public FanFeedStoryVisitorStatus VisitorStatus { get; set; }	
		public List<FanFeedStorySummary> similarStories;
		public providingStoryResult provideStoryResult;
		public Dictionary<long, FanFeedStoryVisitorStatus> SimiliarStoriesVisitorStatus { get; set; }
		public bool Liked { get; set; }
		public bool CanLike { get; set; }
		public int CommentLengthMaximum { get; set; }
		public short PowerLevel { get; set; }
		public short OutterPowerLevel { get; set; }
		public string gender { get; set; }
		public string commentListURL { get; set; }
		public string likeListURL { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string OutterFirstName { get; set; }
		public string OutterLastName { get; set; }
		public string OutterGender { get; set; }
		public int PhotoLayout { get; set; }
		public float height { get; set; }
		public decimal BidAmount { get; set; }

		public int auctionID { get; set; }
		public string []OutterActionText { get; set; }
		public string []ActionText { get; set; }
		public string videoAddress { get; set; }
		public bool trustFlowCreditable { get; set; }
	}
}
