/*
 * Shows a user's profile as a list whose first row is a user-info header and whose remaining rows
 * are feed stories. ProfileActivity fetches the profile feed on create and copies the user's
 * number, name and image links into static properties and shared preferences, reading them back
 * from preferences when the request fails. It then builds the item list and hands it to
 * ProfileAdapter. Scrolling near the end pages in older stories through the stored older-story URL
 * and appends them to the same list the adapter holds. ProfileAdapter reads the static user fields
 * for the header and stores each row's position in view tags, and its click handlers use those
 * tags to find the story and open comments, likes, reposts, purchases, bids or media, several of
 * them after a daily-limit check.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Preferences;
using System.Linq;

namespace Velsavo.NewAndroidApp
{
	//Show User's Newsfeed
	[Activity(ParentActivity = typeof(MobileProfileWebViewActivity), LaunchMode = LaunchMode.SingleTop, Label="Back", ScreenOrientation= ScreenOrientation.Portrait)]
    public class ProfileActivity : Activity
    {
        private ListView lvProfile;
        /// <summary>
        /// The same list instance is handed to ProfileAdapter, so appending here and then calling
        /// NotifyDataSetChanged is how new rows appear. Index 0 holds the header placeholder; later
        /// indexes wrap stories.
        /// </summary>
        private List<TrustFlowProfileItem> profileItems;
        private ProfileAdapter profileAdapter;    
        /// <summary>
        /// True while LoadOlderFeed is awaiting a page, so repeated scroll events cannot start a
        /// second request for the same cursor.
        /// </summary>
        bool isLoading;
		/// <summary>
		/// Set to false once the server answers with the same older-story URL that was requested;
		/// nothing in this class sets it back to true.
		/// </summary>
		bool canLoadMore = true;
        /// <summary>
        /// Paging cursor taken from the last successful response; when it is null or empty,
        /// LoadOlderFeed returns at once.
        /// </summary>
        private string olderStoryURL { get; set; }
        /// <summary>
        /// These static user fields are written by LoadProfileNewsFeed and read by ProfileAdapter
        /// when it binds the header and when it decides whether an avatar click should navigate.
        /// Being static, they outlive this activity instance.
        /// </summary>
        public static string UserName { get; set; }
        public static string UserProfileImageLink { get; set; }
        public static string UserCoverPhotoLink { get; set; }
        public static int UserNumber { get; set; }
        /// <summary>
        /// OnResume checks these flags and clears them; either one being true makes the adapter
        /// redraw so the header picks up new images.
        /// </summary>
        public static bool UserImageChanged = false;
        public static bool CoverPhotoChanged = false;
        ProgressDialog progressDialog;
        /// <summary>
        /// Response of the most recent older-feed request; it is released in OnDestroy.
        /// </summary>
        FanFeedStoryListHandlerResult feedResult;
        List<FanFeedStorySummary> stories;

        /// <summary>
        /// OnCreate is async void, so the lifecycle continues while the first page loads and
        /// OnResume can run before profileAdapter exists; OnResume handles that by returning early.
        /// The scroll handler is attached only after the await, so paging cannot begin before
        /// profileItems is filled and the adapter is set.
        /// </summary>
        protected async override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView (Resource.Layout.LayoutProfile);
			lvProfile = FindViewById<ListView>(Resource.Id.lvProfile);
            profileItems = new List<TrustFlowProfileItem>();

            // Dismissed after LoadProfileNewsFeed completes, whether it took the network path or
            // the cached path.
            progressDialog = Utilities.BuildProgressDialog(this, "Loading...");
            await LoadProfileNewsFeed();

            progressDialog.Dismiss();

			lvProfile.Scroll += LvProfile_Scroll;
            ActionBar.SetDisplayHomeAsUpEnabled(true);
		}

		/// <summary>
		/// Starts paging when the second-to-last row becomes the last visible one. For example,
		/// with 12 rows (header plus 11 stories), the load starts when LastVisiblePosition is 10.
		/// Count != 1 keeps a header-only list from paging, and isLoading and canLoadMore stop
		/// duplicate or pointless requests.
		/// </summary>
		private void LvProfile_Scroll(object sender, AbsListView.ScrollEventArgs e)
		{
			if(lvProfile.LastVisiblePosition == lvProfile.Count-2 && lvProfile.Count != 1 && !isLoading && canLoadMore)
			{
                LoadOlderFeed();
			}
		}

        /// <summary>
        /// Clears the static bitmaps and the adapter's static holder so they stop referring to
        /// views and images after the activity goes away. Any exception from these steps is caught
        /// and ignored, so teardown runs to the end.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                ProfileAdapter.UserImageBitmap = null;
                ProfileAdapter.CoverPhotoBitmap = null;

                lvProfile.Scroll -= LvProfile_Scroll;
                lvProfile = null;
                progressDialog = null;
                feedResult = null;
                stories = null;
                ProfileAdapter.Cleanup();
                GC.Collect();
            }
            catch { }

        }

        /// <summary>
        /// Every menu item, including the home-as-up button enabled in OnCreate, is treated as a
        /// back press; returning true marks the item as handled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
		{ 
			OnBackPressed();
			return true;
		}

        public override void OnBackPressed()
        {
            base.OnBackPressed();

            Finish();
        }

		/// <summary>
		/// On the first resume the adapter may not exist yet, because the awaited load in OnCreate
		/// has not finished. It also stays null when there was nothing to show, so the early return
		/// covers both cases.
		/// </summary>
		protected override void OnResume ()
		{
			base.OnResume ();

			if(profileAdapter == null)
				return;
			
			// Redrawing makes GetView call BindUserInfoData again, which reads ProfileAdapter's
			// static bitmaps; clearing each flag keeps the refresh to one per change.
			if(UserImageChanged)
			{				
                profileAdapter.NotifyDataSetChanged();
                UserImageChanged = false;
			}
            if (CoverPhotoChanged)
            {
                profileAdapter.NotifyDataSetChanged();
                CoverPhotoChanged = false;
            }            
        }

        /// <summary>
        /// On success the user fields come from the response; the header placeholder is added first
        /// so it sits at position 0, and the filtered stories follow. On failure only the user
        /// fields are restored from preferences. Stories are not cached, so the fallback list can
        /// hold at most the header, and olderStoryURL stays unset so no paging happens.
        /// </summary>
        public async Task LoadProfileNewsFeed()
        {
            WebDataRequestHandler webRequest = new WebDataRequestHandler();
            FanFeedStoryListHandlerResult result = await webRequest.GetProfileNewsFeed();

            if (result.success)
            {                
                UserNumber = result.profileUserInfo.userNumber;
                UserName = TrustFlowUtility.GetUserName(result.profileUserInfo);
                UserProfileImageLink = result.profileUserInfo.profilePhotos[200];
                UserCoverPhotoLink = result.coverPhoto.photo.images[700].imageURL;

                // Placeholder item for the header row; ProfileAdapter renders position 0 from the
                // static user fields rather than from this item.
                profileItems.Add(new TrustFlowProfileItem());

                // Saved so that the failure branch below can restore the same header values on a
                // later load; Apply writes the preferences asynchronously.
                var preference = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
                preference.Edit().PutInt("UserNumber", UserNumber)
                                 .PutString("UserName", UserName)
                                 .PutString("UserProfileImageLink", UserProfileImageLink)
                                 .PutString("UserCoverPhotoLink", UserCoverPhotoLink)
                                 .Apply();

                stories = result.stories.ToList<FanFeedStorySummary>();

				// Stories delivered with the Newer sort direction are reversed before they are
				// appended; stories in other directions are appended as received.
				if (result.storySortDirectionValue == ListSortDirection.Newer)
				{
					stories.Reverse();
				}

				AppendStoriesIntoFeedList(stories, result.visitorStatuses);

				// Stored as the starting cursor for the first LoadOlderFeed call.
				olderStoryURL = result.olderStoryURL;
			}
            else //Load From Cache
            {
                var preference = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
                UserNumber = preference.GetInt("UserNumber", 0);
                UserName = preference.GetString("UserName", "");
                UserProfileImageLink = preference.GetString("UserProfileImageLink", "");
                UserCoverPhotoLink = preference.GetString("UserCoverPhotoLink", "");
                // UserNumber 0 is the default returned when nothing was saved, and in that case no
                // header is added. The list then stays empty and no adapter is created.
                if (UserNumber != 0)
                {
                    profileItems.Add(new TrustFlowProfileItem());
                }
            }

            // The list's current pixel width is passed on because the adapter uses it when binding
            // story rows.
            if (profileItems.Count != 0)
            {
                profileAdapter = new ProfileAdapter(this, profileItems, lvProfile.Width);
                lvProfile.Adapter = profileAdapter;
            }
        }

		/// <summary>
		/// Runs as async void from the scroll handler. The footer progress bar is added and removed
		/// only on SDK level 19 or higher, under the same check. If the response echoes the
		/// requested cursor (request with A, response older URL A), paging stops and that
		/// response's stories are not appended. A failed request appends nothing and leaves
		/// canLoadMore true, so a later scroll tries again.
		/// </summary>
		private async void LoadOlderFeed()
        {
			if(string.IsNullOrEmpty(olderStoryURL))
				return;
			
            isLoading = true;

			var progressBar = new ProgressBar(this);

            if ((int)Build.VERSION.SdkInt >= 19)
			{
				progressBar.SetBackgroundResource(Resource.Drawable.fan_one_style_normal_holo);
	            Utilities.AddProgressBar(lvProfile, progressBar, "footer");
			}

            feedResult = await WebDataRequest.LoadOlderFeed(olderStoryURL);

            if (feedResult.success)
            {
				if (olderStoryURL == feedResult.olderStoryURL)
				{
					canLoadMore = false;
				}
				else
				{
                    olderStoryURL = feedResult.olderStoryURL;

                    // Copied into a new list so that Reverse reorders this copy and not the
                    // response's own collection.
                    List<FanFeedStorySummary> newstories = new List<FanFeedStorySummary>(feedResult.stories);
					var newVisitorStatuses = feedResult.visitorStatuses;
                    if (feedResult.storySortDirectionValue == ListSortDirection.Newer)
                    {
                        newstories.Reverse();
                    }

					AppendStoriesIntoFeedList(newstories, newVisitorStatuses);

					// The adapter shares profileItems, so this redraw is enough to show the
					// appended rows.
					profileAdapter.NotifyDataSetChanged();
				}
			}

            if ((int)Build.VERSION.SdkInt >= 19)
		        Utilities.RemoveProgressBar(lvProfile, progressBar, "footer");
			
			isLoading = false;
        }

        /// <summary>
        /// Skips any story whose integer storyType is not a member of
        /// NewsFeedUtilities.SupportingType and logs its value to the console. Every kept story
        /// gets the page's visitor-status dictionary, which the adapter's handlers later index by
        /// storyID; all stories from one page share that dictionary instance.
        /// </summary>
        private void AppendStoriesIntoFeedList(List<FanFeedStorySummary> stories, Dictionary<long, FanFeedStoryVisitorStatus> visitorStatuses)
        {
            foreach (FanFeedStorySummary story in stories)
            {
                if (!Enum.IsDefined(typeof(NewsFeedUtilities.SupportingType), (int) story.storyType))
                {
                    Console.WriteLine("UnsupportingType " + (int)story.storyType);
                    continue;
                }

                story.visitorStatuses = visitorStatuses;
                profileItems.Add(new TrustFlowProfileItem(story));
            }
        }

    }

    /// <summary>
    /// Adapter with two view types: type 0 is the user-info header at position 0, and type 1 is a
    /// story row at every later position. Its item list is the same instance the activity appends
    /// to.
    /// </summary>
    public class ProfileAdapter : BaseAdapter<TrustFlowProfileItem> 
    {
        Activity activity;
        public List<TrustFlowProfileItem> profileItems;
        int listViewWidth;

        /// <summary>
        /// When set, the header shows these bitmaps instead of downloading from the stored links.
        /// ProfileActivity.OnDestroy sets both back to null.
        /// </summary>
        public static Bitmap UserImageBitmap;
        public static Bitmap CoverPhotoBitmap;
        /// <summary>
        /// Working holder for the row GetView is currently binding, replaced on every call; Cleanup
        /// nulls it.
        /// </summary>
        public static TrustFlowProfileItemViewHolder holder;
        public ProfileAdapter(Activity activity, List<TrustFlowProfileItem> profileItems, int listViewWidth )
        {
            this.activity = activity;
            this.profileItems = profileItems;
            this.listViewWidth = listViewWidth;
        }

        public override TrustFlowProfileItem this[int index]
        {
            get { return profileItems[index]; }
        }

        /// <summary>
        /// Must match the two values GetItemViewType returns. The ListView then recycles header
        /// views and story views separately, so a story row is never handed an inflated header
        /// whose holder lacks the story fields.
        /// </summary>
        public override int ViewTypeCount
        {
            get { return 2; }
        }

        public override int Count
        {
            get { return profileItems.Count; }
        }

        /// <summary>
        /// The row position doubles as the item id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int GetItemViewType(int position)
        {
            if (position == 0)
            {
                return 0;
            }
            else
                return 1;
        }

        public static void Cleanup()
        {
            holder = null;
        }
        /// <summary>
        /// For a new view, GetView inflates the header or story layout by position, finds its
        /// subviews into a fresh holder, and subscribes the click handlers once. Recycled views
        /// reuse the holder from their Tag and gain no new subscriptions. Data and position tags
        /// are rebound on every call, because a recycled view may now show a different row, and the
        /// handlers read the row back from those tags.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TrustFlowProfileItem profileItem = profileItems[position];

            if (convertView == null)
            {
                holder = new TrustFlowProfileItemViewHolder();

                if(position == 0)
                {
                    convertView = activity.LayoutInflater.Inflate(Resource.Layout.LayoutProfileUserInfo, parent, false);
                    BindUserInfoLayout(holder, convertView);
                    HandleUserInfoSectionButtonClickAction(holder);
                }
                else
                {
                    convertView = activity.LayoutInflater.Inflate(Resource.Layout.LayoutTrustFlowListRowGreen, parent, false);
                    TrustFlowProfileItemListAdapter.BindNewsFeedLayout(holder, convertView);
                    HandleNewsFeedButtonClickAction(holder);
                }

                convertView.Tag = holder;
            }
            else
            {
                holder = (TrustFlowProfileItemViewHolder)convertView.Tag;
            }

            if(position == 0)
            {
                BindUserInfoData(holder, profileItem);
            }
            else
            {
                TrustFlowProfileItemListAdapter.BindNewsFeedData(holder, profileItem, listViewWidth, activity);

                // These plain tags carry the row position, which each click handler casts back to
                // int to look up profileItems.
                holder.btnFeedLike.Tag = position;
                holder.btnFeedComment.Tag = position;
                holder.btnFeedShare.Tag = position;
                holder.txtSimilarStories.Tag = position;
                holder.txtLikeNum.Tag = position;
                holder.txtCommentNum.Tag = position;
                holder.PurchaseButton.Tag = position;
                holder.containerInnerStory.Tag = position;
                holder.provideInfoLayout.Tag = position;
                holder.txtCashOutLearnMore.Tag = position;
                holder.txtEmpowrface.Tag = position;
                holder.txtCommunityName.Tag = position;
                

                // These use keyed tags. The community image stores its position, while the avatar
                // containers store the owner's user number, which ImageOuterContainerOnClick and
                // ImageInnerContainerOnClick read back.
                holder.imgCommunityProfile.SetTag(Resource.Id.CommunityProfile, position);
                holder.outerUserImage.container.SetTag(Resource.Id.OuterOwnerUserNumber, profileItem.FeedStory.userinfo.userNumber);

                if (profileItem.FeedStory.quotedStory != null)
                {
                    // Set only for stories that quote another story.
                    holder.innerUserImage.container.SetTag(Resource.Id.InnerOwnerUserNumber, profileItem.FeedStory.quotedStory.userinfo.userNumber);
                }
            }


            return convertView;
        }

        /// <summary>
        /// Runs once per inflated header view and keeps references to the header's image, name and
        /// button views in the holder.
        /// </summary>
        private void BindUserInfoLayout(TrustFlowProfileItemViewHolder holder, View view)
        {
            holder.imgUserImage = view.FindViewById<ImageView>(Resource.Id.imgUserImage);
            holder.imgCoverPhoto = view.FindViewById<ImageView>(Resource.Id.imgCoverPhoto);
            holder.txtFirstName = view.FindViewById<TextView>(Resource.Id.txtFirstName);
            holder.txtLastName = view.FindViewById<TextView>(Resource.Id.txtLastName);
            holder.btnStatus = view.FindViewById<RelativeLayout>(Resource.Id.btnStatus);
            holder.btnPhoto = view.FindViewById<RelativeLayout>(Resource.Id.btnPhoto);
        }

        /// <summary>
        /// Prefers the static bitmaps; the user bitmap is cropped to a circle on every bind.
        /// Without a bitmap, the user image is loaded from UserProfileImageLink and the cover
        /// through Picasso from UserCoverPhotoLink. The name is split at its first space, so "A B
        /// C" shows "A" as first name and "B C" as last name. A name with no space goes entirely
        /// into the first-name field, and the last-name field is left as it was.
        /// </summary>
        private void BindUserInfoData(TrustFlowProfileItemViewHolder holder, TrustFlowProfileItem profileItem)
        {
            if (UserImageBitmap != null)
            {
                holder.imgUserImage.SetImageBitmap(ImageAssetManager.CreateCircleBitmap(UserImageBitmap));
            }
            else //cached image doesnt exist
            {
                TrustFlowProfileItemListAdapter.LoadUserImage(holder.imgUserImage, holder.userInfoUserImageTask, ProfileActivity.UserProfileImageLink );
            }
            if (CoverPhotoBitmap != null)
            {
                holder.imgCoverPhoto.SetImageBitmap(CoverPhotoBitmap);
            }
            else
            {
                Com.Squareup.Picasso.Picasso.With(activity).Load(ProfileActivity.UserCoverPhotoLink).Into(holder.imgCoverPhoto);
            }

            int index = ProfileActivity.UserName.IndexOf(' ');
            if (index == -1)
            {
                holder.txtFirstName.Text = ProfileActivity.UserName;
            }
            else
            {
                holder.txtFirstName.Text = ProfileActivity.UserName.Substring(0, index);
                holder.txtLastName.Text = ProfileActivity.UserName.Substring(index + 1);
            }
        }

        /// <summary>
        /// Status and photo buttons first ask for the Post daily limit. Only a successful check
        /// that reports the limit reached redirects; every other outcome, including a failed check,
        /// opens the target activity. The cover and profile images open PhotoPickerActivity
        /// directly, with Action extra 2 and 1 respectively.
        /// </summary>
        public void HandleUserInfoSectionButtonClickAction(TrustFlowProfileItemViewHolder holder)
        {
            holder.btnStatus.Click += async (sender, e) =>
               {
                   DailyLimitHandlerResult result = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Post);
                   if (result.Success && result.ActionReachLimit)
                   {
                       TrustFlowUtility.RedirectToDailyLimitActivity(activity, result, TrustFlowUtility.DailyLimitOrigin.ProfileAdapter);
                   }
                   else
                   {
                       Intent intent = new Intent(activity, typeof(PostStatusActivity));
                       activity.StartActivity(intent);
                   }
               };

            holder.btnPhoto.Click += async (sender, e) =>
               {
                   DailyLimitHandlerResult result = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Post);

                   if (result.Success && result.ActionReachLimit)
                   {
                       TrustFlowUtility.RedirectToDailyLimitActivity(activity, result, TrustFlowUtility.DailyLimitOrigin.ProfileAdapter);
                   }
                   else
                   {
                       Intent intent = new Intent(activity, typeof(PhotoPickerActivity));
                       activity.StartActivity(intent);
                   }
               };

            holder.imgCoverPhoto.Click += (sender, e) =>
            {

                    Intent intent = new Intent(activity, typeof(PhotoPickerActivity));
                    intent.PutExtra("Action", 2);
                    activity.StartActivity(intent);

            };
            holder.imgUserImage.Click += (sender, e) =>
            {

                    Intent intent = new Intent(activity, typeof(PhotoPickerActivity));
                    intent.PutExtra("Action", 1);
                    activity.StartActivity(intent);

            };

        }
                                                                              
        /// <summary>
        /// Called once per inflated story view, so each view carries exactly one subscription per
        /// handler.
        /// </summary>
        private void HandleNewsFeedButtonClickAction(TrustFlowProfileItemViewHolder holder)
        {
            holder.btnFeedLike.Click += LikeButtonOnClick;
            holder.btnFeedComment.Click += CommentButtonOnClick;
            holder.btnFeedShare.Click += ShareButtonOnClick;
            holder.txtSimilarStories.Click += SimilarStoriesOnClick;
            holder.outerUserImage.container.Click += ImageOuterContainerOnClick;
            holder.innerUserImage.container.Click += ImageInnerContainerOnClick;
            holder.txtCommentNum.Click += CommentNumberTextOnClick;
            holder.txtLikeNum.Click += LikeNumberTextOnClick;
            holder.PurchaseButton.Click += PurchaseButtonOnClick;
            holder.provideInfoLayout.Click += ProvideInfoStoryContainerOnClick;
            holder.containerInnerStory.Click += InnerStoryContainerOnClick;
            holder.txtCashOutLearnMore.Click += CashOutLearnMoreTextOnClick;
            holder.txtEmpowrface.Click += EmpowrfaceOnClick;

            #region communityProfileClicksHandler
            // The community image reads its position from the keyed CommunityProfile tag, while
            // the community name below reads the plain Tag; both then open the story's community
            // profile.
            holder.imgCommunityProfile.Click += async (sender, e) =>
            {
                int position = (int) ((ImageView)sender).GetTag(Resource.Id.CommunityProfile);
                await TrustFlowUtility.RedirectToUserProfilePage(activity, profileItems[position].FeedStory.communityUserNumber);
            };


            holder.txtCommunityName.Click += async (sender, e) =>
            {
                int position = (int)((TextView) sender).Tag;
                await TrustFlowUtility.RedirectToUserProfilePage(activity, profileItems[position].FeedStory.communityUserNumber);
            };
            #endregion
        }

        /// <summary>
        /// Checks the Share daily limit first, then reads the row position from the sender's tag.
        /// The visitor status is looked up by storyID, and the like state is toggled through
        /// unlikeURL or likeURL. After the request call returns, the count and flag change locally,
        /// for example from likeCount 4 and liked false to 5 and true, and the whole list redraws.
        /// </summary>
        async void LikeButtonOnClick(object sender, EventArgs e)
        {
            DailyLimitHandlerResult result = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Share);

            if (result.Success && result.ActionReachLimit)
            {
                TrustFlowUtility.RedirectToDailyLimitActivity(activity, result, TrustFlowUtility.DailyLimitOrigin.NewsFeedListAdapter);
                return;
            }

            int position = (int)((RelativeLayout)sender).Tag;

            FanFeedStorySummary story = profileItems[position].FeedStory;
            FanFeedStoryVisitorStatus visitorStatus = story.visitorStatuses[story.storyID];
            if (visitorStatus.liked) //unlike
            {
                StoryLiker storyLiker = new StoryLiker();
                await storyLiker.LikeAStory(visitorStatus.unlikeURL, MainActivity.authentication);
                story.likeCount--;
                visitorStatus.liked = false;
            }
            else //like
            {                
                StoryLiker storyLiker = new StoryLiker();
                await storyLiker.LikeAStory(visitorStatus.likeURL, MainActivity.authentication);
                story.likeCount++;
                visitorStatus.liked = true;
            }

            NotifyDataSetChanged();
        }

        /// <summary>
        /// After the Share limit check, opens CommentActivity with the story's comment and like
        /// URLs, and with canComment and both counts converted to strings. CommentNumberTextOnClick
        /// sends the same extras without a limit check.
        /// </summary>
        async void CommentButtonOnClick(object sender, EventArgs e)
        {
            DailyLimitHandlerResult result = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Share);
            if (result.Success && result.ActionReachLimit)
            {
                TrustFlowUtility.RedirectToDailyLimitActivity(activity, result, TrustFlowUtility.DailyLimitOrigin.NewsFeedListAdapter);
                return;
            }

            int position = (int)((RelativeLayout)sender).Tag;

            FanFeedStorySummary story = profileItems[position].FeedStory;
            FanFeedStoryVisitorStatus visitorStatus = story.visitorStatuses[story.storyID];
            Intent intent = new Intent(activity, typeof(CommentActivity));
            intent.PutExtra("CommentURL", visitorStatus.commentURL)
                .PutExtra("CommentListURL", story.commentListURL)
                .PutExtra("CanComment", visitorStatus.canComment.ToString())
                .PutExtra("LikeListURL", story.likeListURL)
                .PutExtra("NumOfLike", story.likeCount.ToString())
                .PutExtra("NumOfComment", story.commentCount.ToString())
                .PutExtra("CommentObject", "1");

            activity.StartActivity(intent);
        }

        /// <summary>
        /// After the Share limit check, the intent is built from one of two sources. For
        /// OneLayerStory or TwoLayerStory types it carries the story's own text and owner data.
        /// </summary>
        async void ShareButtonOnClick(object sender, EventArgs e)
        {
            DailyLimitHandlerResult result = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Share);
            if (result.Success && result.ActionReachLimit)
            {
                TrustFlowUtility.RedirectToDailyLimitActivity(activity, result, TrustFlowUtility.DailyLimitOrigin.NewsFeedListAdapter);
                return;
            }

            int position = (int)((RelativeLayout)sender).Tag;

            FanFeedStorySummary story = profileItems[position].FeedStory;
            FanFeedStoryVisitorStatus visitorStatus = story.visitorStatuses[story.storyID];

			Intent intent = new Intent(activity, typeof(RepostActivity));
			if (Enum.IsDefined(typeof(TwoLayerStory), (int)story.storyType) || Enum.IsDefined(typeof(OneLayerStory), (int)story.storyType))
			{
                intent.PutExtra("StoryCategory", activity.Resources.GetString(Resource.String.Story_));
                intent.PutExtra("StoryUserName", story.userinfo.name);
                intent.PutExtra("StoryPostText", story.postText);
                intent.PutExtra("OwnerTrustLoopPercentage", (double)story.userinfo.TrustLoopPercentage);
                intent.PutExtra("OwnerTrustBuiltPercentage", (double)story.userinfo.TrustBarPercentage);
                // With no attachments, the owner's profile photo under key 50 stands in as the
                // image and the owner's user number is sent; otherwise the first attachment's
                // thumbnail is used.
                if (story.attachments == null || story.attachments.Length == 0)
                {
                    intent.PutExtra("StoryImage", story.userinfo.profilePhotos[50]);
                    intent.PutExtra("isProfilePhoto", true);
                    intent.PutExtra("StoryUserNumber", story.userinfo.userNumber);
                }
                else
                {
                    intent.PutExtra("StoryImage", story.attachments[0].thumbnailURL);
                    intent.PutExtra("isProfilePhoto", false);
                }                
			}
			else
			{
				// Other story types use the story's provideStoryResult, or the quoted story's when
				// the outer one has none. If neither has one, no repost screen opens.
				providingStoryResult result2 = story.provideStoryResult;
				if (result2 == null && story.quotedStory != null)
				{
					result2 = story.quotedStory.provideStoryResult;
				}
				if (result2 == null)
				{
					return;
				}
                intent.PutExtra("isProfilePhoto", false);
				intent.PutExtra("StoryImage", result2.photos[0].ImageUrl);
				intent.PutExtra("StoryCategory", result2.ProductName);
				intent.PutExtra("StoryPostText", result2.ListingDescription);
				intent.PutExtra("StoryUserName", result2.AuthorName);
			}
            // Added on both paths, just before the repost screen starts.
            intent.PutExtra("RepostURL", visitorStatus.repostURL);

            activity.StartActivity(intent);
        }

        /// <summary>
        /// The converted story is handed over through the static
        /// TrustFlowUserInfoDownloader.CurrentStory rather than through intent extras, and it must
        /// be set before the activity starts. The activity is started for a result with request
        /// code 100.
        /// </summary>
        void SimilarStoriesOnClick(object sender, EventArgs e)
        {
            int position = (int)((TextView)sender).Tag;
            TrustFlowUserInfoDownloader.CurrentStory = NewsFeedUtilities.ConvertFanFeedSummaryToStory(profileItems[position].FeedStory, profileItems[position].FeedStory.visitorStatuses);
            Intent intent = new Intent(activity, typeof(SimilarStoriesActivity));
            intent.PutExtra("Source", "NewsFeed");
            activity.StartActivityForResult(intent, 100);
        }

        /// <summary>
        /// Does nothing when the clicked avatar belongs to the profile's own user
        /// (ProfileActivity.UserNumber); otherwise it opens that user's profile page.
        /// </summary>
        async void ImageOuterContainerOnClick(object sender, EventArgs e)
        {
            int userNumber = (int)((RelativeLayout)sender).GetTag(Resource.Id.OuterOwnerUserNumber);

            if (userNumber == ProfileActivity.UserNumber)
                return;

            await TrustFlowUtility.RedirectToUserProfilePage(activity, userNumber);
        }

        async void ImageInnerContainerOnClick(object sender, EventArgs e)
        {
            int userNumber = (int)((RelativeLayout)sender).GetTag(Resource.Id.InnerOwnerUserNumber);

            if (userNumber == ProfileActivity.UserNumber)
                return;

            await TrustFlowUtility.RedirectToUserProfilePage(activity, userNumber);
        }

        void CommentNumberTextOnClick(object sender, EventArgs e)
        {
            int position = (int)((TextView)sender).Tag;

            FanFeedStorySummary story = profileItems[position].FeedStory;
            FanFeedStoryVisitorStatus visitorStatus = story.visitorStatuses[story.storyID];

            Intent intent = new Intent(activity, typeof(CommentActivity));
            intent.PutExtra("CommentURL", visitorStatus.commentURL)
                .PutExtra("CommentListURL", story.commentListURL)
                .PutExtra("CanComment", visitorStatus.canComment.ToString())
                .PutExtra("LikeListURL", story.likeListURL)
                .PutExtra("NumOfLike", story.likeCount.ToString())
                .PutExtra("NumOfComment", story.commentCount.ToString())
                .PutExtra("CommentObject", "1");

            activity.StartActivity(intent);
        }

        /// <summary>
        /// Opens the like list only when the story has at least one like.
        /// </summary>
        void LikeNumberTextOnClick(object sender, EventArgs e)
        {
            int position = (int)((TextView)sender).Tag;

            FanFeedStorySummary story = profileItems[position].FeedStory;
            if (story.likeCount > 0)
            {                
                Intent intent = new Intent(activity, typeof(LikeListActivity));
                intent.PutExtra("Object", "1")
                      .PutExtra("LikeListURL", story.likeListURL);                                                      
                activity.StartActivity(intent);
            }
        }

        /// <summary>
        /// Finds the listing data first. For OneLayerProvide and TwoLayerProvide types the quoted
        /// story's result is preferred, and other types use their own. Without a result it returns
        /// before any dialog is built. Auction listings check the Bid daily limit and then place a
        /// bid at NextBid, sent as a string; other listings are bought at ProductPrice. The dialog
        /// is dismissed before the outcome goes to the TrustFlowUtility result handlers.
        /// </summary>
        async void PurchaseButtonOnClick(object sender, EventArgs e)
        {
            Button PCButton = (Button)sender;
            int position = (int)PCButton.Tag;

            FanFeedStorySummary story = profileItems[position].FeedStory;
            providingStoryResult result;

            if (Enum.IsDefined(typeof(OneLayerProvide), (int)story.storyType) || Enum.IsDefined(typeof(TwoLayerProvide), (int)story.storyType))
			{
				// two layer story, 
				// providing story should be the inner story
				if (story.quotedStory != null)
				{
					result = story.quotedStory.provideStoryResult;
				}
				else
				{
					result = story.provideStoryResult;
				}
			}
			else
			{
				result = story.provideStoryResult;
			}

			if (result == null)
			{
				return;
			}

            var progress = Utilities.BuildProgressDialog(activity, Android.App.Application.Context.Resources.GetString(Resource.String.Loading));

			if (result.isAuction)
            {
				DailyLimitHandlerResult rateLimit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Bid);

                // When the bid limit is reached, the progress dialog is dismissed before this
                // branch returns.
                if (rateLimit.Success && rateLimit.ActionReachLimit)
                {
                    progress.Dismiss();
					TrustFlowUtility.RedirectToDailyLimitActivity(activity, rateLimit, TrustFlowUtility.DailyLimitOrigin.BidItem);
                    return;
                }
                else
                {
                    MarketPlaceItemHandlerResult handlerResult = 
                        await WebDataRequest.BidItem(result.EncodedListingID, 
                                                                                    result.NextBid.ToString(), 
                                                                                    result.auctionID,
                                                                                    result.fbreferrer);

                    progress.Dismiss();

                    TrustFlowUtility.HandleBidActionResult(handlerResult, activity, PCButton, result, false);
                }
            }
            else
            {
                MarketPlaceItemHandlerResult handlerResult = await 
                    WebDataRequest.PurchaseItem(result.EncodedListingID,
                                                                             result.ProductPrice,
                                                                             result.ListingVersionID,
                                                                             result.fbreferrer);

                progress.Dismiss();

                TrustFlowUtility.HandlePurchaseActionResult(handlerResult, activity, false);
            }

        }

        /// <summary>
        /// Acts only for OneLayerProvide or TwoLayerProvide stories and resolves the listing result
        /// the same way PurchaseButtonOnClick does. It opens MarketplaceItemActivity with the
        /// listing ID and fbreferrer, or does nothing when no result exists.
        /// </summary>
        private void ProvideInfoStoryContainerOnClick(object sender, EventArgs e)
        {
            int position = (int)((RelativeLayout)sender).Tag;

            FanFeedStorySummary story = profileItems[position].FeedStory;

            if (Enum.IsDefined(typeof(OneLayerProvide), (int)story.storyType) || Enum.IsDefined(typeof(TwoLayerProvide), (int)story.storyType))
            {
                providingStoryResult result;
                if (Enum.IsDefined(typeof(OneLayerProvide), (int)story.storyType) || Enum.IsDefined(typeof(TwoLayerProvide), (int)story.storyType))
                {
                    // two layer story, 
                    // providing story should be the inner story
                    if (story.quotedStory != null)
                    {
                        result = story.quotedStory.provideStoryResult;
                    }
                    else
                    {
                        result = story.provideStoryResult;
                    }
                }
                else
                {
                    result = story.provideStoryResult;
                }
                if (result == null)
                {
                    return;
                }
                Intent intent = new Intent(activity, typeof(MarketplaceItemActivity));
                intent.PutExtra("EncodedListingID", result.EncodedListingID);
                intent.PutExtra("fbreferrer", result.fbreferrer);
                activity.StartActivity(intent);
            }
        }

        /// <summary>
        /// Handles only OneLayerStory or TwoLayerStory types, taking the video and attachments from
        /// the quoted story when there is one. A video address takes priority and opens with a
        /// generic view intent. Otherwise several attachments open StoryDetailActivity through the
        /// static CurrentStory, built from the outer story, and a single attachment opens
        /// ZoomInActivity. A story with neither does nothing.
        /// </summary>
        private void InnerStoryContainerOnClick(object sender, EventArgs e)
        {
			int position = (int)((RelativeLayout)sender).Tag;
            FanFeedStorySummary story = profileItems[position].FeedStory;
			if (Enum.IsDefined(typeof(OneLayerStory), (int)story.storyType) || Enum.IsDefined(typeof(TwoLayerStory), (int)story.storyType))
			{
                string videoAddress;
                if (story.quotedStory != null)
                {
                    videoAddress = story.quotedStory.videoAddress;
                }
                else
                {
                    videoAddress = story.videoAddress;
                }

                FanFeedStorySummaryAttachment[] attachments;
                if (story.quotedStory != null)
                {
                    attachments = story.quotedStory.attachments;
                }
                else
                {
                    attachments = story.attachments;
                }

                if (!string.IsNullOrEmpty(videoAddress))
                {
                    activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(videoAddress)));
                }
                else if (attachments != null && attachments.Length > 0)
                {
                    if (attachments.Length > 1)
                    {
                        TrustFlowUserInfoDownloader.CurrentStory = NewsFeedUtilities.ConvertFanFeedSummaryToStory(story, story.visitorStatuses);
                        activity.StartActivity(new Intent(activity, typeof(StoryDetailActivity)));
                    }
                    else if (attachments.Length == 1)
                    {
                        Intent intent = new Intent(activity, typeof(ZoomInActivity));
                        // The single array entry joins URL, width and height with '&'; a thumbnail
                        // "U" of 640 by 480 becomes "U&640&480".
                        intent.PutExtra("URL", new string[] { attachments[0].thumbnailURL + "&" + attachments[0].thumbnailWidth + "&" + attachments[0].thumbnailHeight });
                        activity.StartActivity(intent);
                    }
                }

			}
        }

        /// <summary>
        /// Opens VideoPlayerActivity with the story's learn-more link, using the row position
        /// stored in the text view's tag.
        /// </summary>
        private void CashOutLearnMoreTextOnClick(object sender, EventArgs e)
        {
            TextView textView = sender as TextView;
            FanFeedStorySummary story = profileItems[(int)textView.Tag].FeedStory;
            activity.StartActivity(new Intent(activity, typeof(VideoPlayerActivity))                                                                           .PutExtra("VideoURL", story.cashOutStoryLearnMoreLink));
        }

        /// <summary>
        /// Searches the fixed topic and turns a WebException into a default
        /// HashtagSearchHandlerResult, so nothing further happens unless Success is true. A null or
        /// empty summary list shows a non-cancelable alert whose OK button closes it. Otherwise the
        /// result is handed over through the static SearchActivity.HashtagSearchResult before
        /// SimilarStoriesActivity starts with Source set to "Search".
        /// </summary>
        private async void EmpowrfaceOnClick(object sender, EventArgs e)
        {
            string text = "empowrface";
            HashtagSearchHandlerResult result;
            try
            {
                result = await new FeedbackUploader().searchForTopic(text, MainActivity.authentication);
            }
            catch (System.Net.WebException)
            {
                result = new HashtagSearchHandlerResult();
            }

            if (result.Success)
            {
                if (result.StorySummaries == null || result.StorySummaries.Count == 0)
                {
                    Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(activity);
                    AlertDialog alert = builder.Create();
                    alert.SetTitle(activity.GetString(Resource.String.AlertDialog_Title));
                    // The message is the no-topic string, a space, the topic text and the
                    // sorting-results string joined together.
                    alert.SetMessage(activity.GetString(Resource.String.No_On_Topic)+ " " + text + activity.GetString(Resource.String.SortingResultsForCertainTopic));
                    alert.SetCancelable(false);
                    alert.SetButton(activity.GetString(Resource.String.OK), (c, ev) =>
                    {
                        alert.Cancel();
                    });
                    alert.Show();
                }
                else
                {

                    SearchActivity.HashtagSearchResult = result;
                    Intent intent = new Intent(activity, typeof(SimilarStoriesActivity));
                    intent.PutExtra("Source", "Search");
                    activity.StartActivity(intent);
                    
                }
            }
        }
    }

}
