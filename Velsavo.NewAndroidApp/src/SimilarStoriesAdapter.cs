/*
 * Binds a list of Story objects to a ListView through one row layout, SimilarStoryCell, showing
 * either a regular post or a marketplace listing. GetView inflates a row only when the ListView
 * offers none to reuse. It then looks up every child view into a StoryViewHolder and attaches the
 * click handlers once, keeping the holder in the row's Tag. Each handler finds its story by
 * reading a position or user number back from the clicked view's Tag, so GetView rewrites those
 * tags on every bind before it picks a section by storyType. It then calls dataBinding or
 * dataBindingforProviding to fill in the row. The like handler changes entries of the shared
 * stories list in place and calls NotifyDataSetChanged so the ListView draws the rows again.
 */
using System;
using System.Collections.Generic;

using Com.Squareup.Picasso;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.OS;
using Android.Graphics;
using Android.Net;
using Android.Preferences;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Text;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Single-view-type adapter. A recycled row can hold any kind of story, so every bind sets the
	/// visibility of each optional section in both directions, not only the parts it shows.
	/// </summary>
	public class SimilarStoriesAdapter : BaseAdapter<Story>
	{
		/// <summary>
		/// Activity used to inflate rows, read resources and preferences, and start every activity
		/// the click handlers open.
		/// </summary>
		Activity context;
		/// <summary>
		/// The list's current pixel width. It sizes the single-photo and marketplace images, so
		/// their heights come out as 0 if binding runs before the list has been laid out.
		/// </summary>
		ListView StoriesSection;
		/// <summary>
		/// Shared with the click handlers, which index it with the position stored in a view's Tag,
		/// and changed in place by the like handler.
		/// </summary>
		public List<Story> stories;

		/// <summary>
		/// The caller's list is kept, not copied, so later changes the caller makes to it show up
		/// after NotifyDataSetChanged. Reading stories.Count means a null list throws here.
		/// </summary>
		public SimilarStoriesAdapter(ListView StoriesSection, Activity context, List<Story> stories) : base()
		{
			this.context = context;
			this.stories = new List<Story>(stories.Count);
			this.stories = stories;
			this.StoriesSection = StoriesSection;
		}

		/// <summary>
		/// Fallback profile base address for the outer-user handlers, used when the
		/// "ProfileBaseURL" preference is unset. The user ID is appended directly after it.
		/// </summary>
		private static readonly string PROFILEBASE_URL = "http://profile.example/Profile/NewCustomProfile.aspx?u=";

		public override Story this[int position]
		{
			get { return stories[position]; }
		}

		/// <summary>
		/// One type, because every story type shares SimilarStoryCell and only toggles sections
		/// inside it.
		/// </summary>
		public override int ViewTypeCount
		{
			get { return 1; }
		}

		public override int Count
		{
			get { return stories.Count; }
		}

		/// <summary>
		/// The id is just the index, so it moves with the item whenever the list changes and is not
		/// stable across updates.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Returns a bound row. The inflate branch does the child lookups and attaches the handlers
		/// once per physical view. The steps after the branch run on every call and must reset
		/// anything a previous story left on a reused row.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// Only used on the inflate path; on reuse it is replaced by the holder stored in the
			// view's Tag.
			var holder = new StoryViewHolder();
			var story = stories[position];
			var view = convertView;
			// Handlers attached here live as long as the view and are shared by every story the
			// row later shows. That is why they never capture position or story and read the
			// current values from Tag instead.
			if (view == null) { // no view to re-use, create new
				// attachToRoot is false because the ListView adds the returned view to its parent
				// itself; parent is passed only so the layout params from the cell's root resolve.
				view = context.LayoutInflater.Inflate(Resource.Layout.SimilarStoryCell, parent, false);
				holder.storyBorder = view.FindViewById<LinearLayout>(Resource.Id.storyBorder);
				// Holder for the post author's avatar area. Its children are found inside
				// storyUserArea so they differ from the outer user's children that share the same
				// ids.
				holder.UserImage = new UserInfoViewHolder();
				holder.UserImage.imageButton= view.FindViewById<RelativeLayout>(Resource.Id.storyUserArea);
				holder.UserImage.userImage = holder.UserImage.imageButton.FindViewById<ImageView>(Resource.Id.userImage);
				holder.UserImage.titleBadge = holder.UserImage.imageButton.FindViewById<ImageView>(Resource.Id.userTitleBadge);
				holder.UserImage.powerUserLevel = holder.UserImage.imageButton.FindViewById<ImageView>(Resource.Id.powerUserLevel);
				holder.UserImage.imgUserProfile = holder.UserImage.imageButton.FindViewById<ImageView>(Resource.Id.imgUserProfile);
				holder.UserImage.imgPowerUserLevel = holder.UserImage.imageButton.FindViewById<ImageView>(Resource.Id.imgPowerUserLevel);
				holder.UserImage.trustBuiltProgressBar = holder.UserImage.imageButton.FindViewById<RoundCornerProgressBar>(Resource.Id.TrustBuiltProgressBar);
				holder.UserImage.ringProgressView = holder.UserImage.imageButton.FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgressView);

				// Holder for the outer (first) user's avatar area in two-layer stories. It looks
				// up the same child ids as UserImage but scoped to storyFirstUserArea, so each
				// area gets its own instances.
				holder.FirstUserImage = new UserInfoViewHolder();
				holder.FirstUserImage.imageButton= view.FindViewById<RelativeLayout>(Resource.Id.storyFirstUserArea);
				holder.FirstUserImage.userImage = holder.FirstUserImage.imageButton.FindViewById<ImageView>(Resource.Id.firstUserImage);
				holder.FirstUserImage.titleBadge = holder.FirstUserImage.imageButton.FindViewById<ImageView>(Resource.Id.userTitleBadge);
				holder.FirstUserImage.powerUserLevel = holder.FirstUserImage.imageButton.FindViewById<ImageView>(Resource.Id.powerUserLevel);
				holder.FirstUserImage.imgUserProfile = holder.FirstUserImage.imageButton.FindViewById<ImageView>(Resource.Id.imgUserProfile);
				holder.FirstUserImage.imgPowerUserLevel = holder.FirstUserImage.imageButton.FindViewById<ImageView>(Resource.Id.imgPowerUserLevel);
				holder.FirstUserImage.trustBuiltProgressBar = holder.FirstUserImage.imageButton.FindViewById<RoundCornerProgressBar>(Resource.Id.TrustBuiltProgressBar);
				holder.FirstUserImage.ringProgressView = holder.FirstUserImage.imageButton.FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgressView);

				// Name and OutterName are tagged with user numbers, not positions, by GetView.
				holder.Name = view.FindViewById<TextView>(Resource.Id.story_name);
				holder.OutterName = view.FindViewById<TextView>(Resource.Id.story_outter_name);
				holder.OutterPostTime = view.FindViewById<TextView>(Resource.Id.outterPostTime);
				holder.PostTime = view.FindViewById<TextView>(Resource.Id.postTime);
				holder.StatusPost = view.FindViewById<TextView> (Resource.Id.story_statusPost);
				holder.OutterPostText = view.FindViewById<TextView>(Resource.Id.story_outter_statusPost);
				holder.ProductName = view.FindViewById<TextView> (Resource.Id.story_productName);
				holder.LikeNum = view.FindViewById<TextView>(Resource.Id.numberOfLike);
				// ProductDescription and Content below are both looked up with story_content, so
				// they refer to the same TextView.
				holder.ProductDescription = view.FindViewById<TextView> (Resource.Id.story_content);
				holder.viewmore = view.FindViewById<Button> (Resource.Id.ViewMoreButton);
				holder.ShippingDescription = view.FindViewById<TextView> (Resource.Id.shippingDetail);
				holder.SponsorTime = view.FindViewById<TextView> (Resource.Id.sponsorTime);

				holder.ProductPrice = view.FindViewById<TextView> (Resource.Id.productPrice);
				holder.PayNow = view.FindViewById<TextView> (Resource.Id.payNow);
				holder.PayNowLayout = view.FindViewById<LinearLayout> (Resource.Id.PayNowLayout);
				holder.PurchaseButton = view.FindViewById<Button> (Resource.Id.purchaseButton);
				holder.AuctionTime = view.FindViewById<TextView> (Resource.Id.auctionTime);
				holder.CommentNum = view.FindViewById<TextView>(Resource.Id.numberOfComment);
				holder.viewlikeandcomment = view.FindViewById<View>(Resource.Id.view_like_and_commant);
				holder.CommentButton = view.FindViewById<LinearLayout>(Resource.Id.comment);
				holder.LikeButton = view.FindViewById<LinearLayout>(Resource.Id.like);
				holder.ShareButton = view.FindViewById<LinearLayout>(Resource.Id.repost);

				holder.Content = view.FindViewById<TextView>(Resource.Id.story_content);
				// The inner story panel. Its Tag carries the position for the open-detail handler,
				// and GetView restyles its margins and background per story type.
				holder.inner = view.FindViewById<LinearLayout>(Resource.Id.outerStoryInner);

				// Single photo frame used only by marketplace listings in dataBindingforProviding.
				holder.ProvideMultiphoto0101 = view.FindViewById<LinearLayout>(Resource.Id.provideMultiPhoto0101);
				holder.ProvidePhoto0101 = view.FindViewById<ImageView>(Resource.Id.provideMultiPhoto010101);

				// The photo grids follow a naming pattern: MultiphotoNNMM is arrangement MM for NN
				// photos, and PhotoNNMMKK is slot KK inside it. dataBinding shows exactly one
				// arrangement by attachment count and shape.
				holder.Multiphoto0101 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0101);
				holder.Photo010101 = view.FindViewById<ImageView>(Resource.Id.multiPhoto010101);

				holder.Multiphoto0201 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0201);
				holder.Photo020101 = view.FindViewById<ImageView> (Resource.Id.multiPhoto020101);
				holder.Photo020102 = view.FindViewById<ImageView> (Resource.Id.multiPhoto020102);

				holder.Multiphoto0202 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0202);
				holder.Photo020201 = view.FindViewById<ImageView> (Resource.Id.multiPhoto020201);
				holder.Photo020202 = view.FindViewById<ImageView> (Resource.Id.multiPhoto020202);

				holder.Multiphoto0203 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0203);
				holder.Photo020301 = view.FindViewById<ImageView> (Resource.Id.multiPhoto020301);
				holder.Photo020302 = view.FindViewById<ImageView> (Resource.Id.multiPhoto020302);

				holder.Multiphoto0301 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0301);
				holder.Photo030101 = view.FindViewById<ImageView> (Resource.Id.multiPhoto030101);
				holder.Photo030102 = view.FindViewById<ImageView> (Resource.Id.multiPhoto030102);
				holder.Photo030103 = view.FindViewById<ImageView> (Resource.Id.multiPhoto030103);

				holder.Multiphoto0302 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0302);
				holder.Photo030201 = view.FindViewById<ImageView> (Resource.Id.multiPhoto030201);
				holder.Photo030202 = view.FindViewById<ImageView> (Resource.Id.multiPhoto030202);
				holder.Photo030203 = view.FindViewById<ImageView> (Resource.Id.multiPhoto030203);

				holder.Multiphoto0303 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0303);
				holder.Photo030301 = view.FindViewById<ImageView> (Resource.Id.multiPhoto030301);
				holder.Photo030302 = view.FindViewById<ImageView> (Resource.Id.multiPhoto030302);
				holder.Photo030303 = view.FindViewById<ImageView> (Resource.Id.multiPhoto030303);

				holder.Multiphoto0401 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0401);
				holder.Photo040101 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040101);
				holder.Photo040102 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040102);
				holder.Photo040103 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040103);
				holder.Photo040104 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040104);

				holder.Multiphoto0402 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0402);
				holder.Photo040201 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040201);
				holder.Photo040202 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040202);
				holder.Photo040203 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040203);
				holder.Photo040204 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040204);

				holder.Multiphoto0403 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0403);
				holder.Photo040301 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040301);
				holder.Photo040302 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040302);
				holder.Photo040303 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040303);
				holder.Photo040304 = view.FindViewById<ImageView> (Resource.Id.multiPhoto040304);

				holder.Multiphoto0501 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0501);
				holder.Photo050101 = view.FindViewById<ImageView> (Resource.Id.multiPhoto050101);
				holder.Photo050102 = view.FindViewById<ImageView> (Resource.Id.multiPhoto050102);
				holder.Photo050103 = view.FindViewById<ImageView> (Resource.Id.multiPhoto050103);
				holder.Photo050104 = view.FindViewById<ImageView> (Resource.Id.multiPhoto050104);
				holder.Photo050105 = view.FindViewById<ImageView> (Resource.Id.multiPhoto050105);

				holder.Multiphoto0502 = view.FindViewById<LinearLayout>(Resource.Id.multiPhoto0502);
				holder.Photo050201 = view.FindViewById<ImageView> (Resource.Id.multiPhoto050201);
				holder.Photo050202 = view.FindViewById<ImageView> (Resource.Id.multiPhoto050202);
				holder.Photo050203 = view.FindViewById<ImageView> (Resource.Id.multiPhoto050203);
				holder.Photo050204 = view.FindViewById<ImageView> (Resource.Id.multiPhoto050204);
				holder.Photo050205 = view.FindViewById<ImageView> (Resource.Id.multiPhoto050205);

				// Frame whose background dataBinding switches depending on whether the story has
				// similar stories.
				holder.buttonArea = view.FindViewById<LinearLayout>(Resource.Id.outterEventstatus);
				holder.similiarStories = view.FindViewById<TextView>(Resource.Id.outter_commentNum);

				// Toggles the like state. It calls the unlike URL when already liked and the like
				// URL otherwise, and only after the call returns does it change NumOfLike and
				// liked and redraw. For example, NumOfLike 3 and not liked calls likeURL and ends
				// at 4 and liked. Any exception, including one from a null VisitorStatus, is
				// written to the console and leaves the story unchanged.
				holder.LikeButton.Click += async delegate(object sender, EventArgs e) {
					var button = sender as LinearLayout;
					var pos =(int)button.Tag;
					var sl = new StoryLiker();
					try{
						if(stories[pos].VisitorStatus.liked){
							await sl.LikeAStory(stories[pos].VisitorStatus.unlikeURL,MainActivity.authentication);
							stories[pos].NumOfLike = stories[pos].NumOfLike-1;
							stories[pos].VisitorStatus.liked = false;
							// Rebinding redraws the count text and the pressed or unpressed like
							// icon from the updated story.
							NotifyDataSetChanged();
						}else{
							await sl.LikeAStory(stories[pos].VisitorStatus.likeURL,MainActivity.authentication);
							stories[pos].NumOfLike= stories[pos].NumOfLike+1;
							stories[pos].VisitorStatus.liked = true;
							NotifyDataSetChanged();
						}
					}catch(Exception ex){
						Console.WriteLine (ex.Message);
					}
				};


				// Opens the outer user's profile in a web view. It asks UserInfoGetter for that
				// one user number and appends the returned userID to the profile base address.
				holder.FirstUserImage.imageButton.Click += async delegate (object sender, EventArgs e){
					var imgButton = sender as RelativeLayout;
					// This keyed tag is written by GetView only for stories whose OutterUserNumber
					// is not -1.
					int userNum = (int)imgButton.GetTag(Resource.Id.storyUserNumberTag);

					// A "ProfileBaseURL" stored in default shared preferences overrides the
					// built-in base address.
					var storyUserURL = PreferenceManager.GetDefaultSharedPreferences(context).GetString("ProfileBaseURL", PROFILEBASE_URL);
					var userNumberList = new List<string> ();
					userNumberList.Add (userNum.ToString ());
					// The result's users collection is indexed by the same number that was
					// requested.
					var userInfoResult = await new UserInfoGetter ().GetUserInfo (userNumberList, MainActivity.authentication);
					// With no users returned, the tap does nothing and no activity starts.
					if(userInfoResult.users == null) {
						return;
					}
					var userID = userInfoResult.users [userNum].userID;
					var userProfileURL = storyUserURL + userID;

					// NewTask together with ClearTask starts the web view in a task cleared of its
					// existing activities.
					context.StartActivity (new Intent(this.context, typeof(MobileProfileWebViewActivity)).PutExtra("URL",userProfileURL).AddFlags(ActivityFlags.NewTask|ActivityFlags.ClearTask));
				};

				// Same profile lookup as the outer avatar handler, but the user number comes from
				// the plain Tag that GetView sets on OutterName.
				holder.OutterName.Click += async delegate (object sender, EventArgs e) {
					var Name = sender as TextView;
					int userNum = (int)Name.Tag;
					var storyUserURL = PreferenceManager.GetDefaultSharedPreferences(context).GetString("ProfileBaseURL", PROFILEBASE_URL);
					var userNumberList = new List<string> ();
					userNumberList.Add (userNum.ToString ());
					var userInfoResult = await new UserInfoGetter ().GetUserInfo (userNumberList, MainActivity.authentication);
					if(userInfoResult.users == null) {
						return;
					}
					var userID = userInfoResult.users [userNum].userID;
					var userProfileURL = storyUserURL + userID;
					context.StartActivity (new Intent(this.context, typeof(MobileProfileWebViewActivity)).PutExtra("URL",userProfileURL).AddFlags(ActivityFlags.NewTask|ActivityFlags.ClearTask));

				};

				// Opens whatever the story's body holds. For regular story types with no video it
				// uses attachments: more than one goes to StoryDetailActivity, exactly one goes to
				// ZoomInActivity, and none or a null array does nothing. A video address is opened
				// with ACTION_VIEW instead. Marketplace types go separately to
				// MarketplaceItemActivity.
				holder.inner.Click += delegate(object sender, EventArgs e) {
					var inner = sender as LinearLayout;
					var pos = (int)inner.Tag;
					var selectedStory = stories[pos];
					if(Enum.IsDefined(typeof(OneLayerStory),selectedStory.storyType)||Enum.IsDefined(typeof(TwoLayerStory),selectedStory.storyType)){
						if(string.IsNullOrEmpty(selectedStory.videoAddress)){
							if(selectedStory.attachments!=null){
								if(selectedStory.attachments.Length>1){
									// The story is handed to the detail screen through this static
									// field, not through intent extras.
									TrustFlowUserInfoDownloader.CurrentStory = selectedStory;
									Intent intent = new Intent(this.context,typeof(StoryDetailActivity));
									context.StartActivity(intent);
								}else if(selectedStory.attachments.Length==1){
									Intent intent2 = new Intent(this.context,typeof(ZoomInActivity));
									// Packs the thumbnail address, width and height into one
									// '&'-joined string. For example, address u with 640 by 480
									// gives "u&640&480", sent as a one-element string array.
									string[] urls = { selectedStory.attachments[0].thumbnailURL+"&"+selectedStory.attachments[0].thumbnailWidth+"&"+selectedStory.attachments[0].thumbnailHeight};
									intent2.PutExtra("URL",urls);
									context.StartActivity(intent2);
								}
							}
						}else{
							context.StartActivity(new Intent(Intent.ActionView,Android.Net.Uri.Parse(selectedStory.videoAddress)));
						}
					}
					if(Enum.IsDefined(typeof(OneLayerProvide),selectedStory.storyType)||Enum.IsDefined(typeof(TwoLayerProvide),selectedStory.storyType)){
						Intent intent = new Intent(context, typeof(MarketplaceItemActivity));
						intent.PutExtra("EncodedListingID", selectedStory.provideStoryResult.EncodedListingID);
						intent.PutExtra("fbreferrer", selectedStory.provideStoryResult.fbreferrer);
						context.StartActivity(intent);
					}
				};



				// Opens the author's profile; the lookup and navigation are done by
				// TrustFlowUtility.RedirectToUserProfilePage using the user number from the keyed
				// tag.
				holder.UserImage.imageButton.Click += async delegate (object sender, EventArgs e){
					var imgButton = sender as RelativeLayout;
					int userNum = (int)imgButton.GetTag(Resource.Id.storyUserNumberTag);
					await TrustFlowUtility.RedirectToUserProfilePage(context, userNum);
				};

				holder.Name.Click += async delegate (object sender, EventArgs e) {
					var imgButton = sender as TextView;
					int userNum = (int)imgButton.Tag;
					await TrustFlowUtility.RedirectToUserProfilePage(context, userNum);

				};

				// Bids on or buys the listing at the tagged position. Auctions first check the
				// daily bid limit, then bid NextBid; other listings are bought at ProductPrice.
				// The dialog is dismissed before each result handler runs.
				holder.PurchaseButton.Click += async delegate(object sender, EventArgs e) {
					var PCButton = sender as Button;
					int pos = (int)PCButton.Tag;
					var stroy = stories[pos];
					var result = stroy.provideStoryResult;
					var progress = Utilities.BuildProgressDialog(context,Application.Context.Resources.GetString(Resource.String.UI_Waiting));
					if (result.isAuction){
						var limitResult = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Bid);
						// Only a successful limit query that reports the limit reached stops the
						// bid; a failed query falls through to bidding.
						if(limitResult.Success && limitResult.ActionReachLimit) {
							progress.Dismiss();
							TrustFlowUtility.RedirectToDailyLimitActivity(context, limitResult, 3);
							return;
						}
						var bidding = await WebDataRequest.BidItem(result.EncodedListingID, result.NextBid.ToString(),result.auctionID, result.fbreferrer);
						progress.Dismiss();
						TrustFlowUtility.HandleBidActionResult(bidding, context, PCButton, result, false);
					}else{
						var buying = await WebDataRequest.PurchaseItem(result.EncodedListingID,result.ProductPrice, result.ListingVersionID, result.fbreferrer);
						progress.Dismiss();
						TrustFlowUtility.HandlePurchaseActionResult(buying, context, false);
					}
				};

				// Opens CommentActivity for the story. Counts and the canComment flag travel as
				// strings, and CommentObject is always "1" here.
				holder.CommentButton.Click +=delegate (object sender, EventArgs e) {
					Intent intent = new Intent(this.context, typeof(CommentActivity));
					var comment = sender as LinearLayout;
					var pos =(int)comment.Tag;
					var selectedStory = stories[pos];
					intent.PutExtra("CommentURL",selectedStory.VisitorStatus.commentURL);
					intent.PutExtra("CommentListURL",selectedStory.commentListURL);
					intent.PutExtra ("CanComment", selectedStory.VisitorStatus.canComment.ToString());
					intent.PutExtra("LikeListURL",selectedStory.likeListURL);
					intent.PutExtra("NumOfLike",selectedStory.NumOfLike.ToString());
					intent.PutExtra("NumOfComment",selectedStory.NumOfComment.ToString());
					intent.PutExtra("CommentObject","1");
					context.StartActivity(intent);
				};


				// Tapping the comment count opens the same screen with the same extras as the
				// comment button.
				holder.CommentNum.Click += delegate (object sender, EventArgs e) {
					Intent intent = new Intent(this.context, typeof(CommentActivity));
					var comment = sender as TextView;
					var pos =(int)comment.Tag;
					var selectedStory = stories[pos];
					intent.PutExtra("CommentURL",selectedStory.VisitorStatus.commentURL);
					intent.PutExtra("CommentListURL",selectedStory.commentListURL);
					intent.PutExtra ("CanComment", selectedStory.VisitorStatus.canComment.ToString());
					intent.PutExtra("LikeListURL",selectedStory.likeListURL);
					intent.PutExtra("NumOfLike",selectedStory.NumOfLike.ToString());
					intent.PutExtra("NumOfComment",selectedStory.NumOfComment.ToString());
					intent.PutExtra("CommentObject","1");
					context.StartActivity(intent);
				};

				// Opens the list of likers only when the story has at least one like; with zero
				// likes the tap does nothing.
				holder.LikeNum.Click += delegate (object sender, EventArgs e) {
					Intent intent = new Intent(this.context, typeof(LikeListActivity));
					var likeNum = sender as TextView;
					int pos = (int)likeNum.Tag;
					var selectedStory = stories[pos];
					if (selectedStory.NumOfLike > 0) {
						TrustFlowUserInfoDownloader.CurrentStory = selectedStory;
						intent.PutExtra("Object", "1");
						intent.PutExtra("LikeListURL", selectedStory.likeListURL);
						context.StartActivity(intent);
					}
				};

				// Opens RepostActivity with a preview. Regular stories send the first attachment's
				// thumbnail, or the author's image with isProfilePhoto true and the user number
				// when there are no attachments. Marketplace stories send the first listing photo,
				// product name, description and author. repostURL is added in both cases.
				holder.ShareButton.Click += delegate(object sender, EventArgs e) {
					var repost = sender as LinearLayout;
					var pos =(int)repost.Tag;
					var selectedStory = stories[pos];
					Intent intent = new Intent(this.context,typeof(RepostActivity));
					if(Enum.IsDefined(typeof(TwoLayerStory),selectedStory.storyType)||Enum.IsDefined(typeof(OneLayerStory),selectedStory.storyType)){
						intent.PutExtra("StoryCategory",context.Resources.GetString(Resource.String.UI_SHARED_A_NEW_VIDEO));
						intent.PutExtra("StoryUserName",selectedStory.UserName);
						intent.PutExtra("StoryPostText",selectedStory.PostText);
						if (selectedStory.attachments == null || selectedStory.attachments.Length==0) {
							intent.PutExtra("StoryImage",selectedStory.UserImage);
							intent.PutExtra("isProfilePhoto",true);
							intent.PutExtra("StoryUserNumber",selectedStory.UserNumber);
						}else{
							intent.PutExtra("StoryImage",selectedStory.attachments[0].thumbnailURL);
							intent.PutExtra("isProfilePhoto",false);
						}
					}else{
						intent.PutExtra("isProfilePhoto",false);
						// Relies on the listing having at least one photo, as
						// dataBindingforProviding also does.
						intent.PutExtra ("StoryImage", selectedStory.provideStoryResult.photos[0].ImageUrl);
						intent.PutExtra ("StoryCategory", selectedStory.provideStoryResult.ProductName);
						intent.PutExtra ("StoryPostText", selectedStory.provideStoryResult.ListingDescription);
						intent.PutExtra ("StoryUserName", selectedStory.provideStoryResult.AuthorName);
					}
					intent.PutExtra("RepostURL",selectedStory.VisitorStatus.repostURL);
					context.StartActivity(intent);
				};

				// Storing the holder on the row lets later reuse skip all the lookups and handler
				// wiring above.
				view.Tag = holder; //use tag to hold view info
			} else { // have re-use view, load our holder
				holder = (StoryViewHolder)view.Tag;
			}

			// A fresh params object each call, so a recycled row moved away from index 0 gets its
			// top margin reset to 0.
			LinearLayout.LayoutParams p = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
			if (position == 0) {
				// Converts 10dp to pixels with rounding. At density 2.0 this gives 10 × 2 + 0.5 =
				// 20.5, truncated to 20 px; at 1.5 it gives 15.5, truncated to 15 px.
				p.TopMargin = (int)(context.Resources.DisplayMetrics.Density * 10.0f + 0.5f);
				holder.storyBorder.LayoutParameters = p;
			} else {
				p.TopMargin = 0;
				holder.storyBorder.LayoutParameters = p;
			}

			// -1 marks a story with no outer user; in that case the outer avatar and name tags are
			// left as they are.
			if (story.OutterUserNumber != -1) {
				holder.FirstUserImage.imageButton.SetTag(Resource.Id.storyUserNumberTag, story.OutterUserNumber);
				holder.OutterName.Tag = story.OutterUserNumber;
			}
			// These tags must be rewritten on every bind because the handlers attached above read
			// them at click time to find the current story or user.
			holder.UserImage.imageButton.SetTag(Resource.Id.storyUserNumberTag, story.UserNumber);
			holder.Name.Tag = story.UserNumber;
			holder.ShareButton.Tag = position;
			holder.CommentButton.Tag = position;
			holder.LikeButton.Tag = position;
			holder.CommentNum.Tag = position;
			holder.LikeNum.Tag = position;
			holder.inner.Tag = position;
			holder.PurchaseButton.Tag = position;
			holder.similiarStories.Tag = position;

			// Marketplace types show provideStoryLayout and regular types show storyLayout. Within
			// each, the two-layer variant shows the outer area and insets the inner panel with a
			// grey outlined frame, while the one-layer variant hides the outer area and uses a
			// flat white inner panel.
			if(Enum.IsDefined(typeof(OneLayerProvide),story.storyType)||Enum.IsDefined(typeof(TwoLayerProvide),story.storyType)){
				view.FindViewById<RelativeLayout> (Resource.Id.storyLayout).Visibility = ViewStates.Gone;
				view.FindViewById<RelativeLayout> (Resource.Id.provideStoryLayout).Visibility = ViewStates.Visible;
				if(!Enum.IsDefined(typeof(TwoLayerProvide),story.storyType)){
					view.FindViewById<RelativeLayout> (Resource.Id.outterStoryArea).Visibility = ViewStates.Gone;
					LinearLayout.LayoutParams inner = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
					inner.SetMargins (0, 0, 0, 0);
					holder.inner.LayoutParameters = inner;
					holder.inner.SetBackgroundColor (context.Resources.GetColor (Resource.Color.white));
				}else {
					view.FindViewById<RelativeLayout> (Resource.Id.outterStoryArea).Visibility = ViewStates.Visible;
					LinearLayout.LayoutParams inner = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
					// Margins are raw pixels (25 left and right, 20 top and bottom), not dp, so
					// they look smaller on denser screens.
					inner.SetMargins (25, 20, 25, 20);
					holder.inner.SetBackgroundColor (context.Resources.GetColor (Resource.Color.EventStatusBackgroundImage));
					holder.inner.LayoutParameters = inner;
					// A stroke-style ShapeDrawable paints only a 5 px light grey outline. Setting
					// it as the background replaces the colour set just before.
					var shapeDrawable = new  ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
					Paint paint = shapeDrawable.Paint;  
					paint.Color = context.Resources.GetColor (Resource.Color.light_grey);  
					paint.SetStyle(Paint.Style.Stroke);  
					paint.StrokeWidth = 5;
					holder.inner.SetBackgroundDrawable(shapeDrawable);
				}
				dataBindingforProviding (holder, story);
			}else{
				view.FindViewById<RelativeLayout>(Resource.Id.storyLayout).Visibility = ViewStates.Visible;
				view.FindViewById<RelativeLayout> (Resource.Id.provideStoryLayout).Visibility = ViewStates.Gone;
				if(!Enum.IsDefined(typeof(TwoLayerStory),story.storyType)){
					view.FindViewById<RelativeLayout> (Resource.Id.outterStoryArea).Visibility = ViewStates.Gone;
					LinearLayout.LayoutParams inner = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
					inner.SetMargins (0, 0, 0, 0);
					holder.inner.LayoutParameters = inner;
					holder.inner.SetBackgroundColor (context.Resources.GetColor (Resource.Color.white));
				}else {
					view.FindViewById<RelativeLayout> (Resource.Id.outterStoryArea).Visibility = ViewStates.Visible;
					LinearLayout.LayoutParams inner = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.WrapContent);
					inner.SetMargins (25, 20, 25, 20);
					holder.inner.LayoutParameters = inner;
					holder.inner.SetBackgroundColor (context.Resources.GetColor (Resource.Color.EventStatusBackgroundImage));
					var shapeDrawable = new  ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
					Paint paint = shapeDrawable.Paint;  
					paint.Color = context.Resources.GetColor (Resource.Color.light_grey);  
					paint.SetStyle(Paint.Style.Stroke);  
					paint.StrokeWidth = 5;
					holder.inner.SetBackgroundDrawable(shapeDrawable);
				}
				dataBinding (holder, story);
			}
			return view;
		}



		/// <summary>
		/// Fills a regular story row: similar-story count, user names, the avatars' trust
		/// indicators, post texts, relative times, the photo grid, and the like, comment and share
		/// controls. Every optional view is set either visible or hidden so nothing from a
		/// previously bound story stays on a reused row.
		/// </summary>
		public void dataBinding(StoryViewHolder holder,Story story){
			if ((story.similarStories != null) && (story.similarStories.Count != 0)) {
				holder.similiarStories.Visibility = ViewStates.Visible;
				// For example, 3 similar stories give "3 " followed by the localized
				// similarstories text.
				holder.similiarStories.Text = story.similarStories.Count+" "+context.GetString(Resource.String.similarstories);
				holder.buttonArea.SetBackgroundResource (Resource.Drawable.button_similar_story_frame);
			} else {
				holder.similiarStories.Visibility = ViewStates.Gone;
				holder.buttonArea.SetBackgroundResource (Resource.Drawable.button_story_frame);
			}
			if (!string.IsNullOrEmpty (story.OutterUserName)) {
				holder.OutterName.Visibility = ViewStates.Visible;
				if (story.OutterActionText != null) {
					// Only the first action text is used, appended after the bold name. Because it
					// goes through Html.FromHtml, any markup in names or action text is rendered
					// as HTML.
					holder.OutterName.TextFormatted = Html.FromHtml ("<b>" + story.OutterUserName + "</b>" + story.OutterActionText [0]);
				} else {
					holder.OutterName.TextFormatted = Html.FromHtml ("<b>" + story.OutterUserName + "</b>");
				}
			} else {
				holder.OutterName.Visibility = ViewStates.Gone;
			}
			if (story.ActionText != null) {
				holder.Name.TextFormatted = Html.FromHtml ("<b>" + story.UserName + "</b>" + story.ActionText[0]);
			} else {
				holder.Name.TextFormatted = Html.FromHtml ("<b>" + story.UserName + "</b>");

			}
			// The outer user's indicators appear only for two-layer stories that carry outer user
			// information. A zero percentage makes its indicator Invisible, which keeps its space,
			// while missing information makes all four Gone, which collapses them.
			if (Enum.IsDefined (typeof(TwoLayerStory), story.storyType) && story.OutterUserInformation != null) {
				holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Visible;
				holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
				holder.FirstUserImage.imgUserProfile.Visibility = ViewStates.Visible;
				holder.FirstUserImage.imgPowerUserLevel.Visibility = ViewStates.Visible;

				if (story.OutterUserInformation.TrustLoopPercentage != 0) {
					holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Visible;
					holder.FirstUserImage.ringProgressView.SetPercent ((float)story.OutterUserInformation.TrustLoopPercentage);
				} else {
					holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Invisible;
				}
				if (story.OutterUserInformation.TrustBarPercentage != 0) {
					holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
					holder.FirstUserImage.trustBuiltProgressBar.SetProgress ((float)story.OutterUserInformation.TrustBarPercentage);
				} else {
					holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
				}
				TrustFlowUserImageUtility.SetUserImage (holder.FirstUserImage.imgUserProfile, story.OutterUserInformation.profilePhotos[50], story.OutterUserInformation.gender);
				TrustFlowUserImageUtility.SetPowerLevel (holder.FirstUserImage.imgPowerUserLevel, story.OutterUserInformation.powerLevel);
			} else {
				holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Gone;
				holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Gone;
				holder.FirstUserImage.imgUserProfile.Visibility = ViewStates.Gone;
				holder.FirstUserImage.imgPowerUserLevel.Visibility = ViewStates.Gone;
			}

			// Same rule for the author: a zero percentage hides one indicator but keeps its space,
			// and no UserInformation collapses all of them.
			if (story.UserInformation != null) {
				if (story.UserInformation.TrustLoopPercentage != 0) {
					holder.UserImage.ringProgressView.Visibility = ViewStates.Visible;
					holder.UserImage.ringProgressView.SetPercent ((float)story.UserInformation.TrustLoopPercentage);
				} else {
					holder.UserImage.ringProgressView.Visibility = ViewStates.Invisible;
				}
				if (story.UserInformation.TrustBarPercentage != 0) {
					holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
					holder.UserImage.trustBuiltProgressBar.SetProgress ((float)story.UserInformation.TrustBarPercentage);
				} else {
					holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
				}
				TrustFlowUserImageUtility.SetUserImage (holder.UserImage.imgUserProfile, story.UserInformation.profilePhotos[50], story.UserInformation.gender);
				TrustFlowUserImageUtility.SetPowerLevel (holder.UserImage.imgPowerUserLevel, story.UserInformation.powerLevel);
			} else {
				holder.UserImage.ringProgressView.Visibility = ViewStates.Gone;
				holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Gone;
				holder.UserImage.imgUserProfile.Visibility = ViewStates.Gone;
				holder.UserImage.imgPowerUserLevel.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrEmpty(story.OutterPostText)) {
				holder.OutterPostText.Visibility = ViewStates.Visible;
				holder.OutterPostText.Text=story.OutterPostText;
			} else {
				holder.OutterPostText.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrEmpty (story.PostText)) {
				holder.StatusPost.Visibility = ViewStates.Visible;
				holder.StatusPost.Text = story.PostText;
			} else {
				holder.StatusPost.Visibility = ViewStates.Gone;
			}

			// A default DateTime, meaning no outer post time, skips formatting, so the outer time
			// text is not rewritten for such stories.
			DateTime theResetTime = new DateTime ();
			if(!theResetTime.Equals(story.OutterPostTime)){
				// The age is only right if OutterPostTime is in UTC. A future time gives a
				// negative span and lands in the first bucket.
				var ts = DateTime.UtcNow-story.OutterPostTime;
				if(ts.TotalMinutes<1){
					holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.OneMinuteagao);
				}else if(ts.TotalMinutes>=1&&ts.TotalHours< 1){
					if(ts.TotalMinutes<2){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.oneminuteago);
					}else{
						holder.OutterPostTime.Text = ((int)ts.TotalMinutes).ToString()+" "+context.Resources.GetString(Resource.String.minutesago);
					}
				}else if(ts.TotalHours>=1&&ts.TotalHours< 24){
					if(ts.TotalHours<2){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.onehourago);
					}else{
						holder.OutterPostTime.Text = ((int)ts.TotalHours).ToString()+" "+context.Resources.GetString(Resource.String.hoursago);
					}
				}else if(ts.TotalDays>= 1&&ts.TotalDays<7){
					if(ts.TotalDays<2){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.onedayago);
					}else{
						holder.OutterPostTime.Text = ((int)ts.TotalDays).ToString()+" "+context.Resources.GetString(Resource.String.daysago);
					}
				}else if(ts.TotalDays>= 7&&ts.TotalDays<30){
					if(ts.TotalDays<14){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.oneweekago);
					}else{
						// The cast binds before the division, so whole days are divided as
						// integers. For example, 20.8 days becomes 20, then 20 / 7 = 2 weeks.
						holder.OutterPostTime.Text = ((int)ts.TotalDays/7).ToString()+" "+context.Resources.GetString(Resource.String.weeksago);
					}
				}else if(ts.TotalDays>= 30&&ts.TotalDays<365){
					if(ts.TotalDays<60){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.onemonthago);
					}else{
						// For example, 100 days / 30 gives 3 months, and 800 days / 365 gives 2
						// years below.
						holder.OutterPostTime.Text = ((int)ts.TotalDays/30).ToString()+" "+context.Resources.GetString(Resource.String.monthsago);
					}
				}else if(ts.TotalDays>=365){
					if(ts.TotalDays<730){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.oneyearago);
					}else{
						holder.OutterPostTime.Text = ((int)ts.TotalDays/365).ToString()+" "+context.Resources.GetString(Resource.String.yearsago);
					}
				}
			}

			// The author's post time is always formatted, using the same buckets as the outer time
			// above.
			var t = DateTime.UtcNow-story.PostTime;
			if(t.TotalMinutes<1){
				holder.PostTime.Text = context.Resources.GetString(Resource.String.OneMinuteagao);
			}else if(t.TotalMinutes>=1&&t.TotalHours< 1){
				if(t.TotalMinutes<2){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.oneminuteago);
				}else{
					holder.PostTime.Text = ((int)t.TotalMinutes).ToString()+" "+context.Resources.GetString(Resource.String.minutesago);
				}
			}else if(t.TotalHours>=1&&t.TotalHours< 24){
				if(t.TotalHours<2){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.onehourago);
				}else{
					holder.PostTime.Text = ((int)t.TotalHours).ToString()+" "+context.Resources.GetString(Resource.String.hoursago);
				}
			}else if(t.TotalDays>= 1&&t.TotalDays<7){
				if(t.TotalDays<2){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.onedayago);
				}else{
					holder.PostTime.Text = ((int)t.TotalDays).ToString()+" "+context.Resources.GetString(Resource.String.daysago);
				}
			}else if(t.TotalDays>= 7&&t.TotalDays<30){
				if(t.TotalDays<14){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.oneweekago);
				}else{
					holder.PostTime.Text = ((int)t.TotalDays/7).ToString()+" "+context.Resources.GetString(Resource.String.weeksago);
				}
			}else if(t.TotalDays>= 30&&t.TotalDays<365){
				if(t.TotalDays<60){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.onemonthago);
				}else{
					holder.PostTime.Text = ((int)t.TotalDays/30).ToString()+" "+context.Resources.GetString(Resource.String.monthsago);
				}
			}else if(t.TotalDays>=365){
				if(t.TotalDays<730){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.oneyearago);
				}else{
					holder.PostTime.Text = ((int)t.TotalDays/365).ToString()+" "+context.Resources.GetString(Resource.String.yearsago);
				}
			}


			// Every grid is hidden first so a reused row never keeps the arrangement of the story
			// it showed before; at most one is shown below.
			var photoArr = story.attachments;
			holder.Multiphoto0101.Visibility = ViewStates.Gone;
			holder.Multiphoto0201.Visibility = ViewStates.Gone;
			holder.Multiphoto0202.Visibility = ViewStates.Gone;
			holder.Multiphoto0203.Visibility = ViewStates.Gone;
			holder.Multiphoto0301.Visibility = ViewStates.Gone;
			holder.Multiphoto0302.Visibility = ViewStates.Gone;
			holder.Multiphoto0303.Visibility = ViewStates.Gone;
			holder.Multiphoto0401.Visibility = ViewStates.Gone;
			holder.Multiphoto0402.Visibility = ViewStates.Gone;
			holder.Multiphoto0403.Visibility = ViewStates.Gone;
			holder.Multiphoto0501.Visibility = ViewStates.Gone;
			holder.Multiphoto0502.Visibility = ViewStates.Gone;
			if(photoArr != null && photoArr.Length>0){
				if(photoArr.Length == 1){
					// Keeps the thumbnail's aspect ratio across the full list width. For example,
					// a 600 by 400 thumbnail in a 1080 px list gives 400 / 600 × 1080 = 720 px.
					int height = (int)(((float)photoArr[0].thumbnailHeight/(float)photoArr[0].thumbnailWidth)*StoriesSection.Width);
					holder.Multiphoto0101.Visibility = ViewStates.Visible;
					LinearLayout.LayoutParams p = new LinearLayout.LayoutParams (StoriesSection.Width, height);
					p.SetMargins (0, 10, 10, 0);
					holder.Photo010101.LayoutParameters = p;
					TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo010101, photoArr [0].thumbnailURL);
				}else if(photoArr.Length == 2){
					// Both landscape uses 0201 and both portrait uses 0202. Anything else,
					// including mixed or square photos, uses 0203; for example, 800×600 with
					// 600×800 picks 0203.
					if(photoArr [0].thumbnailWidth > photoArr [0].thumbnailHeight && photoArr [1].thumbnailWidth > photoArr [1].thumbnailHeight){
						holder.Multiphoto0201.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo020101, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo020102, photoArr[1].thumbnailURL);
					}else if(photoArr [0].thumbnailWidth < photoArr [0].thumbnailHeight && photoArr [1].thumbnailWidth < photoArr [1].thumbnailHeight){
						holder.Multiphoto0202.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo020201, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo020202, photoArr[1].thumbnailURL);
					}else {
						holder.Multiphoto0203.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo020301, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo020302, photoArr[1].thumbnailURL);
					}
				}else if(photoArr.Length == 3){
					// Only the first photo's width-to-height ratio decides. Between 0.66 and 1.5
					// counts as roughly square (0301); otherwise wider photos use 0302 and taller
					// ones 0303. For example, 1000×800 (1.25) picks 0301, 1600×900 (1.78) picks
					// 0302, and 600×1000 (0.6) picks 0303.
					if(((float)photoArr[0].thumbnailWidth/(float)photoArr[0].thumbnailHeight)<1.5 && ((float)photoArr[0].thumbnailWidth/(float)photoArr[0].thumbnailHeight)>0.66){
						holder.Multiphoto0301.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo030101, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo030102, photoArr[1].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo030103, photoArr[2].thumbnailURL);
					}else if(photoArr[0].thumbnailWidth>photoArr[0].thumbnailHeight){
						holder.Multiphoto0302.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo030201, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo030202, photoArr[1].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo030203, photoArr[2].thumbnailURL);
					}else if(photoArr[0].thumbnailWidth<photoArr[0].thumbnailHeight){
						holder.Multiphoto0303.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo030301, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo030302, photoArr[1].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo030303, photoArr[2].thumbnailURL);
					}
				}else if(photoArr.Length == 4){
					// Four photos use the same first-photo ratio rule as three, choosing between
					// 0401, 0402 and 0403.
					if(((float)photoArr[0].thumbnailWidth/(float)photoArr[0].thumbnailHeight)<1.5 && ((float)photoArr[0].thumbnailWidth/(float)photoArr[0].thumbnailHeight)>0.66){
						holder.Multiphoto0401.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040101, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040102, photoArr[1].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040103, photoArr[2].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040104, photoArr[3].thumbnailURL);
					}else if(photoArr[0].thumbnailWidth>photoArr[0].thumbnailHeight){
						holder.Multiphoto0402.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040201, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040202, photoArr[1].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040203, photoArr[2].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040204, photoArr[3].thumbnailURL);
					}else if(photoArr[0].thumbnailWidth<photoArr[0].thumbnailHeight){
						holder.Multiphoto0403.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040301, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040302, photoArr[1].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040303, photoArr[2].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo040304, photoArr[3].thumbnailURL);
					}
				}else if(photoArr.Length > 4){
					int pp = 0;
					// Counts the wide photos, those with a ratio above 1.5. Three or more wide
					// photos pick 0501 and fewer pick 0502; for example, ratios 2.0, 1.8, 1.6, 1.0
					// and 0.7 give a count of 3 and pick 0501.
					for(int ii= 0;ii<5;ii++){
						if(((float)photoArr[ii].thumbnailWidth/(float)photoArr[ii].thumbnailHeight)>1.5){
							pp++;
						}
					}
					if(pp>2){
						holder.Multiphoto0501.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo050101, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo050102, photoArr[1].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo050103, photoArr[2].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo050104, photoArr[3].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo050105, photoArr[4].thumbnailURL);
					}else{
						holder.Multiphoto0502.Visibility = ViewStates.Visible;
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo050201, photoArr[0].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo050202, photoArr[1].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo050203, photoArr[2].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo050204, photoArr[3].thumbnailURL);
						TrustFlowProfileItemListAdapter.LoadPictureFromUrl (holder.Photo050205, photoArr[4].thumbnailURL);
					}
				}
			}

			// Each permission flag shows or hides its control. A missing VisitorStatus hides the
			// like, comment and share controls entirely.
			if(story.VisitorStatus!=null){
				if(!story.VisitorStatus.canLike){
					holder.LikeButton.Visibility = ViewStates.Gone;
				}else{
					holder.LikeButton.Visibility = ViewStates.Visible;
					// The like button's layout is expected to hold an ImageView at child 0 and a
					// TextView at child 1. The pressed icon with blue text marks a story this
					// visitor already likes.
					if(story.VisitorStatus.liked){
						((ImageView)(holder.LikeButton.GetChildAt (0))).SetImageResource(Resource.Drawable.Facebook_like_action_pressed);
						((TextView)(holder.LikeButton.GetChildAt (1))).SetTextColor (Color.Rgb (59, 89, 152));
					}else{
						((ImageView)(holder.LikeButton.GetChildAt (0))).SetImageResource(Resource.Drawable.Facebook_like_action);
						((TextView)(holder.LikeButton.GetChildAt (1))).SetTextColor (Color.Rgb (129, 132, 139));
					}
				}

				// Without comment permission, the divider, the comment button and the comment
				// count are all hidden.
				if(!story.VisitorStatus.canComment){
					holder.viewlikeandcomment.Visibility = ViewStates.Gone;
					holder.CommentButton.Visibility = ViewStates.Gone;
					holder.CommentNum.Visibility = ViewStates.Gone;
				}else{
					holder.viewlikeandcomment.Visibility = ViewStates.Visible;
					holder.CommentButton.Visibility = ViewStates.Visible;
					holder.CommentNum.Visibility = ViewStates.Visible;
				}

				if(!story.VisitorStatus.canRepost){
					holder.ShareButton.Visibility = ViewStates.Gone;
				}else {
					holder.ShareButton.Visibility = ViewStates.Visible;
				}
			}else{
				holder.LikeButton.Visibility = ViewStates.Gone;
				holder.CommentButton.Visibility = ViewStates.Gone;
				holder.CommentNum.Visibility = ViewStates.Gone;
				holder.ShareButton.Visibility = ViewStates.Gone;
			}

			// Zero or fewer likes hide the count. Exactly one uses the singular string; otherwise
			// the number is followed by the plural string, for example "5 " plus UI_mlike.
			if (story.NumOfLike < 1) {
				holder.LikeNum.Visibility = ViewStates.Gone;
			} else if(story.NumOfLike == 1){
				holder.LikeNum.Visibility = ViewStates.Visible;
				holder.LikeNum.Text = context.GetString (Resource.String.UI_OneLike);
			}else{
				holder.LikeNum.Visibility = ViewStates.Visible;
				holder.LikeNum.Text = story.NumOfLike + " "+context.GetString (Resource.String.UI_mlike);
			}

			// This runs after the permission block, so it has the final say on CommentNum. The
			// count is hidden when there are no comments or when commenting is not allowed or
			// unknown.
			if (story.NumOfComment == 0||story.VisitorStatus==null||!story.VisitorStatus.canComment) {
				holder.CommentNum.Visibility = ViewStates.Gone;
			}else if(story.NumOfComment == 1){
				holder.CommentNum.Visibility = ViewStates.Visible;
				holder.CommentNum.Text = context.GetString(Resource.String.UI_Comment_CommentsNUM);
			}else{
				holder.CommentNum.Visibility = ViewStates.Visible;
				holder.CommentNum.Text = story.NumOfComment+" "+context.GetString(Resource.String.UI_Comments_CommentsNUM);
			}

		}


		/// <summary>
		/// Fills a marketplace listing row. The header, avatar and time logic matches dataBinding,
		/// then it adds the product name and photo, description, shipping details, availability,
		/// price, and the auction countdown or buy label. Unlike dataBinding, a null VisitorStatus
		/// leaves the like, comment and share buttons visible.
		/// </summary>
		public void dataBindingforProviding(StoryViewHolder holder,Story story){
			if ((story.similarStories != null) && (story.similarStories.Count != 0)) {
				holder.similiarStories.Visibility = ViewStates.Visible;
				holder.similiarStories.Text = story.similarStories.Count+" "+context.GetString(Resource.String.similarstories);
				holder.buttonArea.SetBackgroundResource (Resource.Drawable.button_similar_story_frame);
			} else {
				holder.similiarStories.Visibility = ViewStates.Gone;
				holder.buttonArea.SetBackgroundResource (Resource.Drawable.button_story_frame);
			}
			if (!string.IsNullOrEmpty (story.OutterUserName)) {
				holder.OutterName.Visibility = ViewStates.Visible;
				// Reads Length without a null check, so OutterActionText must be non-null whenever
				// OutterUserName is set, and ActionText below must always be non-null.
				if (story.OutterActionText.Length != 0) {
					holder.OutterName.TextFormatted = Html.FromHtml ("<b>" + story.OutterUserName + "</b>" + story.OutterActionText [0]);
				} else {
					holder.OutterName.TextFormatted = Html.FromHtml ("<b>" + story.OutterUserName + "</b>");
				}
			} else {
				holder.OutterName.Visibility = ViewStates.Gone;
			}
			if (story.ActionText.Length != 0) {
				holder.Name.TextFormatted = Html.FromHtml ("<b>" + story.UserName + "</b>" + story.ActionText [0]);
			} else {
				holder.Name.TextFormatted = Html.FromHtml ("<b>" + story.UserName + "</b>");

			}

			if (Enum.IsDefined (typeof(TwoLayerStory), story.storyType) && story.OutterUserInformation != null) {
				holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Visible;
				holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
				holder.FirstUserImage.imgUserProfile.Visibility = ViewStates.Visible;
				holder.FirstUserImage.imgPowerUserLevel.Visibility = ViewStates.Visible;

				if (story.OutterUserInformation.TrustLoopPercentage != 0) {
					holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Visible;
					holder.FirstUserImage.ringProgressView.SetPercent ((float)story.OutterUserInformation.TrustLoopPercentage);
				} else {
					holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Invisible;
				}
				if (story.OutterUserInformation.TrustBarPercentage != 0) {
					holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
					holder.FirstUserImage.trustBuiltProgressBar.SetProgress ((float)story.OutterUserInformation.TrustBarPercentage);
				} else {
					holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
				}
				TrustFlowUserImageUtility.SetUserImage (holder.FirstUserImage.imgUserProfile, story.OutterUserInformation.profilePhotos[50], story.OutterUserInformation.gender);
				TrustFlowUserImageUtility.SetPowerLevel (holder.FirstUserImage.imgPowerUserLevel, story.OutterUserInformation.powerLevel);
			} else {
				holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Gone;
				holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Gone;
				holder.FirstUserImage.imgUserProfile.Visibility = ViewStates.Gone;
				holder.FirstUserImage.imgPowerUserLevel.Visibility = ViewStates.Gone;
			}

			if (story.UserInformation != null) {
				if (story.UserInformation.TrustLoopPercentage != 0) {
					holder.UserImage.ringProgressView.Visibility = ViewStates.Visible;
					holder.UserImage.ringProgressView.SetPercent ((float)story.UserInformation.TrustLoopPercentage);
				} else {
					holder.UserImage.ringProgressView.Visibility = ViewStates.Invisible;
				}
				if (story.UserInformation.TrustBarPercentage != 0) {
					holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
					holder.UserImage.trustBuiltProgressBar.SetProgress ((float)story.UserInformation.TrustBarPercentage);
				} else {
					holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
				}
				TrustFlowUserImageUtility.SetUserImage (holder.UserImage.imgUserProfile, story.UserInformation.profilePhotos [50], story.UserInformation.gender);
				TrustFlowUserImageUtility.SetPowerLevel (holder.UserImage.imgPowerUserLevel, story.UserInformation.powerLevel);
			} else {
				holder.UserImage.ringProgressView.Visibility = ViewStates.Gone;
				holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Gone;
				holder.UserImage.imgUserProfile.Visibility = ViewStates.Gone;
				holder.UserImage.imgPowerUserLevel.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrEmpty(story.OutterPostText)) {
				holder.OutterPostText.Visibility = ViewStates.Visible;
				holder.OutterPostText.Text=story.OutterPostText;
			} else {
				holder.OutterPostText.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrEmpty (story.PostText)) {
				holder.StatusPost.Visibility = ViewStates.Visible;
				// videoAddress must be non-null here. When a video is present, the %LINKSTART%,
				// %LINKEND% and %LINEBREAK% markers are removed, so "see %LINKSTART%this%LINKEND%"
				// becomes "see this".
				if(story.videoAddress.Equals("")){
					holder.StatusPost.Text = story.PostText;
				}else{
					holder.StatusPost.Text= System.Text.RegularExpressions.Regex.Replace(story.PostText, @"%(LINKSTART|LINKEND|LINEBREAK)%","");
				}
			} else {
				holder.StatusPost.Visibility = ViewStates.Gone;
			}

			// Same outer and post time buckets as dataBinding, including the skip for a default
			// outer time.
			DateTime theResetTime = new DateTime ();
			if(!theResetTime.Equals(story.OutterPostTime)){
				var ts = DateTime.UtcNow-story.OutterPostTime;
				if(ts.TotalMinutes<1){
					holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.OneMinuteagao);
				}else if(ts.TotalMinutes>=1&&ts.TotalHours< 1){
					if(ts.TotalMinutes<2){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.oneminuteago);
					}else{
						holder.OutterPostTime.Text = ((int)ts.TotalMinutes).ToString()+" "+context.Resources.GetString(Resource.String.minutesago);
					}
				}else if(ts.TotalHours>=1&&ts.TotalHours< 24){
					if(ts.TotalHours<2){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.onehourago);
					}else{
						holder.OutterPostTime.Text = ((int)ts.TotalHours).ToString()+" "+context.Resources.GetString(Resource.String.hoursago);
					}
				}else if(ts.TotalDays>= 1&&ts.TotalDays<7){
					if(ts.TotalDays<2){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.onedayago);
					}else{
						holder.OutterPostTime.Text = ((int)ts.TotalDays).ToString()+" "+context.Resources.GetString(Resource.String.daysago);
					}
				}else if(ts.TotalDays>= 7&&ts.TotalDays<30){
					if(ts.TotalDays<14){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.oneweekago);
					}else{
						holder.OutterPostTime.Text = ((int)ts.TotalDays/7).ToString()+" "+context.Resources.GetString(Resource.String.weeksago);
					}
				}else if(ts.TotalDays>= 30&&ts.TotalDays<365){
					if(ts.TotalDays<60){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.onemonthago);
					}else{
						holder.OutterPostTime.Text = ((int)ts.TotalDays/30).ToString()+" "+context.Resources.GetString(Resource.String.monthsago);
					}
				}else if(ts.TotalDays>=365){
					if(ts.TotalDays<730){
						holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.oneyearago);
					}else{
						holder.OutterPostTime.Text = ((int)ts.TotalDays/365).ToString()+" "+context.Resources.GetString(Resource.String.yearsago);
					}
				}
			}

			var t = DateTime.UtcNow-story.PostTime;
			if(t.TotalMinutes<1){
				holder.PostTime.Text = context.Resources.GetString(Resource.String.OneMinuteagao);
			}else if(t.TotalMinutes>=1&&t.TotalHours< 1){
				if(t.TotalMinutes<2){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.oneminuteago);
				}else{
					holder.PostTime.Text = ((int)t.TotalMinutes).ToString()+" "+context.Resources.GetString(Resource.String.minutesago);
				}
			}else if(t.TotalHours>=1&&t.TotalHours< 24){
				if(t.TotalHours<2){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.onehourago);
				}else{
					holder.PostTime.Text = ((int)t.TotalHours).ToString()+" "+context.Resources.GetString(Resource.String.hoursago);
				}
			}else if(t.TotalDays>= 1&&t.TotalDays<7){
				if(t.TotalDays<2){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.onedayago);
				}else{
					holder.PostTime.Text = ((int)t.TotalDays).ToString()+" "+context.Resources.GetString(Resource.String.daysago);
				}
			}else if(t.TotalDays>= 7&&t.TotalDays<30){
				if(t.TotalDays<14){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.oneweekago);
				}else{
					holder.PostTime.Text = ((int)t.TotalDays/7).ToString()+" "+context.Resources.GetString(Resource.String.weeksago);
				}
			}else if(t.TotalDays>= 30&&t.TotalDays<365){
				if(t.TotalDays<60){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.onemonthago);
				}else{
					holder.PostTime.Text = ((int)t.TotalDays/30).ToString()+" "+context.Resources.GetString(Resource.String.monthsago);
				}
			}else if(t.TotalDays>=365){
				if(t.TotalDays<730){
					holder.PostTime.Text = context.Resources.GetString(Resource.String.oneyearago);
				}else{
					holder.PostTime.Text = ((int)t.TotalDays/365).ToString()+" "+context.Resources.GetString(Resource.String.yearsago);
				}
			}

			// Requires provideStoryResult and at least one photo; the first photo sets the frame
			// height from its own aspect ratio and the list width.
			var result = story.provideStoryResult;
			holder.ProductName.TextFormatted = Html.FromHtml ("<b>" + result.ProductName + "</b>");
			holder.ProvideMultiphoto0101.Visibility = ViewStates.Visible;
			int height3 = (int)(((float)result.photos[0].Height/(float)result.photos[0].Width)*StoriesSection.Width);
			LinearLayout.LayoutParams p1 = new LinearLayout.LayoutParams (StoriesSection.Width, height3);
			p1.SetMargins (0, 10, 10, 0);
			holder.ProvidePhoto0101.LayoutParameters = p1;
			// The Tag remembers the address last requested for this ImageView, so a reused row
			// already showing the same photo skips reloading. Otherwise a placeholder is set
			// before Picasso loads, and a WebException is ignored.
			if(holder.ProvidePhoto0101.Tag==null||!holder.ProvidePhoto0101.Tag.Equals(result.photos[0].ImageUrl)){
				try {
					holder.ProvidePhoto0101.SetImageResource(Resource.Drawable.multiPhoto);
					Picasso.With(context).Load(result.photos[0].ImageUrl).Into(holder.ProvidePhoto0101);
					holder.ProvidePhoto0101.Tag=result.photos[0].ImageUrl;
				}catch(System.Net.WebException){
				}
			}


			// Description and shipping are hidden first and shown only when present; the view-more
			// button stays hidden in this path.
			holder.ProductDescription.Visibility = ViewStates.Gone;
			holder.viewmore.Visibility = ViewStates.Gone;
			if (!string.IsNullOrEmpty(result.ListingDescription)) {
				holder.description = result.ListingDescription;
				holder.ProductDescription.Visibility = ViewStates.Visible;
				holder.ProductDescription.Text = holder.description;
			}
			holder.ShippingDescription.Visibility = ViewStates.Gone;
			if (!string.IsNullOrEmpty(result.ShippingDetails)) {
				holder.ShippingDescription.Text = result.ShippingDetails;
				holder.ShippingDescription.Visibility = ViewStates.Visible;
			}
			// Availability uses whole days. A negative duration shows "0"; under two days the
			// truncated count takes the singular word, so 1.7 shows "1"; otherwise the plural, so
			// 5.2 shows "5".
			if (result.sponsorDuration.TotalDays < 0) {
				holder.SponsorTime.Text =context.Resources.GetString(Resource.String.marketplace_available) + " 0 " + context.Resources.GetString (Resource.String.marketplace_day);
			} else if (result.sponsorDuration.TotalDays < 2) {
				holder.SponsorTime.Text =context.Resources.GetString(Resource.String.marketplace_available) + " " + ((int)result.sponsorDuration.TotalDays).ToString () + " " + context.Resources.GetString (Resource.String.marketplace_day);
			} else {
				holder.SponsorTime.Text = context.Resources.GetString(Resource.String.marketplace_available) + " " + ((int)result.sponsorDuration.TotalDays).ToString () + " " + context.Resources.GetString (Resource.String.marketplace_days);
			}
			if (result.isAuction) {
				// The "n2" format gives two decimals with the current culture's group separators,
				// so 1234.5 shows as 1,234.50 in an English culture.
				holder.ProductPrice.Text = context.GetString (Resource.String.current_bid) + result.ProposedPricePostRebate.ToString ("n2");
				holder.PurchaseButton.SetText (Resource.String.bid_button);
				System.Text.StringBuilder sBuilder = new System.Text.StringBuilder ();
				// At least one day shows truncated days plus the leftover hour component when
				// non-zero, so 1.5 days shows "1 day, 12 hours". Under a day, whole hours are
				// shown if any; otherwise the minute component is shown, with 0 or 1 taking the
				// singular word.
				if (result.AuctionRemaingTime.TotalDays >= 1) {
					sBuilder.Append (((int)result.AuctionRemaingTime.TotalDays).ToString ());
					if (result.AuctionRemaingTime.TotalDays < 2) {
						sBuilder.Append (" " + context.Resources.GetString (Resource.String.marketplace_day));
					} else {
						sBuilder.Append (" " + context.Resources.GetString (Resource.String.marketplace_days));
					}
					if (result.AuctionRemaingTime.Hours > 0) {
						sBuilder.Append (", ").Append (result.AuctionRemaingTime.Hours.ToString ());
						if (result.AuctionRemaingTime.Hours == 1) {
							sBuilder.Append (" " + context.Resources.GetString (Resource.String.marketplace_hour));
						} else {
							sBuilder.Append (" " + context.Resources.GetString (Resource.String.marketplace_hours));
						}
					}
				} else if (result.AuctionRemaingTime.Hours > 0) {
					sBuilder.Append (result.AuctionRemaingTime.Hours.ToString ());
					if (result.AuctionRemaingTime.Hours < 2) {
						sBuilder.Append (" " + context.Resources.GetString (Resource.String.marketplace_hour));
					} else {
						sBuilder.Append (" " + context.Resources.GetString (Resource.String.marketplace_hours));
					}
				} else {
					sBuilder.Append (result.AuctionRemaingTime.Minutes.ToString ());
					if (result.AuctionRemaingTime.Minutes <= 1) {
						sBuilder.Append (" " + context.Resources.GetString (Resource.String.marketplace_minute));
					} else {
						sBuilder.Append (" " + context.Resources.GetString (Resource.String.marketplace_minutes));
					}
				}
				holder.AuctionTime.Text = context.Resources.GetString (Resource.String.marketplace_endsin) + " " + sBuilder.ToString ();
			} else {
				holder.ProductPrice.Text = context.GetString (Resource.String.offered_for) + result.ProposedPricePostRebate.ToString ("n2");
				holder.PurchaseButton.SetText (Resource.String.buy);
			}

			if (story.NumOfLike < 1) {
				holder.LikeNum.Visibility = ViewStates.Gone;
			} else if(story.NumOfLike == 1){
				holder.LikeNum.Visibility = ViewStates.Visible;
				holder.LikeNum.Text = context.GetString (Resource.String.UI_OneLike);
			}else{
				holder.LikeNum.Visibility = ViewStates.Visible;
				holder.LikeNum.Text = story.NumOfLike + " "+context.GetString (Resource.String.UI_mlike);
			}

			// Unlike dataBinding, the comment count here depends only on the number of comments,
			// not on comment permission.
			if (story.NumOfComment == 0) {
				holder.CommentNum.Visibility = ViewStates.Gone;
			} else if (story.NumOfComment == 1) {
				holder.CommentNum.Visibility = ViewStates.Visible;
				holder.CommentNum.Text = context.GetString (Resource.String.UI_Comment_CommentsNUM);
			} else {
				holder.CommentNum.Visibility = ViewStates.Visible;
				holder.CommentNum.Text = story.NumOfComment + " " + context.GetString (Resource.String.UI_Comments_CommentsNUM);
			}

			// A null VisitorStatus shows the like button in its unliked look.
			if(story.VisitorStatus!=null&&!story.VisitorStatus.canLike){
				holder.LikeButton.Visibility = ViewStates.Gone;
			}else{
				holder.LikeButton.Visibility = ViewStates.Visible;
				if(story.VisitorStatus!=null&&story.VisitorStatus.liked){
					((ImageView)(holder.LikeButton.GetChildAt (0))).SetImageResource(Resource.Drawable.Facebook_like_action_pressed);
					((TextView)(holder.LikeButton.GetChildAt (1))).SetTextColor (Color.Rgb (59, 89, 152));
				}else{
					((ImageView)(holder.LikeButton.GetChildAt (0))).SetImageResource(Resource.Drawable.Facebook_like_action);
					((TextView)(holder.LikeButton.GetChildAt (1))).SetTextColor (Color.Rgb (129, 132, 139));
				}
			}

			// Only comment permission that is known to be missing hides the comment button and
			// divider; the comment count set above is left as it is.
			if(story.VisitorStatus!=null&&!story.VisitorStatus.canComment){
				holder.viewlikeandcomment.Visibility = ViewStates.Gone;
				holder.CommentButton.Visibility = ViewStates.Gone;
			}else{
				holder.CommentButton.Visibility = ViewStates.Visible;
				holder.viewlikeandcomment.Visibility = ViewStates.Visible;
			}
			if(story.VisitorStatus!=null&&!story.VisitorStatus.canRepost){
				holder.ShareButton.Visibility = ViewStates.Gone;
			}else {
				holder.ShareButton.Visibility = ViewStates.Visible;
			}
		}
	
}
}
