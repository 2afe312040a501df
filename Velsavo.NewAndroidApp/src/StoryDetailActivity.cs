/*
 * Shows one story in detail: the activity takes the story from the static
 * TrustFlowUserInfoDownloader.CurrentStory, fetches photo info for all of its attachments in one
 * request, then binds a list whose first row is the author's post and whose other rows are the
 * attached photos. Like buttons update the icon and counts at once and undo the change when the
 * request fails or throws a WebException. Opening a photo's comment screen stores the photo ID and
 * comment count in MainActivity statics, which OnResume reads to patch the count before refreshing
 * the list. Two AsyncTask loaders fetch bitmaps off the UI thread and fall back to fixed
 * drawables.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Text;
using System.Text;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Com.Squareup.Picasso;
using System.Net;
using Android.Preferences;
using Android.Graphics;
using Android.Util;
using Android.Content.Res;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Because these configuration changes are declared as handled, rotation or a keyboard change
	/// does not recreate the activity, so the async fetch in OnCreate is not started again.
	/// </summary>
	[Activity (ParentActivity=typeof(MobileProfileWebViewActivity), ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,WindowSoftInputMode = SoftInput.AdjustPan)]			
	public class StoryDetailActivity : Activity
	{
		/// <summary>
		/// Set from the shared CurrentStory holder on create and on resume; the adapter keeps the
		/// reference it was given when it was built.
		/// </summary>
		private Story story;
		/// <summary>
		/// Null until the photo request completes, and stays null when that request throws a
		/// WebException; OnResume checks for this.
		/// </summary>
		private PhotoInfoHandlerResult PhotoInfos;
		private ListView StoryDetailListView;
		private StoryDetailAdapter adapter;

		/// <summary>
		/// Being async void, this returns to Android at the first await, so OnResume can run before
		/// the adapter exists; the list is bound later when the await resumes.
		/// </summary>
		protected override async void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			this.SetContentView (Resource.Layout.StoryDetailLayout);
			// CurrentStory must be set before this activity starts, since its fields are read
			// immediately below.
			this.story = TrustFlowUserInfoDownloader.CurrentStory;

			// custom action bar
			this.Title = "Back";
			this.ActionBar.SetCustomView(Resource.Layout.CustomActionBar);
			this.ActionBar.SetDisplayShowCustomEnabled (true);
				
			Button StatusButton = FindViewById<Button> (Resource.Id.statusButton);
			if (!string.IsNullOrEmpty (story.UserName))
			{
				// The button shows the author's name followed by a localized suffix; with no name,
				// the layout's own text stays.
				StatusButton.Text = story.UserName + GetString (Resource.String.with_status_empty_text);
			}
			// Clears both image caches, then hands Result.Ok with an intent naming
			// PostStatusActivity back to the caller and closes; what happens next is up to the
			// caller.
			StatusButton.Click += (sender, e) => {
				Intent intent = new Intent(this, typeof(PostStatusActivity));
				ImageAssetManager.cleanupCache();
				ImageAssetManager.cleanupCacheCircle();
				SetResult(Result.Ok, intent);
				Finish();
			}; 

			// IDs are gathered in attachment order so one request covers every photo row.
			List<long> attachmentIDs = new List<long>();
			foreach (FanFeedStorySummaryAttachment attachment in story.attachments)
			{
				attachmentIDs.Add (attachment.attachmentID);
			}
			NewsFeedUpdater updater = new NewsFeedUpdater ();
			try {
				PhotoInfos = await updater.getPhotoInfo (attachmentIDs, MainActivity.authentication);
			}
			catch(System.Net.WebException){
				// On a network failure the list view never gets an adapter, so the screen stays
				// empty.
				return;
			}
			StoryDetailListView = FindViewById<ListView> (Resource.Id.storyDetailListView);

			adapter = new StoryDetailAdapter (this, PhotoInfos, story);
			StoryDetailListView.Adapter = adapter;
		}

		/// <summary>
		/// Runs when returning from the comment, repost or zoom screens and refreshes what they may
		/// have changed.
		/// </summary>
		protected override void OnResume ()
		{
			base.OnResume ();

			if (PhotoInfos != null && PhotoInfos.photos != null) {
				int photoid = MainActivity.currentPhotoID;
				// Photo comment screens record a non-zero photo ID; story comment screens reset it
				// to 0, so only a photo's count is copied back here.
				if (photoid != 0) {
					PhotoInfos.photos [photoid].commentCount = MainActivity.currentCommentNum;
				}
			}

			if (TrustFlowUserInfoDownloader.CurrentStory != null) {
				story = TrustFlowUserInfoDownloader.CurrentStory;
			}

			// Rows handed back by the list with a matching tag are returned by GetView unchanged,
			// so this only rebinds rows that get inflated again.
			if (adapter != null) {
				adapter.NotifyDataSetChanged ();
			}
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// The Up arrow just closes this screen instead of navigating to the declared parent
			// activity.
			if (item.ItemId == Android.Resource.Id.Home)
			{
				this.Finish();
				return true;
			}
			else
			{
				return base.OnOptionsItemSelected(item);
			}
		}
	}

	/// <summary>
	/// Row 0 is the story header and rows 1..n show the attachments in order; all data is read from
	/// the story and photo info passed in.
	/// </summary>
	public class StoryDetailAdapter : BaseAdapter
	{

		Activity context;
		Story story;
		PhotoInfoHandlerResult photoInfos;
		/// <summary>
		/// Used when the "ProfileBaseURL" preference is not set; the user ID is appended to it.
		/// </summary>
		private static readonly String PROFILEBASE_URL = "http://profile.example/Profile/NewCustomProfile.aspx?u=";

		public StoryDetailAdapter (Activity context, PhotoInfoHandlerResult info, Story story) 
			: base ()
		{
			this.context = context;
			this.story = story;
			this.photoInfos = info;
		}

		public override int Count 
		{
			get
			{
				// One header row plus one row per attachment, e.g. 3 attachments give 4 rows.
				return story.attachments.Length + 1;
			}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			// Items and IDs are not exposed; GetView reads the story and photo info directly.
			return null;
		}

		public override long GetItemId(int position)
		{
			return 0;
		}

		/// <summary>
		/// Each row's Tag holds a key (the user image for the header, the photo URL for a photo
		/// row). If the recycled view already carries the key for this row it is returned as is;
		/// otherwise a new view is inflated and fully bound, so click handlers are attached only to
		/// new views.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView;

			if (position == 0) {
				if (view == null || view.Tag == null || !view.Tag.Equals (story.UserImage)) {
					view = context.LayoutInflater.Inflate (Resource.Layout.StoryDetailRowUserInfo, parent, false);
					UserInfoViewHolder viewHolder = new UserInfoViewHolder ();

					viewHolder.imageButton = view.FindViewById<RelativeLayout> (Resource.Id.story_detail_image_button);

					viewHolder.userImage = viewHolder.imageButton.FindViewById<ImageView> (Resource.Id.userImage);

					viewHolder.titleBadge = viewHolder.imageButton.FindViewById<ImageView> (Resource.Id.titlebadge);
					viewHolder.powerUserLevel = viewHolder.imageButton.FindViewById<ImageView> (Resource.Id.powerUserLevel);

					TextView Username = view.FindViewById<TextView> (Resource.Id.storyDetailListview_userName);
					TextView PostTimeText = view.FindViewById<TextView> (Resource.Id.storyDetailListview_post_time);
					TextView PostText = view.FindViewById<TextView> (Resource.Id.storyDetailListview_post_text);
					ImageButton LikeButton = view.FindViewById<ImageButton> (Resource.Id.storyDetailListview_like);
					ImageButton CommentButton = view.FindViewById<ImageButton> (Resource.Id.storyDetailListview_comment);
					ImageButton RepostButton = view.FindViewById<ImageButton> (Resource.Id.storyDetailListview_post);
					TextView LikeNumTextView = view.FindViewById<TextView> (Resource.Id.storyDetailListview_like_num_comment_num);
					TextView CommentTextView = view.FindViewById<TextView> (Resource.Id.storyDetailListview_comment_num);

					// Tapping the avatar looks up the author's user ID by user number, builds the
					// profile URL and opens it in a web view.
					if (!viewHolder.imageButton.HasOnClickListeners) {
						viewHolder.imageButton.Click += async (sender, e) => {
							string baseURL = PreferenceManager.GetDefaultSharedPreferences (context).GetString ("ProfileBaseURL", PROFILEBASE_URL);
							List<string> UserNums = new List<string> ();
							UserNums.Add (""+story.UserNumber);
							UserInfoHandlerResult result = await new UserInfoGetter ().GetUserInfo (UserNums, MainActivity.authentication);
							// A failed request gives a result without users.
							if (result.users == null) {
								return;
							}
							// The result's users are looked up by the same user number that was
							// sent.
							string userID = result.users [story.UserNumber].userID;
							string finalURL = baseURL + userID;
							// NewTask together with ClearTask starts a fresh task, clearing the
							// existing one so Back does not return here.
							context.StartActivity(new Intent(context, typeof(MobileProfileWebViewActivity)).PutExtra("URL",finalURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
						};
					}
					// Tapping the name does the same profile lookup and navigation as the avatar.
					if (!Username.HasOnClickListeners) {
						Username.Click += async (sender, e) => {
							string baseURL = PreferenceManager.GetDefaultSharedPreferences (context).GetString ("ProfileBaseURL", PROFILEBASE_URL);
							List<string> UserNums = new List<string> ();
							UserNums.Add (""+story.UserNumber);
							UserInfoHandlerResult result = await new UserInfoGetter ().GetUserInfo (UserNums, MainActivity.authentication);
							// A failed request gives a result without users.
							if (result.users == null) {
								return;
							}
							string userID = result.users [story.UserNumber].userID;
							string finalURL = baseURL + userID;
							context.StartActivity(new Intent(context, typeof(MobileProfileWebViewActivity)).PutExtra("URL",finalURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
						};
					}

					// Avatar, title badge and level images are bound through the holder's views.
					UserImageUtilities utilitites2 = new UserImageUtilities(context, viewHolder, story.UserInformation);
					utilitites2.BindData(false);

					Username.Text = story.UserName;

					if (story.PostText == null || story.PostText == "") {
						// Gone removes the text view from the layout, so an empty post leaves no
						// gap.
						PostText.Visibility = ViewStates.Gone;
					} else {
						PostText.Visibility = ViewStates.Visible;
						PostText.Text = story.PostText;
					}

					// Fills the combined likes/comments label; see LikeAndCommentNumText for the
					// wording.
					LikeNumTextView.Text = LikeAndCommentNumText (story.NumOfLike, story.NumOfComment);

					if (story.VisitorStatus.liked) {
						LikeButton.SetImageResource (Resource.Drawable.button_like_lit);
					} else {
						LikeButton.SetImageResource (Resource.Drawable.button_like_unlit);
					}
					// Invisible keeps the button's space, so the remaining buttons keep their
					// positions.
					if (!story.VisitorStatus.canLike) {
						LikeButton.Visibility = ViewStates.Invisible;
					} else {
						LikeButton.Visibility = ViewStates.Visible;
					}

					if (!story.VisitorStatus.canComment) {
						CommentButton.Visibility = ViewStates.Invisible;
					} else {
						CommentButton.Visibility = ViewStates.Visible;
					}

					if (!story.VisitorStatus.canRepost) {
						RepostButton.Visibility = ViewStates.Invisible;
					} else {
						RepostButton.Visibility = ViewStates.Visible;
					}

					// PostTime is subtracted from UtcNow, so it must be in UTC; a post time in the
					// future gives a negative span and shows the seconds-ago text.
					TimeSpan timeDiffer = DateTime.UtcNow - story.PostTime;
					if (timeDiffer.TotalMinutes < 1) {
						PostTimeText.SetText (Resource.String.time_seconds_ago);   
					} else if (timeDiffer.TotalMinutes >= 1 && timeDiffer.TotalHours < 1) {
						// Between one and two minutes shows the singular text; from two up, whole
						// minutes are shown, e.g. 5.8 minutes gives 5.
						if (timeDiffer.TotalMinutes < 2) {
							PostTimeText.SetText (Resource.String.time_a_minute_ago); 
						} else {
							int t = (int)timeDiffer.TotalMinutes;
							PostTimeText.Text = "" + t + " " + context.GetString (Resource.String.tiem_unit_minutes_ago);
						}
					} else if (timeDiffer.TotalHours >= 1 && timeDiffer.TotalHours < 24) {
						// 90 minutes is 1.5 hours and shows the singular hour text; 150 minutes
						// shows 2.
						if (timeDiffer.TotalHours < 2) {
							PostTimeText.SetText (Resource.String.time_an_hour_ago); 
						} else {
							int t = (int)timeDiffer.TotalHours;
							PostTimeText.Text = "" + t + " " + context.GetString (Resource.String.time_unit_hours_ago);
						}
					} else if (timeDiffer.TotalDays >= 1 && timeDiffer.TotalDays < 7) {
						if (timeDiffer.TotalDays < 2) {
							PostTimeText.SetText (Resource.String.time_a_day_ago); 
						} else {
							int t = (int)timeDiffer.TotalDays;
							PostTimeText.Text = "" + t + " " + context.GetString (Resource.String.time_unit_days_ago);
						}
					} else if (timeDiffer.TotalDays >= 7 && timeDiffer.TotalDays < 30) {
						if (timeDiffer.TotalDays < 14) {
							PostTimeText.SetText (Resource.String.time_a_week_ago); 
						} else {
							// The cast applies before the division, so whole days are divided by 7
							// in integer math, e.g. 20.5 days gives 20 / 7 = 2.
							int t = (int)timeDiffer.TotalDays / 7;
							PostTimeText.Text = "" + t + " " + context.GetString (Resource.String.time_unit_day_ago);
						}
					} else if (timeDiffer.TotalDays >= 30 && timeDiffer.TotalDays < 365) {
						if (timeDiffer.TotalDays < 60) {
							PostTimeText.SetText (Resource.String.time_a_month_ago); 
						} else {
							// Same integer division with 30-day months, e.g. 95 days gives 3.
							int t = (int)timeDiffer.TotalDays / 30;
							PostTimeText.Text = "" + t + " " + context.GetString (Resource.String.time_unit_month_ago);
						}
					} else if (timeDiffer.TotalDays >= 365) {
						if (timeDiffer.TotalDays < 730) {
							PostTimeText.SetText (Resource.String.time_a_year_ago); 
						} else {
							// 365-day years, e.g. 800 days gives 2.
							int t = (int)timeDiffer.TotalDays / 365;
							PostTimeText.Text = "" + t + " " + context.GetString (Resource.String.time_unit_year_ago);
						}
					}


					// Opens the repost screen with the story's text and the first attachment's
					// thumbnail, so the story must have at least one attachment.
					if (!RepostButton.HasOnClickListeners) {
						RepostButton.Click += delegate(object sender, EventArgs e) {

							Intent intent = new Intent (context, typeof(RepostActivity));
							intent.PutExtra ("StoryCategory", context.GetString(Resource.String.activity_paramater_story));
							intent.PutExtra ("StoryUserName", story.UserName);
							intent.PutExtra ("StoryPostText", story.PostText);
							intent.PutExtra ("StoryImage", story.attachments[0].thumbnailURL);
							intent.PutExtra ("isProfilePhoto", false);
							intent.PutExtra ("RepostURL", story.VisitorStatus.repostURL);
							context.StartActivity (intent);
						};
					}
					// CommentObject "1" marks a story comment, while photo rows send "0".
					// Resetting the shared photo ID to 0 keeps OnResume from patching a photo
					// count when this screen returns.
					if (!CommentButton.HasOnClickListeners) {
						CommentButton.Click += delegate(object sender, EventArgs e) {

							Intent intent = new Intent (context, typeof(CommentActivity));
							intent.PutExtra ("CommentURL", story.VisitorStatus.commentURL);
							intent.PutExtra ("CommentListURL", story.commentListURL);
							intent.PutExtra ("CanComment", story.VisitorStatus.canComment.ToString ());
							intent.PutExtra ("LikeListURL", story.likeListURL);
							intent.PutExtra ("NumOfLike", story.NumOfLike.ToString ());
							intent.PutExtra ("NumOfComment", story.NumOfComment.ToString ());
							intent.PutExtra ("CommentObject", "1");
							MainActivity.currentPhotoID = 0;
							MainActivity.currentCommentNum = 0;

							context.StartActivityForResult (intent, 0);
						};
					}

					// The comment count label opens the same story comment screen as the comment
					// button.
					if (!CommentTextView.HasOnClickListeners) {
						CommentTextView.Click += delegate(object sender, EventArgs e) {

							Intent intent = new Intent (context, typeof(CommentActivity));
							intent.PutExtra ("CommentURL", story.VisitorStatus.commentURL);
							intent.PutExtra ("CommentListURL", story.commentListURL);
							intent.PutExtra ("CanComment", story.VisitorStatus.canComment.ToString ());
							intent.PutExtra ("LikeListURL", story.likeListURL);
							intent.PutExtra ("NumOfLike", story.NumOfLike.ToString ());
							intent.PutExtra ("NumOfComment", story.NumOfComment.ToString ());
							intent.PutExtra ("CommentObject", "1");
							MainActivity.currentPhotoID = 0;
							MainActivity.currentCommentNum = 0;

							context.StartActivityForResult (intent, 0);
						};
					}
					// Like toggles update first and call the server afterwards; e.g. 5 likes while
					// liked becomes 4 and unlit, and a failed unlike restores 5 and the lit icon.
					if (!LikeButton.HasOnClickListeners) {
						LikeButton.Click += async (sender, e) => {
							StoryLiker likeThread = new StoryLiker ();
							// Created before the try so the catch has an instance to mark as
							// failed when the call throws before assigning.
							FanFeedStoryLikeHandlerResult result = new FanFeedStoryLikeHandlerResult ();

							if (story.VisitorStatus.liked) {
								story.VisitorStatus.liked = false;
								story.NumOfLike--;
								LikeButton.SetImageResource (Resource.Drawable.button_like_unlit);
								LikeNumTextView.Text = LikeAndCommentNumText (story.NumOfLike, story.NumOfComment);

								try {
									result = await likeThread.LikeAStory (story.VisitorStatus.unlikeURL, MainActivity.authentication);
								}
								catch (WebException) {
									result.success = false;
								}

								if (!result.success) {
									story.VisitorStatus.liked = true;
									story.NumOfLike++;
									LikeButton.SetImageResource (Resource.Drawable.button_like_lit);
									LikeNumTextView.Text = LikeAndCommentNumText (story.NumOfLike, story.NumOfComment);
								}

								// Writes the story back to the shared holder so OnResume and other
								// screens see the new like state.
								TrustFlowUserInfoDownloader.CurrentStory = story;

							} else {
								story.VisitorStatus.liked = true;
								story.NumOfLike++;
								LikeButton.SetImageResource (Resource.Drawable.button_like_lit);
								LikeNumTextView.Text = LikeAndCommentNumText (story.NumOfLike, story.NumOfComment);

								try {
									result = await likeThread.LikeAStory (story.VisitorStatus.likeURL, MainActivity.authentication);
								}
								catch (WebException) {
									result.success = false;
								}

								if (result != null && !result.success) {

									story.VisitorStatus.liked = false;
									story.NumOfLike--;
									LikeButton.SetImageResource (Resource.Drawable.button_like_unlit);
								}

								TrustFlowUserInfoDownloader.CurrentStory = story;
							}

							// Refreshes the label after a possible revert; the like branch's
							// revert does not update it itself.
							LikeNumTextView.Text = LikeAndCommentNumText (story.NumOfLike, story.NumOfComment);							
						};

					}
					// Tagged last, so a view that failed mid-bind is not matched and reused.
					view.Tag = story.UserImage;
				}
			} else {
				// Turns the list position into an attachment index, skipping the header row.
				position = position - 1;
				FanFeedStorySummaryAttachment image = story.attachments [position];
				// Visitor status and photo data are looked up by the attachment ID, which must be
				// among those fetched in OnCreate.
				AlbumPhotoVisitorStatus status = photoInfos.visitorStatuses [(int)image.attachmentID];
				AlbumPhoto photoInfo = photoInfos.photos [(int)image.attachmentID];
				// Photo rows use the image URL stored at key 700 as their reuse key.
				if (view == null || view.Tag == null || !view.Tag.Equals(photoInfo.images[700].imageURL)) {
					view = context.LayoutInflater.Inflate (Resource.Layout.StoryDetailRow, parent, false);
					ImageView Image = view.FindViewById<ImageView> (Resource.Id.storyDetailListview_image);
					ImageButton LikeButton = view.FindViewById<ImageButton> (Resource.Id.storyDetailListview_like);
					ImageButton CommentButton = view.FindViewById<ImageButton> (Resource.Id.storyDetailListview_comment);
					TextView LikeNumTextView = view.FindViewById<TextView> (Resource.Id.storyDetailListview_like_num_comment_num);
					Button CommentTextView = view.FindViewById<Button> (Resource.Id.storyDetailListview_picture_comment);
					if (!Image.HasOnClickListeners) {
						Image.Click += delegate(object sender, EventArgs e) {	

							// The index is read from the tapped view's Tag at click time and not
							// captured from this call's position.
							int position1 = (int)(sender as ImageView).Tag;
							int imageSize = story.attachments.Length;
							string[] urls = new string[imageSize];

							for(int i = 0; i < imageSize; i++){
								FanFeedStorySummaryAttachment image1 = story.attachments [i];
								AlbumPhoto photoInfo1 = photoInfos.photos [(int)image1.attachmentID];

								// Each entry packs the URL, width and height joined by "&", e.g.
								// "<url>&800&600", for every attachment in order.
								urls[i] = photoInfo1.images[700].imageURL + "&" + photoInfo1.images[700].width + "&" + photoInfo1.images[700].height;
							}
							Intent intent = new Intent(context, typeof(ZoomInActivity));
							intent.PutExtra("URL", urls);
							intent.PutExtra("INDEX", position1);
							context.StartActivity(intent);
						};
					}
					// Stores the attachment index read back by the zoom click handler.
					Image.Tag = position;
					// Height follows the image's height-to-width ratio at screen width minus 20
					// px, e.g. a 1080 px screen and an 800×600 image give 1060×795.
					float imageAspectL = (float)((float)photoInfo.images[700].height / (float)photoInfo.images[700].width);
					int imageWidth = context.Resources.DisplayMetrics.WidthPixels - 20;
					int imageHeight = (int)(imageAspectL * imageWidth);
					LinearLayout.LayoutParams rlp = new LinearLayout.LayoutParams (imageWidth, imageHeight);
					Image.LayoutParameters = rlp;
					// Picasso loads the image asynchronously into the view after it has been
					// sized.
					Picasso.With(context).Load(photoInfo.images[700].imageURL).Into(Image);

					if (status.liked) {
						LikeButton.SetImageResource (Resource.Drawable.button_like_lit);
					} else {
						LikeButton.SetImageResource (Resource.Drawable.button_like_unlit);
					}
					if (!status.canLike) {
						LikeButton.Visibility = ViewStates.Invisible;
					} else {
						LikeButton.Visibility = ViewStates.Visible;
					}

					if (!status.canComment) {
						CommentButton.Visibility = ViewStates.Invisible;
					} else {
						CommentButton.Visibility = ViewStates.Visible;
					}

					LikeNumTextView.Text = LikeAndCommentNumText (photoInfo.likeCount, photoInfo.commentCount);

					if (!LikeButton.HasOnClickListeners) {
						// Same update-first pattern as the story like; the third argument is 0 to
						// unlike and 1 to like. Changes go into the shared status and photo
						// objects, so later rebinding shows them.
						LikeButton.Click += async (sender, e) => {
							StoryLiker likeThread = new StoryLiker ();
							PhotoLikeHandlerResult result = new PhotoLikeHandlerResult();
							if (status.liked) {
								status.liked = false;
								photoInfo.likeCount--;
								LikeButton.SetImageResource (Resource.Drawable.button_like_unlit);
								LikeNumTextView.Text = LikeAndCommentNumText (photoInfo.likeCount, photoInfo.commentCount);
								try{
									result = await likeThread.LikeAPhoto (image.attachmentID, 0, MainActivity.authentication);
								}catch(WebException){
									result.success = false;
								}
								if(result.success == false){
									status.liked = true;
									photoInfo.likeCount++;
									LikeButton.SetImageResource (Resource.Drawable.button_like_lit);
									LikeNumTextView.Text = LikeAndCommentNumText (photoInfo.likeCount, photoInfo.commentCount);
								}
							} else {
								status.liked = true;
								photoInfo.likeCount++;
								LikeButton.SetImageResource (Resource.Drawable.button_like_lit);
								LikeNumTextView.Text = LikeAndCommentNumText (photoInfo.likeCount, photoInfo.commentCount);
								try{
									result = await likeThread.LikeAPhoto (image.attachmentID, 1, MainActivity.authentication);
								}catch(WebException){
									result.success = false;
								}
								if(result.success == false){
									status.liked = false;
									photoInfo.likeCount--;
									LikeButton.SetImageResource (Resource.Drawable.button_like_unlit);
									LikeNumTextView.Text = LikeAndCommentNumText (photoInfo.likeCount, photoInfo.commentCount);
								}
							}
						};
					}
					if (!CommentButton.HasOnClickListeners) {
						// CommentObject "0" marks a photo comment. The photo ID and current count
						// go into the MainActivity statics so OnResume can copy the count back,
						// and liker IDs are sent as strings.
						CommentButton.Click += delegate(object sender, EventArgs e) {
							Intent intent = new Intent (context, typeof(CommentActivity));
							intent.PutExtra ("CanComment", status.canComment.ToString ());
							intent.PutExtra ("LikeListURL", story.likeListURL);
							intent.PutExtra ("NumOfLike", photoInfo.likeCount.ToString ());
							intent.PutExtra ("NumOfComment", photoInfo.commentCount.ToString ());
							intent.PutExtra ("CommentObject", "0");
							intent.PutExtra ("AttachmentID", image.attachmentID.ToString ());
							intent.PutExtra ("PhotoID", photoInfo.photoID.ToString ());
							MainActivity.currentPhotoID = photoInfo.photoID;
							MainActivity.currentCommentNum = photoInfo.commentCount;
							List<int> likerLists = photoInfos.likerLists [(int)image.attachmentID];
							List<string> likerListInString =  new List<string> (likerLists.Count);
							foreach (int us in likerLists) {
								likerListInString.Add (us + "");
							}
							intent.PutStringArrayListExtra("PhotoLikerList", likerListInString);
							context.StartActivity (intent);
						};
					}
									
					// The comment label opens the same photo comment screen as the comment button.
					if (!CommentTextView.HasOnClickListeners) {
						CommentTextView.Click += delegate(object sender, EventArgs e) {
							Intent intent = new Intent (context, typeof(CommentActivity));
							intent.PutExtra ("CanComment", status.canComment.ToString ());
							intent.PutExtra ("LikeListURL", story.likeListURL);
							intent.PutExtra ("NumOfLike", photoInfo.likeCount.ToString ());
							intent.PutExtra ("NumOfComment", photoInfo.commentCount.ToString ());
							intent.PutExtra ("CommentObject", "0");
							intent.PutExtra ("AttachmentID", image.attachmentID.ToString ());
							intent.PutExtra ("PhotoID", photoInfo.photoID.ToString ());
							MainActivity.currentPhotoID = photoInfo.photoID;
							MainActivity.currentCommentNum = photoInfo.commentCount;
							List<int> likerLists = photoInfos.likerLists [(int)image.attachmentID];
							List<string> likerListInString =  new List<string> (likerLists.Count);
							foreach (int us in likerLists) {
								likerListInString.Add (us + "");
							}
							intent.PutStringArrayListExtra("PhotoLikerList", likerListInString);							
							context.StartActivity (intent);
						};
					}
					view.Tag = photoInfo.images[700].imageURL;
				}
			}
			return view;
		}

		/// <summary>
		/// A count of 1 uses a message without a number, and larger counts show the number before a
		/// plural label; e.g. 1 like and 3 comments give the like message, three spaces, then "3 "
		/// and the comments text. Zero for both gives an empty string.
		/// </summary>
		public string LikeAndCommentNumText (int likenum, int commentnum)
		{
			StringBuilder LikeNumAndCommentNum = new StringBuilder ();
			if (likenum > 0) {
				if (likenum == 1) {
					LikeNumAndCommentNum.Append (context.GetString (Resource.String.story_presenter_likes_message));
				} else {
					LikeNumAndCommentNum.Append (likenum.ToString ()).Append (" ").Append (context.GetString (Resource.String.story_like_num_text));
				}
			}
			if (commentnum > 0) {
				if (likenum > 0) {
					LikeNumAndCommentNum.Append ("   ");
				}
				if (commentnum == 1) {
					LikeNumAndCommentNum.Append (context.GetString (Resource.String.story_presenter_comments_message));
				} else {
					LikeNumAndCommentNum.Append (commentnum.ToString ()).Append (" ").Append (context.GetString (Resource.String.comments));
				}
			}
			return LikeNumAndCommentNum.ToString ();
		}
	}

	/// <summary>
	/// Loads a circular bitmap in DoInBackground on a worker thread and keeps it in a field;
	/// OnPostExecute then sets it on the UI thread.
	/// </summary>
	public class ButtonLoader: AsyncTask{

		public ImageButton v;
		private string path;
		private string gender;
		private Bitmap bm;
		public ButtonLoader(ImageButton v, String path, String gender){
			this.v = v; 
			this.path = path;
			this.gender = gender;
		}

		protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
		{
			bm = ImageAssetManager.GetCircle (path);
			// The return value is ignored; OnPostExecute works from the stored bitmap.
			return true;
		}

		protected override void OnPostExecute (Java.Lang.Object result)
		{
			if (bm != null && v != null) {
				v.SetImageBitmap (bm);
				return;
			}
			// With no bitmap, the default picture depends on an exact "Female" or "Male" match,
			// and any other value gets the neutral one.
			if (gender == "Female") {
				v.SetImageResource (Resource.Drawable.default_female);
				return;
			}
			if (gender == "Male") {
				v.SetImageResource (Resource.Drawable.default_male);
				return;
			}
			v.SetImageResource (Resource.Drawable.default_neutral);
		}
	}

	/// <summary>
	/// Loads a bitmap in the background, then on the UI thread scales it to the given width keeping
	/// its aspect ratio.
	/// </summary>
	public class ImageViewLoader: AsyncTask{
		public ImageView v;
		private string path;
		private Bitmap bm;
		private int width;
		public ImageViewLoader(ImageView v, String path, int width){
			this.v = v; 
			this.path = path;
			this.width = width;
		}

		protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
		{
			bm = ImageAssetManager.Get (path);
			return true;
		}

		protected override void OnPostExecute (Java.Lang.Object result)
		{
			if (bm != null && v != null) {
				// e.g. a 400×300 bitmap at width 200 is scaled with crop logic to 200×150.
				v.SetImageBitmap (ScallingUtilities.CreateScaledBitmap(bm, width, (int)(((float)bm.Height/(float)bm.Width)*width), ScallingUtilities.ScalingLogic.CROP));
				return;
			}
			// When loading gives no bitmap, a spinner drawable is shown instead.
			v.SetImageResource (Resource.Drawable.progress_spinner_telvatroGreen);
		}
	}
}
