/*
 * Feeds an Android list for a member's profile page. Row 0 is a header with the owner's photo,
 * trust progress, filter bar and toaster banners; every later row is a feed story with its photos,
 * listing or special content and its like, comment and share actions. GetView inflates one of two
 * layouts, fills a view holder through the Bind*Layout methods and wires handlers once per
 * inflated view. It then rebinds data on every call, and handlers find their story again from the
 * row position kept in view tags. The adapter edits the caller's item and toaster lists in place,
 * calls web services behind daily-limit checks, and pushes refreshed progress into the header item
 * and the hosting TrustFlowProfilePageActivity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Com.Squareup.Picasso;


using Com.Elvavan.Urlimageviewhelper;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Adapter over a list whose element 0 must be the header item carrying UserInfo; every other
	/// element is treated as a feed item carrying FeedStory. Many members read
	/// profileItems[0].UserInfo directly, so the list must never be empty and the header must stay
	/// first.
	/// </summary>
	public class TrustFlowProfileItemListAdapter : BaseAdapter<TrustFlowProfileItem>
	{
		/// <summary>
		/// Host activity. Several methods cast it to TrustFlowProfilePageActivity, so the adapter
		/// only works inside that page.
		/// </summary>
		private Activity activity;
		/// <summary>
		/// The caller's own list, not a copy: LoadNewsFeed removes and adds feed items in it, so
		/// the caller sees the same contents the adapter draws.
		/// </summary>
		private List<TrustFlowProfileItem> profileItems;
		/// <summary>
		/// How many more users the visitor may still mark as top users. It starts at 25 minus the
		/// header's CurrentTopUserLimit, goes up by one on a successful removal, and is replaced by
		/// the server's RemainingCapacity on a successful add.
		/// </summary>
		private int topUserRemianCount;
		/// <summary>
		/// User number of the profile being viewed, taken from the header at construction. It is
		/// used for feed reloads, toaster and status updates, and to find stories written by this
		/// owner.
		/// </summary>
		private int profileOwnerUserNumber;
		/// <summary>
		/// Toasters waiting to be shown, shared with the caller. Only element 0 is ever displayed;
		/// likes, comments, shares and the lower toaster button remove or clear entries and then
		/// redraw.
		/// </summary>
		private List<TrustFlowToaster> toasters;
		private int listViewWidth;
		/// <summary>
		/// Type of the toaster shown at the last header bind. LikeButtonOnClick uses it to decide
		/// whether to scroll to the top, and UpdateToasterStatus uses it to decide whether to
		/// report to the server.
		/// </summary>
		private TrustFlowToasterType currentToasterType;
		/// <summary>
		/// Key used to pick the cover photo size from the cover photo's images collection.
		/// </summary>
		private readonly static int Profile_Cover_Photo_Size = 700;
		/// <summary>
		/// Request codes for activities started for a result, so the host can tell which screen
		/// returned. The status post code is used by StatusButtonOnClick.
		/// </summary>
		public static readonly int TrustFlowCommentRequestCode = 2000;
		public static readonly int TrustFlowStatusPostRequestCode = 2001;

		/// <summary>
		/// The signed-in visitor's user number, read from shared preferences (0 when absent).
		/// Avatar click handlers compare against it so a tap on the visitor's own picture does
		/// nothing.
		/// </summary>
		private int visitorUserNumber;
		private int ScreenWidth;
		public WebView webView;

		/// <summary>
		/// True when the feed shows all stories, false after switching to the bid/buy lane.
		/// HandleEmptyFeedLoading uses it to decide whether the "no more" text appears.
		/// </summary>
		private bool filterIsAll = true;

		/// <summary>
		/// Requires profileItems to hold at least the header item; indexing element 0 throws on an
		/// empty list.
		/// </summary>
		public TrustFlowProfileItemListAdapter(Activity activity, List<TrustFlowProfileItem> profileItems, int listViewWidth, List<TrustFlowToaster> toasters)
		{
			this.activity = activity;
			this.profileItems = profileItems;
			// Example: a CurrentTopUserLimit of 20 leaves 25 - 20 = 5 more top users that may be
			// added.
			topUserRemianCount = 25 - profileItems[0].UserInfo.CurrentTopUserLimit;
			profileOwnerUserNumber = profileItems[0].UserInfo.userInfo.userNumber;
			this.listViewWidth = listViewWidth;
			this.toasters = toasters;
			// Same preferences file and key that BindUserProfileImageData reads. A missing value
			// gives 0.
			visitorUserNumber = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);
			// Screen width in density-independent pixels: raw pixel width divided by the density
			// factor, so 1080 px at density 3 gives 360.
			ScreenWidth = (int)(activity.Resources.DisplayMetrics.WidthPixels / activity.Resources.DisplayMetrics.Density);
		}

		/// <summary>
		/// Positions map one-to-one onto profileItems, which is also why GetItemId returns the
		/// position.
		/// </summary>
		public override TrustFlowProfileItem this[int index]
		{
			get
			{
				return profileItems[index];
			}
		}

		/// <summary>
		/// Two layouts are recycled separately, the header and the feed story, matching the two
		/// values GetItemViewType returns.
		/// </summary>
		public override int ViewTypeCount
		{
			get
			{
				return 2;
			}
		}

		public override int Count
		{
			get
			{
				return profileItems.Count;
			}
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Only position 0 uses type 0, so ListView never hands a feed row's recycled view to the
		/// header or the reverse.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			return position == 0 ? 0 : 1;
		}

		/// <summary>
		/// Inflates and wires a view only when ListView has none to recycle, then always binds the
		/// data for this position. Handlers are attached only at inflation, so a recycled view
		/// never gets a second subscription. The shared handlers rely on the position tags set
		/// further down.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			TrustFlowProfileItemViewHolder holder;
			var profileItem = profileItems[position];

			if (convertView == null)
			{
				holder = new TrustFlowProfileItemViewHolder();

				// Layout lookups must run before the handler wiring, because the
				// Handle*ClickAction methods subscribe to fields the Bind*Layout methods have just
				// filled, such as the earnings slider.
				if (position == 0)
				{
					convertView = activity.LayoutInflater.Inflate(Resource.Layout.trustflow_profile_userinfo_layout, parent, false);
					BindUserInfoLayout(holder, convertView);
					HandleUserInfoSectionButtonClickAction(holder);
				}
				else
				{
					convertView = activity.LayoutInflater.Inflate(Resource.Layout.trustflow_profile_feed_layout, parent, false);
					BindNewsFeedLayout(holder, convertView);
					HandleNewsFeedButtonClickAction(holder);
				}
				// The holder rides on the view so a recycled view can skip every FindViewById
				// lookup.
				convertView.Tag = holder;
			}
			else
			{
				holder = (TrustFlowProfileItemViewHolder)convertView.Tag;
			}

			// Binding runs on both fresh and recycled views, so each Bind* method must set every
			// visibility it can change; otherwise a recycled row would keep the previous story's
			// state.
			if (position == 0)
			{
				BindUserInfoData(holder, profileItem);
			}
			else
			{
				BindNewsFeedData(holder, profileItem, listViewWidth, activity);
				// Each shared click handler reads the row position back from its sender's Tag to
				// find the story. These tags must be refreshed on every bind because a recycled
				// view may now show a different row.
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
				holder.txtCommunityName.Tag = position;
				holder.btnCommunityBecomeFan.Tag = position;
				// Uses a keyed tag because the plain Tag of this image holds its loaded URL (see
				// BindCommunityStoryData).
				holder.imgCommunityProfile.SetTag(Resource.Id.helperviewid, position);
				// This keyed tag stores the story author's user number, not a position;
				// ImageOuterContainerOnClick opens that user's profile from it.
				holder.outerUserImage.container.SetTag(Resource.Id.helperviewid, profileItem.FeedStory.userinfo.userNumber);
				// The inner avatar gets the quoted author's number only when a quoted story
				// exists; otherwise its keyed tag keeps whatever an earlier bind left there.
				if (profileItem.FeedStory.quotedStory != null)
				{
					holder.innerUserImage.container.SetTag(Resource.Id.helperviewinner, profileItem.FeedStory.quotedStory.userinfo.userNumber);
				}
			}

			return convertView;
		}

		/// <summary>
		/// Looks up every header control once per inflated header view and stores it in the holder.
		/// It finishes by setting up the earnings slider, which
		/// HandleUserInfoSectionButtonClickAction then subscribes to.
		/// </summary>
		private void BindUserInfoLayout(TrustFlowProfileItemViewHolder holder, View view)
		{
			holder.imgUserImage = view.FindViewById<ImageView>(Resource.Id.imgUserImage);
			holder.imgPowerLevel = view.FindViewById<ImageView>(Resource.Id.imgPowerLevel);
			holder.imgTopUser = view.FindViewById<ImageView>(Resource.Id.imgTopUser);
			holder.imgLoopShare= view.FindViewById<ImageView>(Resource.Id.imgLoopShare);
			holder.imgLoopBuy = view.FindViewById<ImageView>(Resource.Id.imgLoopBuy);
			holder.imgCircleOfTrust = view.FindViewById<ImageView>(Resource.Id.imgCircleOfTrust);
            holder.imgToasterArrow = view.FindViewById<ImageView>(Resource.Id.imgToasterArrow);
			holder.imgCoverPhoto = view.FindViewById<ImageView>(Resource.Id.imgCoverPhoto);

			holder.txtLocation = view.FindViewById<TextView>(Resource.Id.txtLocation);
			holder.txtDistance = view.FindViewById<TextView>(Resource.Id.txtDistance);
			holder.txtLoopShareNum = view.FindViewById<TextView>(Resource.Id.txtLoopShareNum);
			holder.txtLoopBuyAmount = view.FindViewById<TextView>(Resource.Id.txtLoopBuyAmount);
			holder.txtTrustBuilt = view.FindViewById<TextView>(Resource.Id.txtTrustBuilt);
			holder.txtTrustDesc = view.FindViewById<TextView>(Resource.Id.txtTrustDesc);
			holder.txtLoopShareNum = view.FindViewById<TextView>(Resource.Id.txtLoopShareNum);
			holder.txtLoopBuyAmount = view.FindViewById<TextView>(Resource.Id.txtLoopBuyAmount);
			holder.txtShareAmountFilter = view.FindViewById<TextView>(Resource.Id.txtShareAmountFilter);
			holder.txtShareDisableAmountFilter = view.FindViewById<TextView>(Resource.Id.txtShareDisableAmountFilter);
			holder.txtBuyAmountFilter = view.FindViewById<TextView>(Resource.Id.txtBuyAmountFilter);
			holder.txtBuyDisableAmountFitler = view.FindViewById<TextView>(Resource.Id.txtBuyDisableAmountFilter);
			holder.txtUpperSectionToaster = view.FindViewById<TextView>(Resource.Id.txtToasterUpperSection);
			holder.txtLowerSectionToaster = view.FindViewById<TextView>(Resource.Id.txtToasterLowerSection);
			holder.txtNoMore = view.FindViewById<TextView>(Resource.Id.txtNoMore);
			holder.txtPopUpSectionToaster = view.FindViewById<TextView>(Resource.Id.txtToasterPopUpSection);			
			holder.txtBecomeFan = view.FindViewById<TextView>(Resource.Id.txtBecomeFan);
			holder.txtProgressBid = view.FindViewById<TextView>(Resource.Id.txtProgressBid);
			holder.txtProgressList = view.FindViewById<TextView>(Resource.Id.txtProgressList);
			holder.txtProgressPost = view.FindViewById<TextView>(Resource.Id.txtProgressPost);
			holder.txtProgressShare = view.FindViewById<TextView>(Resource.Id.txtProgressShare);


			holder.actionButtonsSection = view.FindViewById<LinearLayout>(Resource.Id.actionButtonsSection);
			holder.btnBecomeFan = view.FindViewById<LinearLayout>(Resource.Id.btnBecomeFan);
			holder.btnMessage = view.FindViewById<LinearLayout>(Resource.Id.btnMessage);
			holder.sectionFilter = view.FindViewById<LinearLayout>(Resource.Id.sectionFilter);
			holder.sectionInnerIcon = view.FindViewById<LinearLayout>(Resource.Id.loopInnerIcon);
			holder.btnList = view.FindViewById<RelativeLayout>(Resource.Id.LayoutListButton);
			holder.btnStatus = view.FindViewById<RelativeLayout>(Resource.Id.LayoutStatusIconPanel);
			holder.btnPhoto = view.FindViewById<RelativeLayout>(Resource.Id.LayoutPhotoIconPanel);
			holder.btnAll = view.FindViewById<RelativeLayout>(Resource.Id.btnAll);
			holder.btnAllDisable = view.FindViewById<RelativeLayout>(Resource.Id.btnAllDisable);
			holder.btnBuy = view.FindViewById<RelativeLayout>(Resource.Id.btnBuy);
			holder.btnBuyDisable = view.FindViewById<RelativeLayout>(Resource.Id.btnBuyDisable);
			holder.btnMore = view.FindViewById<LinearLayout>(Resource.Id.btnMore);
			holder.sectionUserInfo = view.FindViewById<RelativeLayout>(Resource.Id.sectionUserInfo);
			holder.sectionUpperToaster = view.FindViewById<LinearLayout>(Resource.Id.sectionToasterUpperSection);
			holder.sectionUpperToasterArrow = view.FindViewById<LinearLayout>(Resource.Id.sectionToasterUpperSectionArrow);
			holder.sectionLowerToaster = view.FindViewById<RelativeLayout>(Resource.Id.sectionToasterLowerSection);
			holder.sectionPopUpToaster = view.FindViewById<RelativeLayout>(Resource.Id.sectionToasterPopUpSection);
			holder.sectionDailyLimit = view.FindViewById<RelativeLayout>(Resource.Id.sectionDailyLimit);
			holder.btnUpperToaster = view.FindViewById<Button>(Resource.Id.btnToasterUpperSection);
			holder.btnLowerToaster = view.FindViewById<Button>(Resource.Id.btnToasterLowerSection);
			holder.seperatorList = view.FindViewById<View>(Resource.Id.seperatorList);
			holder.trustLoop = view.FindViewById<ColorfulRingProgressView>(Resource.Id.trustLoop);
			holder.trustBuiltBar = view.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltBar);

			setupEarningsSlider(holder);
		}

		/// <summary>
		/// Reads the slider from inside the photo panel and sets its starting position from the
		/// page's shared link result. A value of 99 is shown as 100, so the thumb sits at the end
		/// of the track.
		/// </summary>
		public static void setupEarningsSlider(TrustFlowProfileItemViewHolder holder)
		{
			holder.earningSlider = holder.btnPhoto.FindViewById<SeekBar>(Resource.Id.tfProfileEarningsSlider);
			// EarningsPercent is truncated to an int, so 66.9 becomes 66.
			holder.earningSlider.Progress = (int)TrustFlowProfilePageActivity.linkResult.EarningsPercent;
			if (holder.earningSlider.Progress == 99)
			{
				holder.earningSlider.Progress = 100;
			}
		}

		/// <summary>
		/// Static so other screens can reuse the same feed-story layout lookups. The outer and
		/// inner avatar holders search their own containers, because both contain children with the
		/// same ids (imgUserProfile, trustLoop and so on).
		/// </summary>
		public static void BindNewsFeedLayout(TrustFlowProfileItemViewHolder holder, View view)
		{
			holder.outerUserImage = new UserInfoViewHolder();
			holder.outerUserImage.container = view.FindViewById<RelativeLayout>(Resource.Id.OuterUserImageContainer);
			holder.outerUserImage.imgUserProfile = holder.outerUserImage.container.FindViewById<ImageView>(Resource.Id.imgUserProfile);
			holder.outerUserImage.imgPowerUserLevel = holder.outerUserImage.container.FindViewById<ImageView>(Resource.Id.imgUserLevel);
			holder.outerUserImage.ringProgressView = holder.outerUserImage.container.FindViewById<ColorfulRingProgressView>(Resource.Id.trustLoop);
			holder.outerUserImage.trustBuiltProgressBar = holder.outerUserImage.container.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltBar);
			holder.txtOuterNameDesc = view.FindViewById<TextView>(Resource.Id.txtTrustFlowOuterNameDesc);
			holder.txtOuterTime = view.FindViewById<TextView>(Resource.Id.txtTrustFlowOuterTime);
			holder.txtOuterPost = view.FindViewById<TextView>(Resource.Id.txtTrustFlowOuterPost);

			holder.innerUserImage = new UserInfoViewHolder();
			holder.innerUserImage.container = view.FindViewById<RelativeLayout>(Resource.Id.InnerUserImageContainer);
			holder.innerUserImage.imgUserProfile = holder.innerUserImage.container.FindViewById<ImageView>(Resource.Id.imgUserProfile);
			holder.innerUserImage.imgPowerUserLevel = holder.innerUserImage.container.FindViewById<ImageView>(Resource.Id.imgUserLevel);
			holder.innerUserImage.ringProgressView = holder.innerUserImage.container.FindViewById<ColorfulRingProgressView>(Resource.Id.trustLoop);
			holder.innerUserImage.trustBuiltProgressBar = holder.innerUserImage.container.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltBar);
			holder.txtInnerNameDesc = view.FindViewById<TextView>(Resource.Id.txtTrustFlowInnerNameDesc);
			holder.txtInnerTime = view.FindViewById<TextView>(Resource.Id.txtTrustFlowInnerTime);
			holder.txtInnerPost = view.FindViewById<TextView>(Resource.Id.txtTrustFlowInnerPost);
			
			holder.txtLikeNum = view.FindViewById<TextView>(Resource.Id.txtFeedLikeNum);
			holder.txtCommentNum = view.FindViewById<TextView>(Resource.Id.txtFeedCommentNum);			
			holder.containerInnerStory = view.FindViewById<RelativeLayout>(Resource.Id.innerstory);
			holder.containerInnerPost = view.FindViewById<RelativeLayout>(Resource.Id.notinnerpost);
			holder.btnFeedLike = view.FindViewById<RelativeLayout>(Resource.Id.btnFeedLike);
			holder.btnFeedComment = view.FindViewById<RelativeLayout>(Resource.Id.btnFeedComment);
			holder.btnFeedShare = view.FindViewById<RelativeLayout>(Resource.Id.btnFeedShare);
			holder.imgFeedLike = view.FindViewById<ImageView>(Resource.Id.imgFeedLike);
			holder.txtFeedLike = view.FindViewById<TextView>(Resource.Id.txtFeedLike);
			holder.txtSimilarStories = view.FindViewById<TextView>(Resource.Id.txtSimilarStory);

			// Photo grids are named by image count and layout variant: multiplephotoNNVV is the
			// VVth arrangement for NN images, and photoNNVVKK is its KKth image view.
			// BindPhotoAttachmentData picks one of them per story.
			holder.Multiphoto0101 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0101);
			holder.Photo010101 = view.FindViewById<ImageView>(Resource.Id.photo010101);
			holder.Multiphoto0201 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0201);
			holder.Photo020101 = view.FindViewById<ImageView>(Resource.Id.photo020101);
			holder.Photo020102 = view.FindViewById<ImageView>(Resource.Id.photo020102);
			holder.Multiphoto0202 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0202);
			holder.Photo020201 = view.FindViewById<ImageView>(Resource.Id.photo020201);
			holder.Photo020202 = view.FindViewById<ImageView>(Resource.Id.photo020202);
			holder.Multiphoto0203 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0203);
			holder.Photo020301 = view.FindViewById<ImageView>(Resource.Id.photo020301);
			holder.Photo020302 = view.FindViewById<ImageView>(Resource.Id.photo020302);
			holder.Multiphoto0301 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0301);
			holder.Photo030101 = view.FindViewById<ImageView>(Resource.Id.photo030101);
			holder.Photo030102 = view.FindViewById<ImageView>(Resource.Id.photo030102);
			holder.Photo030103 = view.FindViewById<ImageView>(Resource.Id.photo030103);
			holder.Multiphoto0302 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0302);
			holder.Photo030201 = view.FindViewById<ImageView>(Resource.Id.photo030201);
			holder.Photo030202 = view.FindViewById<ImageView>(Resource.Id.photo030202);
			holder.Photo030203 = view.FindViewById<ImageView>(Resource.Id.photo030203);
			holder.Multiphoto0303 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0303);
			holder.Photo030301 = view.FindViewById<ImageView>(Resource.Id.photo030301);
			holder.Photo030302 = view.FindViewById<ImageView>(Resource.Id.photo030302);
			holder.Photo030303 = view.FindViewById<ImageView>(Resource.Id.photo030303);
			holder.Multiphoto0401 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0401);
			holder.Photo040101 = view.FindViewById<ImageView>(Resource.Id.photo040101);
			holder.Photo040102 = view.FindViewById<ImageView>(Resource.Id.photo040102);
			holder.Photo040103 = view.FindViewById<ImageView>(Resource.Id.photo040103);
			holder.Photo040104 = view.FindViewById<ImageView>(Resource.Id.photo040104);
			holder.Multiphoto0402 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0402);
			holder.Photo040201 = view.FindViewById<ImageView>(Resource.Id.photo040201);
			holder.Photo040202 = view.FindViewById<ImageView>(Resource.Id.photo040202);
			holder.Photo040203 = view.FindViewById<ImageView>(Resource.Id.photo040203);
			holder.Photo040204 = view.FindViewById<ImageView>(Resource.Id.photo040204);
			holder.Multiphoto0403 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0403);
			holder.Photo040301 = view.FindViewById<ImageView>(Resource.Id.photo040301);
			holder.Photo040302 = view.FindViewById<ImageView>(Resource.Id.photo040302);
			holder.Photo040303 = view.FindViewById<ImageView>(Resource.Id.photo040303);
			holder.Photo040304 = view.FindViewById<ImageView>(Resource.Id.photo040304);
			holder.Multiphoto0501 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0501);
			holder.Photo050101 = view.FindViewById<ImageView>(Resource.Id.photo050101);
			holder.Photo050102 = view.FindViewById<ImageView>(Resource.Id.photo050102);
			holder.Photo050103 = view.FindViewById<ImageView>(Resource.Id.photo050103);
			holder.Photo050104 = view.FindViewById<ImageView>(Resource.Id.photo050104);
			holder.Photo050105 = view.FindViewById<ImageView>(Resource.Id.photo050105);
			holder.Multiphoto0502 = view.FindViewById<LinearLayout>(Resource.Id.multiplephoto0502);
			holder.Photo050201 = view.FindViewById<ImageView>(Resource.Id.photo050201);
			holder.Photo050202 = view.FindViewById<ImageView>(Resource.Id.photo050202);
			holder.Photo050203 = view.FindViewById<ImageView>(Resource.Id.photo050203);
			holder.Photo050204 = view.FindViewById<ImageView>(Resource.Id.photo050204);
			holder.Photo050205 = view.FindViewById<ImageView>(Resource.Id.photo050205);

			holder.ProductName = view.FindViewById<TextView>(Resource.Id.ProductName);
			holder.ProductDescription = view.FindViewById<TextView>(Resource.Id.ProductDescription);
			holder.ShippingDescription = view.FindViewById<TextView>(Resource.Id.ShippingDescription);
			holder.SponsorTime = view.FindViewById<TextView>(Resource.Id.SponsorTime);
			holder.ProductPrice = view.FindViewById<TextView>(Resource.Id.ProductPrice);
			holder.PayNow = view.FindViewById<TextView>(Resource.Id.PayNow);
			holder.PayNowLayout = view.FindViewById<LinearLayout>(Resource.Id.PayNowLayout);
			holder.PurchaseButton = view.FindViewById<Button>(Resource.Id.PurchaseButton);
			holder.AuctionTime = view.FindViewById<TextView>(Resource.Id.AuctionTime);
			holder.ProvideMultiphoto0101 = view.FindViewById<LinearLayout>(Resource.Id.provideMultiphoto0101);
			holder.ProvidePhoto0101 = view.FindViewById<ImageView>(Resource.Id.providePhoto0101);
			holder.viewmore = view.FindViewById<Button>(Resource.Id.viewmore);

			holder.multiplePhotoLayout = view.FindViewById<RelativeLayout>(Resource.Id.multiplephotosection);
			holder.provideInfoLayout = view.FindViewById<RelativeLayout>(Resource.Id.provideInfoContainer);

			holder.containerCashOutStory = view.FindViewById<RelativeLayout>(Resource.Id.cashOutContainer);
			holder.txtCashOutQuestion = view.FindViewById<TextView>(Resource.Id.cashOutQuestion);
			holder.txtCashOutQuotedText = view.FindViewById<TextView>(Resource.Id.cashOutQuotedText);
			holder.txtCashOutLearnMore = view.FindViewById<TextView>(Resource.Id.cashOutLearnMoreText);
			holder.imgCashOut = view.FindViewById<ImageView>(Resource.Id.cashOutImage);
			holder.imgVideoButton = view.FindViewById<ImageView>(Resource.Id.btnVideo);
			holder.txtEmpowrface = view.FindViewById<TextView>(Resource.Id.empowrfaceText);

			holder.containerCommunityStory = view.FindViewById<LinearLayout>(Resource.Id.containerCommunityStory);
			holder.txtCommunityName = view.FindViewById<TextView>(Resource.Id.txtCommunityName);
			holder.txtCommunityDescription = view.FindViewById<TextView>(Resource.Id.txtCommunityDescription);
			holder.txtCommunityType = view.FindViewById<TextView>(Resource.Id.txtCommunityType);
			holder.imgCommunityProfile = view.FindViewById<ImageView>(Resource.Id.imgCommunityProfile);
			holder.btnCommunityBecomeFan = view.FindViewById<Button>(Resource.Id.btnCommunityBecomeFan);
		}

		/// <summary>
		/// Fills the header from the header item. It then settles visibility in a fixed order:
		/// profile sections first, then toasters (which may override the list button and
		/// daily-limit section), then the empty-feed text.
		/// </summary>
		private void BindUserInfoData(TrustFlowProfileItemViewHolder holder, TrustFlowProfileItem profileItem)
		{
			holder.txtLocation.Text = GetLocationText(profileItem.UserInfo.userInfo.publicAddressDescription);
			holder.txtDistance.Text = profileItem.UserInfo.userInfo.distanceDescription;
			// Index 50 selects the size-50 entry of the profile photo set; the same key is used
			// for feed avatars.
			LoadUserImage(holder.imgUserImage, holder.userInfoUserImageTask, profileItem.UserInfo.userInfo.profilePhotos[50]);
			TrustFlowUserImageUtility.SetPowerLevel(holder.imgPowerLevel, profileItem.UserInfo.userInfo.powerLevel);
			if (profileItem.UserInfo.IsTop25)
			{
				holder.imgTopUser.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.top_user_icon));
			}
			else
			{
				holder.imgTopUser.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.not_top_user_icon));
			}
			holder.trustLoop.SetPercent((float)profileItem.UserInfo.userInfo.TrustLoopPercentage);
			holder.trustBuiltBar.SetProgress((float)profileItem.UserInfo.userInfo.TrustBarPercentage);
			holder.txtLoopShareNum.Text = profileItem.UserInfo.ShareRemainder.ToString();
			holder.txtLoopBuyAmount.Text = profileItem.UserInfo.PurchaseRemainder.ToString();

			// The header section's Tag remembers the cover URL already requested. A rebind with
			// the same URL skips the download, and a new URL replaces the image and the tag.
			string coverPhotoTag = (string)holder.sectionUserInfo.Tag;
			string coverPhotoUrl = profileItem.UserInfo.CoverPhoto.photo.images[Profile_Cover_Photo_Size].imageURL;
			if (string.IsNullOrEmpty(coverPhotoTag) || coverPhotoUrl != coverPhotoTag)
			{
				UrlImageViewHelper.SetUrlDrawable(holder.imgCoverPhoto, coverPhotoUrl);
				holder.sectionUserInfo.Tag = (profileItem.UserInfo.CoverPhoto.photo.images[Profile_Cover_Photo_Size].imageURL);
			}

			HandleUserInfoSectionVisibility(holder, profileItem.UserInfo);
			HandleToasterSectionVisibility(holder, toasters);
			HandleEmptyFeedLoading(holder);
		}

		/// <summary>
		/// Shows the "no more" text only when the list holds just the header and the bid/buy filter
		/// is active. It then rebuilds the text's clickable span each bind, so tapping "View ALL
		/// stories?" behaves like tapping the All filter.
		/// </summary>
		private void HandleEmptyFeedLoading(TrustFlowProfileItemViewHolder holder)
		{
			if (profileItems.Count == 1 && !filterIsAll)
			{
				holder.txtNoMore.Visibility = ViewStates.Visible;
			}
			else
			{
				holder.txtNoMore.Visibility = ViewStates.Gone;
			}

			// Set a span on view all story link
			String html = holder.txtNoMore.Text;
			// The span's position is found by searching the view's current text for the literal
			// "View ALL stories?", so the layout's text must contain that phrase.
			var text = new SpannableString(html);
			var clickableSpan = new RegistrationClickableSpan();
			// Same state change as the All filter button: swap the enabled and disabled filter
			// views, set filterIsAll, reload the All lane, then redraw after the reload finishes.
			clickableSpan.Click += async (View v) =>
			{
			    holder.btnBuy.Visibility = ViewStates.Gone;
			    holder.btnBuyDisable.Visibility = ViewStates.Visible;
			    holder.btnAllDisable.Visibility = ViewStates.Gone;
			    holder.btnAll.Visibility = ViewStates.Visible;
			    filterIsAll = true;
			    await LoadNewsFeed(TrustFlowDisplayLane.All);
			    NotifyDataSetChanged();
			};
			int index = html.IndexOf("View ALL stories?");
			int length = "View ALL stories?".Length;
			// ExclusiveExclusive spans cover exactly the phrase and do not stretch over text
			// inserted at either edge.
			text.SetSpan(clickableSpan, index, index + length, SpanTypes.ExclusiveExclusive);
			text.SetSpan(new ForegroundColorSpan(Color.ParseColor("#3B5998")), index, index + length, SpanTypes.ExclusiveExclusive);

			holder.txtNoMore.TextFormatted = text;
			// LinkMovementMethod is what makes a ClickableSpan respond to taps inside a TextView.
			holder.txtNoMore.MovementMethod = LinkMovementMethod.Instance;
		}
		
		/// <summary>
		/// Picks the first toaster in the list and routes it to the lower, upper, upper-with-action
		/// or pop-up section by type. An empty or null list hides all three sections and reports
		/// nothing.
		/// </summary>
		private void HandleToasterSectionVisibility(TrustFlowProfileItemViewHolder holder, List<TrustFlowToaster> toasters)
		{			
			if (toasters == null || toasters.Count == 0)
			{
				holder.sectionUpperToaster.Visibility = ViewStates.Gone;
				holder.sectionLowerToaster.Visibility = ViewStates.Gone;
				holder.sectionPopUpToaster.Visibility = ViewStates.Gone;
				return;
			}

			var toaster = toasters[0];
			var toasterType = (TrustFlowToasterType)toaster.ToasterID;
			// Stored so later clicks and UpdateToasterStatus know which toaster was last shown.
			currentToasterType = toasterType;

			// Upper and lower sections are reset before the switch, so only the section chosen
			// below is visible. The pop-up section is not reset here.
			holder.sectionUpperToaster.Visibility = ViewStates.Gone;
			holder.sectionLowerToaster.Visibility = ViewStates.Gone;

			// This toaster needs the action buttons on screen. Because this runs after
			// HandleUserInfoSectionVisibility, it overrides the list button and daily-limit
			// visibility set there.
			if(toasterType == TrustFlowToasterType.BuiltTrustNowPostIntroToaster)
			{
				holder.actionButtonsSection.Visibility = ViewStates.Visible;
				holder.btnList.Visibility = ViewStates.Gone;
				holder.sectionDailyLimit.Visibility = ViewStates.Gone;
			}

			// A toaster type not listed here shows nothing, but UpdateToasterStatus below still
			// runs for it.
			switch (toasterType)
			{
				case TrustFlowToasterType.LikePostsIntroToaster1:
				case TrustFlowToasterType.LikePostsIntroToaster2:
				case TrustFlowToasterType.LikePostsIntroToaster3:
				case TrustFlowToasterType.SwipeIntroToaster1:
				case TrustFlowToasterType.SwipeIntroToaster2:					
				case TrustFlowToasterType.IntroCompleteIntroToaster:
					ShowLowerToasterSection(toasterType, toaster.ToasterText, holder);
					break;
				case TrustFlowToasterType.BuiltTrustNowPostIntroToaster:
				case TrustFlowToasterType.NotPostedReminderToaster:
				case TrustFlowToasterType.UpdateStatusConfirmationToaster:
					ShowUpperToasterSectionWithAction(toasterType, toaster.ToasterText, holder);
					break;
				case TrustFlowToasterType.FilterBarUnlockedToaster:
					ShowPopUpWindowToaster(toaster.ToasterID, toaster.ToasterText, holder);
					break;
				case TrustFlowToasterType.SwipeReminderToaster:
				case TrustFlowToasterType.ListSomethingReminderToaster:				
				case TrustFlowToasterType.ProfilePhotoReminderToaster:
					ShowUpperToasterSection(toasterType, toaster.ToasterText, holder);
					break;				
			}

			// Runs on every header bind with a toaster, so the same toaster can be reported each
			// time the header redraws.
			UpdateToasterStatus();
		}

		/// <summary>
		/// Shows HTML toaster text in the lower section. The arrow image appears only for the first
		/// like-posts intro toaster; other types hide the section. Empty text leaves the section as
		/// the caller set it, which HandleToasterSectionVisibility has already hidden.
		/// </summary>
		private void ShowLowerToasterSection(TrustFlowToasterType type, string toasterText, TrustFlowProfileItemViewHolder holder)
		{
			if (string.IsNullOrEmpty(toasterText))
				return;

			switch (type)
			{
				case TrustFlowToasterType.LikePostsIntroToaster1:
				case TrustFlowToasterType.LikePostsIntroToaster2:
				case TrustFlowToasterType.LikePostsIntroToaster3:
				case TrustFlowToasterType.SwipeIntroToaster1:
				case TrustFlowToasterType.SwipeIntroToaster2:				
				case TrustFlowToasterType.IntroCompleteIntroToaster:
					holder.imgToasterArrow.Visibility = type == TrustFlowToasterType.LikePostsIntroToaster1 ? ViewStates.Visible : ViewStates.Gone;
					holder.sectionLowerToaster.Visibility = ViewStates.Visible;
					holder.txtLowerSectionToaster.TextFormatted = Html.FromHtml(toasterText);
					break;
				default:
					holder.sectionLowerToaster.Visibility = ViewStates.Gone;
					break;
			}
		}

		/// <summary>
		/// Shows toaster text in the upper section with its button hidden. The arrow row appears
		/// only for the build-trust intro toaster. Text equal to the unformatted template "Your {0}
		/// has been posted." is skipped, so the section stays hidden.
		/// </summary>
		public void ShowUpperToasterSectionWithAction(TrustFlowToasterType type, string toasterText, TrustFlowProfileItemViewHolder holder)
		{
			if (string.IsNullOrEmpty(toasterText))
				return;

			switch (type)
			{
				case TrustFlowToasterType.NotPostedReminderToaster:
				case TrustFlowToasterType.BuiltTrustNowPostIntroToaster:
				case TrustFlowToasterType.UpdateStatusConfirmationToaster:
					if (toasterText != "Your {0} has been posted.")
					{
						holder.btnUpperToaster.Visibility = ViewStates.Gone;						
						if (type == TrustFlowToasterType.BuiltTrustNowPostIntroToaster)
						{
							holder.sectionUpperToasterArrow.Visibility = ViewStates.Visible; 
						}
						else
						{
							holder.sectionUpperToasterArrow.Visibility = ViewStates.Gone;
						}
						holder.sectionUpperToaster.Visibility = ViewStates.Visible;
						var formattedToasterText = Html.FromHtml(toasterText);
						// Drops the last two characters of the formatted text. For text ending in
						// a closing paragraph, such as the toasters HandleStatusPostCallback adds,
						// these are the paragraph's trailing line breaks. Text shorter than two
						// characters would give a negative end index.
						holder.txtUpperSectionToaster.TextFormatted = formattedToasterText.SubSequenceFormatted(0, formattedToasterText.Length() - 2);

					}
					break;
				default:
					holder.sectionUpperToaster.Visibility = ViewStates.Gone;
					break;
			}
		}

		/// <summary>
		/// Shows the pop-up toaster whenever it has text. Nothing here hides it again; the type
		/// argument is not used.
		/// </summary>
		private void  ShowPopUpWindowToaster(short type,
						 string toasterText,
						 TrustFlowProfileItemViewHolder holder)
		{
			if (string.IsNullOrEmpty(toasterText))
				return;

			holder.sectionPopUpToaster.Visibility = ViewStates.Visible;
			holder.txtPopUpSectionToaster.TextFormatted = Html.FromHtml(toasterText);
		}

		/// <summary>
		/// Shows reminder toasters in the upper section. Only the profile photo reminder shows the
		/// section's button, which opens the photo picker to change the profile photo and hides the
		/// toaster.
		/// </summary>
		private void ShowUpperToasterSection(TrustFlowToasterType type, string toasterText, TrustFlowProfileItemViewHolder holder)
		{
			if (string.IsNullOrEmpty(toasterText))
				return;

			switch (type)
			{							
				case TrustFlowToasterType.SwipeReminderToaster:			
				case TrustFlowToasterType.ListSomethingReminderToaster:
				case TrustFlowToasterType.ProfilePhotoReminderToaster:
					holder.sectionUpperToaster.Visibility = ViewStates.Visible;
					holder.txtUpperSectionToaster.TextFormatted = Html.FromHtml(toasterText);
					if (type == TrustFlowToasterType.ProfilePhotoReminderToaster)
					{
						holder.btnUpperToaster.Visibility = ViewStates.Visible;
						// The button belongs to the recycled header holder, so its Click handler
						// is attached only once; the "bound" tag marks that it already has one.
						if (holder.btnUpperToaster.Tag == null)
						{
						holder.btnUpperToaster.Tag = "bound";
					    holder.btnUpperToaster.Click += delegate {
									Intent intent = new Intent(activity, typeof(PhotoPickerActivity));
				                    intent.PutExtra("Action", "ChangeProfilePhoto");
				                    activity.StartActivity(intent);				                    
					                holder.sectionUpperToaster.Visibility = ViewStates.Gone;
					            };
						}
					}
					else
					{
					    holder.btnUpperToaster.Visibility = ViewStates.Gone;
					}
					break;
				default:
					holder.sectionUpperToaster.Visibility = ViewStates.Gone;
					break;
			}
		}		

		/// <summary>
		/// Static so other feed screens can bind the same layout. It fills the outer author line,
		/// avatar, post text and time, optional quoted story, similar-stories count and action row,
		/// then photos. Finally it lets the purchase, cash-out and community binders each show or
		/// hide their own container for this story.
		/// </summary>
		public static void BindNewsFeedData(TrustFlowProfileItemViewHolder holder, TrustFlowProfileItem profileItem, int listViewWidth, Activity activity)
		{
			var story = profileItem.FeedStory;
			// The name is always bold. When description fragments exist, only the first one is
			// appended as HTML right after the name.
			holder.txtOuterNameDesc.TextFormatted = story.storyDescriptionTextFragments == null || story.storyDescriptionTextFragments.Length == 0 ?
				Html.FromHtml("<b>" + TrustFlowUtility.GetUserName(story.userinfo) + "</b>") :				
				Html.FromHtml("<b>" + TrustFlowUtility.GetUserName(story.userinfo) + "</b>" + story.storyDescriptionTextFragments[0]);
			BindUserProfileImageData(holder.outerUserImage, story);
			if (!string.IsNullOrEmpty(story.postText))
			{
				holder.txtOuterPost.Visibility = ViewStates.Visible;
				// A story with a video address shows that address instead of the post text.
				// LinkMovementMethod lets links in it respond to taps, though the method stays set
				// if this recycled view later shows plain text.
				if (string.IsNullOrEmpty(story.videoAddress))
				{
					holder.txtOuterPost.Text = story.postText;
				}
				else
				{
					holder.txtOuterPost.MovementMethod = LinkMovementMethod.Instance;
					holder.txtOuterPost.Text = story.videoAddress;
				}
			}
			else
			{
				holder.txtOuterPost.Visibility = ViewStates.Gone;
			}
			holder.txtOuterTime.Text = GetFeedPostTime(story.storyDate);

            if(story.storyType == 112)
            {
                Console.WriteLine("Quoted Story");
            }
			// TwoLayerStory lists the story types that wrap a quoted story; such types are
			// expected to carry a non-null quotedStory, which the lines below read without a
			// check.
			if (Enum.IsDefined(typeof(TwoLayerStory), (int)story.storyType))
			{
				holder.containerInnerPost.Visibility = ViewStates.Visible;
				BindUserProfileImageData(holder.innerUserImage, story.quotedStory);
				holder.txtInnerNameDesc.TextFormatted = story.quotedStory.storyDescriptionTextFragments == null || story.quotedStory.storyDescriptionTextFragments.Length == 0 ?
					Html.FromHtml("<b>" + TrustFlowUtility.GetUserName(story.quotedStory.userinfo) + "</b>") :
					Html.FromHtml("<b>" + TrustFlowUtility.GetUserName(story.quotedStory.userinfo) + "</b>" + story.quotedStory.storyDescriptionTextFragments[0]);
				if (!string.IsNullOrEmpty(story.quotedStory.postText))
				{
					holder.txtInnerPost.Visibility = ViewStates.Visible;
					if (string.IsNullOrEmpty(story.quotedStory.videoAddress))
					{
						holder.txtInnerPost.Text = story.quotedStory.postText;
					}
					else
					{
						holder.txtInnerPost.MovementMethod = LinkMovementMethod.Instance;
						holder.txtInnerPost.Text = story.quotedStory.videoAddress;
					}
				}
				else
				{
					holder.txtInnerPost.Visibility = ViewStates.Gone;
				}
				holder.txtInnerTime.Text = GetFeedPostTime(story.storyDate);
			}
			else
			{
				holder.containerInnerPost.Visibility = ViewStates.Gone;
			}

			if ((story.similarStories != null) && (story.similarStories.Count != 0))
			{
				holder.txtSimilarStories.Visibility = ViewStates.Visible;
				// Example: three similar stories give "3 " followed by the localized suffix.
				holder.txtSimilarStories.Text = story.similarStories.Count + " " + Application.Context.GetString(Resource.String.TrustFlowSimilarStories); 
			}
			else
			{
				holder.txtSimilarStories.Visibility = ViewStates.Gone;
			}

			// The visitor status is looked up by this story's id in the dictionary shared across
			// the loaded feed.
			BindVisitorStatusData(holder, story, story.visitorStatuses[story.storyID]);
		    // The outer story's attachments win; the quoted story's are used only when the outer
		    // story has none. With neither, the whole photo section is hidden.
		    if (story.attachments != null)
		    {
                holder.multiplePhotoLayout.Visibility = ViewStates.Visible;
                BindPhotoAttachmentData(holder, story.attachments, activity, listViewWidth);
		    }
		    else if (story.quotedStory != null && story.quotedStory.attachments != null)
            {
                holder.multiplePhotoLayout.Visibility = ViewStates.Visible;
                BindPhotoAttachmentData(holder, story.quotedStory.attachments, activity, listViewWidth);
            }
            else
		    {
                holder.multiplePhotoLayout.Visibility = ViewStates.Gone;
            }

			BindPurchaseStoryData(holder, story, listViewWidth, activity);
            BindCashOutStoryData(holder, story);
			BindCommunityStoryData(holder, story);

		}

		/// <summary>
		/// Sets the like, comment and share buttons from the visitor's permissions, and the count
		/// labels from the story. Each branch sets both visible and hidden states, so recycled rows
		/// stay correct.
		/// </summary>
		public static void BindVisitorStatusData(TrustFlowProfileItemViewHolder holder, FanFeedStorySummary story, FanFeedStoryVisitorStatus visitorStatus)
		{	
			if (!visitorStatus.canLike)
			{
				holder.btnFeedLike.Visibility = ViewStates.Gone;
			}
			else
			{
				holder.btnFeedLike.Visibility = ViewStates.Visible;
				// Liked: a creditable story hides the icon but keeps its space, and a
				// non-creditable one shows the selected icon; the label reads "Unlike". Not liked:
				// creditable shows the plain icon and non-creditable the selected one; the label
				// reads "Like".
				if (visitorStatus.liked)
				{
					if (story.trustFlowCreditable)
					{
						holder.imgFeedLike.Visibility = ViewStates.Invisible;
					}
					else
					{
						holder.imgFeedLike.Visibility = ViewStates.Visible;
						holder.imgFeedLike.SetImageResource(Resource.Drawable.TrustFlowLikeSelectedIcon);
					}
					holder.txtFeedLike.Text = "Unlike";
				}
				else
				{
					holder.imgFeedLike.Visibility = ViewStates.Visible;
					if (story.trustFlowCreditable)
					{
						holder.imgFeedLike.SetImageResource(Resource.Drawable.TrustFlowLikeIcon);
					}
					else
					{
						holder.imgFeedLike.SetImageResource(Resource.Drawable.TrustFlowLikeSelectedIcon);
					}
					holder.txtFeedLike.Text = "Like";
				}
			}
		
			if (!visitorStatus.canComment)
			{
				holder.btnFeedComment.Visibility = ViewStates.Gone;
			}
			else
			{
				holder.btnFeedComment.Visibility = ViewStates.Visible;
			}

			if (!visitorStatus.canRepost)
			{
				holder.btnFeedShare.Visibility = ViewStates.Gone;
			}
			else
			{
				holder.btnFeedShare.Visibility = ViewStates.Visible;
			}

			// Counts below 1, including negatives, hide the label; 1 uses the singular string;
			// larger counts prefix the number, so 4 gives "4 " plus the plural string.
			if (story.likeCount < 1)
			{
				holder.txtLikeNum.Visibility = ViewStates.Gone;
			}
			else if (story.likeCount == 1)
			{
				holder.txtLikeNum.Visibility = ViewStates.Visible;
				holder.txtLikeNum.Text = Application.Context.GetString(Resource.String.TrustFlowOneLove);
			}
			else
			{
				holder.txtLikeNum.Visibility = ViewStates.Visible;
				holder.txtLikeNum.Text = story.likeCount + " " + Application.Context.GetString(Resource.String.TrustFlowLoves);
			}

			// Unlike the like label, only exactly 0 hides the comment label; 1 uses the singular
			// string and anything else the number plus the plural string.
			if (story.commentCount == 0)
			{
				holder.txtCommentNum.Visibility = ViewStates.Gone;
			}
			else if (story.commentCount == 1)
			{
				holder.txtCommentNum.Visibility = ViewStates.Visible;
				holder.txtCommentNum.Text = Application.Context.GetString(Resource.String.TrustFlowOneComment);
			}
			else
			{
				holder.txtCommentNum.Visibility = ViewStates.Visible;
				holder.txtCommentNum.Text = story.commentCount + " " + Application.Context.GetString(Resource.String.TrustFlowComments); ;
			}
		}
		
		/// <summary>
		/// Binds one avatar: ring and trust bar, photo and power level. Progress indicators are
		/// made Invisible rather than Gone, so the avatar keeps its size whether they show or not.
		/// </summary>
		public static void BindUserProfileImageData(UserInfoViewHolder holder, FanFeedStorySummary story)
		{
			// Read from preferences on each call because this method is static and cannot use the
			// adapter's own visitorUserNumber field.
			int visitorUserNumber = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);
			var storyUserNumber = story.userinfo.userNumber;

			// Both indicators are hidden on the visitor's own stories and when the percentage is
			// zero.
			if (visitorUserNumber == storyUserNumber || story.userinfo.TrustLoopPercentage == 0)
			{
				holder.ringProgressView.Visibility = ViewStates.Invisible;
			}
			else
			{
				holder.ringProgressView.Visibility = ViewStates.Visible;
		        holder.ringProgressView.SetPercent((float)story.userinfo.TrustLoopPercentage);
			}

			if (visitorUserNumber == storyUserNumber || story.userinfo.TrustBarPercentage == 0)
			{
                holder.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
			}
			else
			{
                holder.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                holder.trustBuiltProgressBar.SetProgress((float)story.userinfo.TrustBarPercentage);
			}

			// The image view's Tag remembers the URL already loading or loaded. A new URL cancels
			// the holder's previous task before starting another, so a late result for an old row
			// cannot overwrite the new picture.
			string imageTag = (string)holder.imgUserProfile.Tag;
			string profilePhotoUrl = story.userinfo.profilePhotos[50];
			if (string.IsNullOrEmpty(imageTag) || imageTag != profilePhotoUrl)
			{
				if (holder.changeDefinedUserImageTask != null)
				{
					holder.changeDefinedUserImageTask.Cancel(true);
				}
				holder.changeDefinedUserImageTask = new ChangeDefinedUserImageTask(profilePhotoUrl, holder.imgUserProfile);
				holder.changeDefinedUserImageTask.Execute();
				holder.imgUserProfile.Tag = profilePhotoUrl;
			}
			
			TrustFlowUserImageUtility.SetPowerLevel(holder.imgPowerUserLevel, story.userinfo.powerLevel);
		}

		/// <summary>
		/// Asks the server for the post rate limit before opening the status composer. Only a
		/// successful check that reports the limit reached redirects; a failed check still lets the
		/// user post. The composer is started for a result under TrustFlowStatusPostRequestCode.
		/// </summary>
		private async void StatusButtonOnClick(object sender, EventArgs e)
		{
		    DailyLimitHandlerResult dailyLimit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Post);
		    if (dailyLimit.Success && dailyLimit.ActionReachLimit)
		    {
		        TrustFlowUtility.RedirectToDailyLimitActivity(activity, dailyLimit, 1);
		    }
		    else
		        activity.StartActivityForResult(new Intent(activity, typeof(PostStatusActivity)), TrustFlowStatusPostRequestCode);
		}

		/// <summary>
		/// Opens the earnings web page from the page-wide link result, not from the slider's
		/// position.
		/// </summary>
		private void PhotoButtonOnClick(object sender, EventArgs e)
		{
			// start earnings slider webview
			activity.StartActivity(new Intent(activity, typeof(EarningsWebViewActivity)).PutExtra("URL", TrustFlowProfilePageActivity.linkResult.EarningsSliderURL));
		}


		/// <summary>
		/// Fires when the user lifts a finger from the slider and opens the earnings page with the
		/// metal level chosen from where the thumb stopped.
		/// </summary>
		private void EarningsSliderOnSlide(object sender, SeekBar.StopTrackingTouchEventArgs e)
		{
			activity.StartActivity(new Intent(activity, typeof(EarningsWebViewActivity)).PutExtra("URL", calculateEarningsSliderMetalLevelFromSlide(sender)));
		}

		/// <summary>
		/// Rewrites one character of the earnings URL. "DisplaySelectedMetal%3d" is 23 characters
		/// long, so indx + 23 is the character right after the marker, which becomes 0 to 3 by
		/// slider progress. Example: progress 70 is above 66 but not above 95, so it becomes '2';
		/// progress 33 gives '0'. The URL must contain the marker.
		/// </summary>
		private string calculateEarningsSliderMetalLevelFromSlide(object sender)
		{
			var theSender = (SeekBar)sender;
			var originalStr = TrustFlowProfilePageActivity.linkResult.EarningsSliderURL;
			var indx = originalStr.IndexOf("DisplaySelectedMetal%3d", StringComparison.InvariantCulture);
			var sb = new StringBuilder(originalStr);
			if (theSender.Progress > 95) { sb[indx + 23] = '3'; }
			else if (theSender.Progress > 66) { sb[indx + 23] = '2'; }
			else if (theSender.Progress > 33) { sb[indx + 23] = '1'; }
			else { sb[indx + 23] = '0'; }
			return sb.ToString();
		}

		/// <summary>
		/// Fewer than six approved listings stops here with a non-cancelable dialog. Otherwise the
		/// list rate limit is checked the same way as for posts before the listing screen opens.
		/// </summary>
		private async void ListButtonOnClick(object sender, EventArgs e)
		{
			if(TrustFlowProfilePageActivity.linkResult.NumApprovedListings < 6)
			{
				AlertDialog.Builder builder = new AlertDialog.Builder(activity);
				AlertDialog alert = builder.Create();
				alert.SetTitle("Blacklisted");
				alert.SetMessage("You are blacklisted due to previous rejected listings.");
				alert.SetCancelable(false);
				alert.SetButton("OK", (c, ev) =>
				{
					alert.Cancel();
				});
				alert.Show();
				return;
			}

            DailyLimitHandlerResult dailyLimit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.List);
            if (dailyLimit.Success && dailyLimit.ActionReachLimit)
            {
                TrustFlowUtility.RedirectToDailyLimitActivity(activity,dailyLimit, 2);
            }
            else
                activity.StartActivity(new Intent(activity, typeof(ProductListingSellProductActivity)));
        }

		/// <summary>
		/// Both handlers read the owner number fresh from the header item and pass it to the next
		/// screen.
		/// </summary>
		private void MessageButtonOnClick(object sender, EventArgs e)
		{
			activity.StartActivity(new Intent(activity, typeof(ComposeMsgActivity)).PutExtra("MarketUserNumber", profileItems[0].UserInfo.userInfo.userNumber));
		}

		private void TrustBuiltBarOnClick(object sender, EventArgs e)
		{
			activity.StartActivity(new Intent(activity, typeof(TrustFlowTrustBuiltHistoryPage)).PutExtra("ProfileOwnerUserNumber", profileItems[0].UserInfo.userInfo.userNumber));
		}

		/// <summary>
		/// Wires every header control once per inflated header. Handlers that change the filter or
		/// toasters update shared adapter state and call NotifyDataSetChanged, so the change
		/// reaches every row.
		/// </summary>
		private void HandleUserInfoSectionButtonClickAction(TrustFlowProfileItemViewHolder holder)
		{
			holder.btnStatus.Click += StatusButtonOnClick;
			holder.btnPhoto.Click += PhotoButtonOnClick;
			holder.btnList.Click += ListButtonOnClick;
			holder.earningSlider.StopTrackingTouch += EarningsSliderOnSlide;
			holder.sectionDailyLimit.Click += delegate {
				activity.StartActivity(new Intent(activity, typeof(EarningsWebViewActivity)).PutExtra("URL", TrustFlowProfilePageActivity.linkResult.DailyGoalsURL));
			};
			// Sends fan action 1 for the profile owner. On success the label flips between its two
			// texts without reloading the relationship from the server. On an error, an empty
			// result object stands in so the success check below still has something to read, and
			// a network toast is shown.
			holder.btnBecomeFan.Click += async (object sender, EventArgs e) =>
			{
				FollowUserHandlerResult result;
				try
				{
					result = await new UserInfoGetter().fanAction(profileItems[0].UserInfo.userInfo.userNumber, 1, MainActivity.authentication);
				}
				catch (Exception ex)
				{
					result = new FollowUserHandlerResult();
					Android.Util.Log.Debug("TrustFlowProfilePageActivty", ex.Message);
				}

				if (result.success)
				{
					if (holder.txtBecomeFan.Text == "You're fan")
					{
						holder.txtBecomeFan.Text = "Become a fan";
					}
					else
					{
						holder.txtBecomeFan.Text = "You're fan";
					}
				}
				else
				{
					Toast.MakeText(activity, "Network error, please try again", ToastLength.Long).Show();
				}
			};
			holder.btnMessage.Click += MessageButtonOnClick;
			holder.trustBuiltBar.Click += TrustBuiltBarOnClick;

			// The lambda captures this header's holder so the handler can change its icon after
			// the server replies.
			holder.imgTopUser.Click += (object sender, EventArgs e) =>
			{
				TopUserButtonOnClick(holder);
			};

			// Builds a new pop-up menu on every tap. The friend-category item closes it and opens
			// that screen; the logout item only closes the menu.
			holder.btnMore.Click += (object sender, EventArgs e) => 
			{

				var popupView = activity.LayoutInflater.Inflate(Resource.Layout.moreitem, null);
				var pwMore = new PopupWindow(popupView, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
				var friendCategory = (TextView)popupView.FindViewById(Resource.Id.txtFriendCategory);
				var logout = (TextView)popupView.FindViewById(Resource.Id.txtLogout);
				friendCategory.Click += (object sender2, EventArgs e2) => {
					pwMore.Dismiss();
					activity.StartActivity(new Intent(activity, typeof(FriendCategoryActivity)));
				};
				logout.Click += (object sender2, EventArgs e2) => {
					if (pwMore != null && pwMore.IsShowing)
					{
						pwMore.Dismiss();
					}
				};
				// A background drawable is set so that, together with OutsideTouchable, a tap
				// outside the pop-up dismisses it.
				pwMore.SetBackgroundDrawable(new BitmapDrawable());
				pwMore.OutsideTouchable = true;
				pwMore.ShowAsDropDown(holder.btnMore, 8, 8);
			};

			// Switches to the bid/buy lane. It swaps which filter views look selected, sets
			// filterIsAll to false, and redraws only after the reload finishes, so the list never
			// draws half-replaced data.
			holder.btnBuyDisable.Click += async (object sender, EventArgs e) => 
			{
				holder.btnAll.Visibility = ViewStates.Gone;
				holder.btnAllDisable.Visibility = ViewStates.Visible;
				holder.btnBuyDisable.Visibility = ViewStates.Gone;
				holder.btnBuy.Visibility = ViewStates.Visible;
				filterIsAll = false;
				await LoadNewsFeed(TrustFlowDisplayLane.BidBuy);
				NotifyDataSetChanged();
			};

			// Switches back to the All lane; mirrors the bid/buy handler and the link in
			// HandleEmptyFeedLoading.
			holder.btnAllDisable.Click += async (object sender, EventArgs e) => 
			{
				holder.btnBuy.Visibility = ViewStates.Gone;
				holder.btnBuyDisable.Visibility = ViewStates.Visible;
				holder.btnAllDisable.Visibility = ViewStates.Gone;
				holder.btnAll.Visibility = ViewStates.Visible;
				filterIsAll = true;
				await LoadNewsFeed(TrustFlowDisplayLane.All);
				NotifyDataSetChanged();
			};

			// Clearing the shared toaster list makes the next header bind take the empty path and
			// hide every toaster section.
			holder.btnLowerToaster.Click += (object sender, EventArgs e) => 
			{
				toasters.Clear();
				NotifyDataSetChanged();
			};
		}

		/// <summary>
		/// Fetches the first page of the chosen lane for the profile owner and replaces every feed
		/// item while keeping the header at index 0. A null result or null stories removes the feed
		/// items, leaving only the header. Callers must call NotifyDataSetChanged afterwards.
		/// </summary>
		private async Task LoadNewsFeed(TrustFlowDisplayLane displayLane)
		{
			ProgressDialog progressDialog = Utilities.BuildProgressDialog(activity, "Loading stories...");
			var feedResult = await WebDataRequest.GetTrustFlowNewsFeed(profileOwnerUserNumber, displayLane, 0);
			if ((feedResult != null) && (feedResult.stories != null))
			{
				// Every story gets the same visitorStatuses dictionary from the result, because
				// BindVisitorStatusData and the click handlers look up each story's status there
				// by its id.
				List<FanFeedStorySummary> list = new List<FanFeedStorySummary>(feedResult.stories);
				((TrustFlowProfilePageActivity)activity).olderStoryURL = feedResult.olderStoryURL;
				profileItems.RemoveAll(item => item.ProfileItemType == TrustFlowProfileItem.TrustFlowProfileItemType.Feed);
				foreach (var item in list)
				{
					item.visitorStatuses = feedResult.visitorStatuses;
					profileItems.Add(new TrustFlowProfileItem(item));
				}

				// A landing is recorded only for non-specific visits and only when there is a
				// first story to report.
				if(!TrustFlowProfilePageActivity.isSpecificProfileVisit && feedResult.stories.Length > 0)
                    new WebDataRequestHandler().RecordTrustFlowProfileLanding(feedResult.stories[0].storyID, profileOwnerUserNumber, profileItems[0].UserInfo.BufferEntryID, profileItems[0].UserInfo.SessionDateTicks, MainActivity.authentication);
			}
			else
			{
				profileItems.RemoveAll(item => item.ProfileItemType == TrustFlowProfileItem.TrustFlowProfileItemType.Feed);
			}		
			progressDialog.Dismiss();
		}

		/// <summary>
		/// Wires feed-row controls once per inflated feed view. Most handlers are shared methods
		/// that find their story from the position tag GetView sets on the sender.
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
			holder.txtEmpowrface.Click += EmpowrfaceOnClick;
			holder.txtCashOutLearnMore.Click += CashOutLearnMoreTextOnClick;
			holder.btnCommunityBecomeFan.Click += CommunityBecomeFanButtonOnClick;
			// This image uses a keyed tag for its position, because its plain Tag holds the loaded
			// picture's URL.
			holder.imgCommunityProfile.Click += async (object sender, EventArgs e) => 
			{
				int position = (int)((ImageView)sender).GetTag(Resource.Id.helperviewid);
				await TrustFlowUtility.RedirectToUserProfilePage(activity, profileItems[position].FeedStory.communityUserNumber);
			};
			holder.txtCommunityName.Click += async (object sender, EventArgs e) => 
			{
				int position = (int)((TextView)sender).Tag;
				await TrustFlowUtility.RedirectToUserProfilePage(activity, profileItems[position].FeedStory.communityUserNumber);
			};
		}
		/// <summary>
		/// Settles header sections in order: action buttons, fan/message and trust bar, filter bar,
		/// then the share and purchase remainders. The share remainder is converted to decimal to
		/// match the remainder method's parameter.
		/// </summary>
		private void HandleUserInfoSectionVisibility(TrustFlowProfileItemViewHolder holder, TrustFlowUserProfileInfo userProfileInfo)
		{
			HandleSocialActionButtonsSectionVisibility(holder, userProfileInfo);
			HandleUserInfoComponentsVisiblity(holder, userProfileInfo);
			if (userProfileInfo.FilterBarProgress.ShowFilterBar)
			{
				holder.sectionFilter.Visibility = ViewStates.Visible;
				holder.btnMore.Visibility = userProfileInfo.FilterBarProgress.ShowFilterBarMore ? ViewStates.Visible : ViewStates.Gone;
 			}
			else
			{				
				holder.sectionFilter.Visibility = ViewStates.Gone;
			}
			
			HandleTrustLoopProgressSection(holder, (decimal)userProfileInfo.ShareRemainder,
									userProfileInfo.PurchaseRemainder,
									userProfileInfo.ActivityRemainderShown);

		}
		/// <summary>
		/// Opens the media of a standard story: a video in an external viewer, several images in
		/// the story detail screen, or one image zoomed. When a quoted story exists, its video and
		/// attachments are used instead of the outer story's.
		/// </summary>
		private void InnerStoryContainerOnClick(object sender, EventArgs e)
		{
			int position = (int)(((RelativeLayout)sender).Tag);
			var story = profileItems[position].FeedStory;

			if(Enum.IsDefined(typeof(OneLayerStory), (int)story.storyType) ||
			   Enum.IsDefined(typeof(TwoLayerStory), (int)story.storyType))
			{
				string videoUrl = story.quotedStory != null ? story.quotedStory.videoAddress : story.videoAddress;
				FanFeedStorySummaryAttachment[] imagePath = story.quotedStory != null ? story.quotedStory.attachments : story.attachments;

				if (!string.IsNullOrEmpty(videoUrl))
				{
					activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(videoUrl)));
				}
				else if (imagePath != null && imagePath.Length > 0)
				{
					if (imagePath.Length > 1)
					{
						// StoryDetailActivity reads the story from this static field, so it must
						// be set before the activity starts.
						TrustFlowUserInfoDownloader.CurrentStory = NewsFeedUtilities.ConvertFanFeedSummaryToStory(story, story.visitorStatuses);
						activity.StartActivity(new Intent(activity, typeof(StoryDetailActivity)));
					}
					else if (imagePath.Length == 1)
					{
                        Intent intent = new Intent(activity, typeof(ZoomInActivity));
						// ZoomInActivity receives a one-element string array joining URL, width
						// and height with '&'; for a URL u with 640x480 the element is
						// "u&640&480".
						string[] url = { imagePath[0].thumbnailURL + "&" + imagePath[0].thumbnailWidth + "&" + imagePath[0].thumbnailHeight };
						intent.PutExtra("URL", url);
						activity.StartActivity(intent);
					}
				}
			}
		}

		/// <summary>
		/// Sends fan action 1 for the community account of the tapped story and logs any error;
		/// nothing on screen changes afterwards. The cast to TextView works for the Button because
		/// Android's Button extends TextView.
		/// </summary>
		private async void CommunityBecomeFanButtonOnClick(object sender, EventArgs e)
		{
			int position = (int)((TextView)sender).Tag;
			try
			{
				await new UserInfoGetter().fanAction(profileItems[position].FeedStory.communityUserNumber, 1, MainActivity.authentication);
			}
			catch (Exception ex)
			{
				Android.Util.Log.Error("Velsavo.Android", ex.Message);
			}
		}

		/// <summary>
		/// The learn-more link is URL-decoded before being handed to the video player.
		/// </summary>
		private void CashOutLearnMoreTextOnClick(object sender, EventArgs e)
		{
			var textView = sender as TextView;

			var story = profileItems[(int)textView.Tag].FeedStory;
			activity.StartActivity(new Intent(activity, typeof(VideoPlayerActivity)).PutExtra("VideoURL", System.Net.WebUtility.UrlDecode(story.cashOutStoryLearnMoreLink)));
		}

		/// <summary>
		/// Searches the fixed topic "empowrface". A WebException becomes an empty result, and an
		/// unsuccessful result does nothing. A successful search with no stories shows a dialog;
		/// otherwise the result is handed over through a static field and the similar-stories
		/// screen opens with the "Search" source.
		/// </summary>
		private async void EmpowrfaceOnClick(object sender, EventArgs e)
		{
			var topic = "empowrface";
			HashtagSearchHandlerResult response;
			try
			{
				response = await new FeedbackUploader().searchForTopic(topic, MainActivity.authentication);
			}
			catch (WebException)
			{
				response = new HashtagSearchHandlerResult();
			}

			if (response.Success)
			{
				if ((response.StorySummaries == null) || (response.StorySummaries.Count == 0))
				{
					AlertDialog.Builder builder = new AlertDialog.Builder(activity);
					AlertDialog alert = builder.Create();
					alert.SetTitle(activity.GetString(Resource.String.TrustFlowOops));
					alert.SetMessage(activity.GetString(Resource.String.TrustFlowNoStoryAbout) + " " + topic + activity.GetString(Resource.String.TrustFlowBeTheFirst));
					alert.SetCancelable(false);
					alert.SetButton(activity.GetString(Resource.String.TrustFlowOK), (c, ev) =>
					{
						alert.Cancel();
					});
					alert.Show();


				}
				else
				{
					// SimilarStoriesActivity reads the search result from this static property, so
					// it is set before the activity starts.
					SearchActivity.HashtagSearchResult = response;
					Intent intent = new Intent(activity, typeof(SimilarStoriesActivity));
					intent.PutExtra("Source", "Search");
					activity.StartActivity(intent);
				}
			}
		}

		/// <summary>
		/// Opens the marketplace item of a providing story. For these types the listing comes from
		/// the quoted story when there is one, otherwise from the story itself. A story without a
		/// listing does nothing.
		/// </summary>
		private void ProvideInfoStoryContainerOnClick(object sender, EventArgs e)
		{
			int position = (int)(((RelativeLayout)sender).Tag);
			var story = profileItems[position].FeedStory;
			if (Enum.IsDefined(typeof(OneLayerProvide), (int)story.storyType) ||
				Enum.IsDefined(typeof(TwoLayerProvide), (int)story.storyType))
			{
				// Inside this branch the condition always holds, so this picks the quoted story's
				// listing when a quoted story exists, else the story's own.
				providingStoryResult result = Enum.IsDefined(typeof(OneLayerProvide), (int)story.storyType) ||
											   Enum.IsDefined(typeof(TwoLayerProvide), (int)story.storyType) ?
											   (story.quotedStory != null ? story.quotedStory.provideStoryResult : story.provideStoryResult) :
											   story.provideStoryResult;

				if (result == null)
					return;

				activity.StartActivity(new Intent(activity, typeof(MarketplaceItemActivity))
					.PutExtra("EncodedListingID", result.EncodedListingID).PutExtra("fbreferrer", result.fbreferrer));
			}
		}

		/// <summary>
		/// Controls the status/action bar. The list button, its separator and the daily-limit
		/// section share one flag. Each of the four progress strips is 48 dp wide scaled by its
		/// limit percentage, so a value of 0.5 gives half of 48 dp in pixels.
		/// </summary>
		private void HandleSocialActionButtonsSectionVisibility(TrustFlowProfileItemViewHolder holder, TrustFlowUserProfileInfo userProfileInfo)
		{
			if (userProfileInfo.StatusBarProgress.ShowStatusBar)
			{
				holder.actionButtonsSection.Visibility = ViewStates.Visible;
				holder.btnList.Visibility = userProfileInfo.StatusBarProgress.ShowStatusBarList ? ViewStates.Visible : ViewStates.Gone;
				holder.seperatorList.Visibility = userProfileInfo.StatusBarProgress.ShowStatusBarList ? ViewStates.Visible : ViewStates.Gone;
				holder.sectionDailyLimit.Visibility = userProfileInfo.StatusBarProgress.ShowStatusBarList ? ViewStates.Visible : ViewStates.Gone;

				var paramsBid = new LinearLayout.LayoutParams((int)(Utilities.DpToPx(48) * TrustFlowUserInfoDownloader.BidLimitPercentage), LinearLayout.LayoutParams.MatchParent);
				holder.txtProgressBid.LayoutParameters = paramsBid;
				var paramsList = new LinearLayout.LayoutParams((int)(Utilities.DpToPx(48) * TrustFlowUserInfoDownloader.ListLimitPercentage), LinearLayout.LayoutParams.MatchParent);
				holder.txtProgressList.LayoutParameters = paramsList;
				var paramsPost = new LinearLayout.LayoutParams((int)(Utilities.DpToPx(48) * TrustFlowUserInfoDownloader.PostLimitPercentage), LinearLayout.LayoutParams.MatchParent);
				holder.txtProgressPost.LayoutParameters = paramsPost;
				var paramsShare = new LinearLayout.LayoutParams((int)(Utilities.DpToPx(48) * TrustFlowUserInfoDownloader.ShareLimitPercentage), LinearLayout.LayoutParams.MatchParent);
				holder.txtProgressShare.LayoutParameters = paramsShare;
			}
			else
			{
				holder.actionButtonsSection.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Invisible rather than Gone keeps the fan and message buttons' space, so the header
		/// layout does not shift when they are hidden. The trust bar, its title and the duration
		/// text appear only for a non-zero trust bar percentage.
		/// </summary>
		private void HandleUserInfoComponentsVisiblity(TrustFlowProfileItemViewHolder holder, TrustFlowUserProfileInfo userProfileInfo)
		{
			if (userProfileInfo.SocialActionsProgress.ShowSocialActions)
			{
				holder.btnBecomeFan.Visibility = ViewStates.Visible;

				if (userProfileInfo.userInfo.relationshipStatus.followedByVisitor)
				{
					holder.txtBecomeFan.Text = "You're fan";
				}
				else
				{
					holder.txtBecomeFan.Text = "Become a fan";
				}

				holder.btnMessage.Visibility = ViewStates.Visible;
			}
			else
			{
				holder.btnBecomeFan.Visibility = ViewStates.Invisible;
				holder.btnMessage.Visibility = ViewStates.Invisible;
			}

			if (userProfileInfo.userInfo.TrustBarPercentage != 0)
			{
                holder.txtTrustBuilt.Visibility = ViewStates.Visible;
				holder.trustBuiltBar.Visibility = ViewStates.Visible;

                holder.trustBuiltBar.SetProgress((float)userProfileInfo.userInfo.TrustBarPercentage);
				var description = TrustFlowUtility.GetTrustDuration(userProfileInfo.TrustDate);

				// An empty duration hides the sentence but keeps its space.
				if (string.IsNullOrEmpty(description))
				{
					holder.txtTrustDesc.Visibility = ViewStates.Invisible;
				}
				else
				{
					holder.txtTrustDesc.Visibility = ViewStates.Visible;
					holder.txtTrustDesc.Text = "You've been building trust each other for " + description;
				}
			}
			else
			{
				holder.trustBuiltBar.Visibility = ViewStates.Invisible;
				holder.txtTrustDesc.Visibility = ViewStates.Invisible;
                holder.txtTrustBuilt.Visibility = ViewStates.Invisible;
			}
		}


		/// <summary>
		/// Toggles between the circle-of-trust icon and the inner remainder icons. Non-zero
		/// remainders are shown with their numbers and zero ones hidden. A purchase remainder of
		/// 12.50 is written as "$12.50" on the loop and on both filter labels.
		/// </summary>
		private void HandleTrustLoopProgressSection(TrustFlowProfileItemViewHolder holder,
									 decimal shareRemain,
									 decimal purchaseRemain,
									 bool activityRemainderShown)
		{
			if (!activityRemainderShown)
			{
				holder.sectionInnerIcon.Visibility = ViewStates.Invisible;
				holder.imgCircleOfTrust.Visibility = ViewStates.Visible;
			}
			else
			{
				holder.imgCircleOfTrust.Visibility = ViewStates.Invisible;
				holder.sectionInnerIcon.Visibility = ViewStates.Visible;
			}

			if (shareRemain != 0)
			{
				holder.imgLoopShare.Visibility = ViewStates.Visible;
				holder.txtLoopShareNum.Visibility = ViewStates.Visible;
				holder.txtLoopShareNum.Text = shareRemain.ToString();
			}
			else
			{
				holder.imgLoopShare.Visibility = ViewStates.Gone;
				holder.txtLoopShareNum.Visibility = ViewStates.Gone;
			}

			if (purchaseRemain != 0)
			{
				holder.imgLoopBuy.Visibility = ViewStates.Visible;
				holder.txtLoopBuyAmount.Visibility = ViewStates.Visible;
				holder.txtLoopBuyAmount.Text = "$" + purchaseRemain.ToString();
				holder.txtBuyAmountFilter.Text = "$" + purchaseRemain.ToString();
				holder.txtBuyDisableAmountFitler.Text = "$" + purchaseRemain.ToString();
			}
			else
			{
				holder.imgLoopBuy.Visibility = ViewStates.Gone;
				holder.txtLoopBuyAmount.Visibility = ViewStates.Gone;
				holder.txtBuyAmountFilter.Visibility = ViewStates.Gone;
				holder.txtBuyDisableAmountFitler.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Restarts the picture download only when the view's URL tag differs from the requested
		/// URL, cancelling the passed task first. The tag is then set to the new URL, so a rebind
		/// with the same URL does nothing.
		/// </summary>
		public static void LoadUserImage(ImageView userImage, ChangeDefinedUserImageTask userImageTask, string profileImageUrl)
		{
			string imageTag = (string)userImage.Tag;
			if (string.IsNullOrEmpty(imageTag) || imageTag != profileImageUrl)
			{
				if (userImageTask != null)
				{
					userImageTask.Cancel(true);
				}
				userImageTask = new ChangeDefinedUserImageTask(profileImageUrl, userImage);
				userImageTask.Execute();
				userImage.Tag = profileImageUrl;
			}
		}

		/// <summary>
		/// Addresses under 25 characters are returned unchanged. Longer ones are broken after the
		/// last comma: everything up to and including the comma, a newline, then the rest with any
		/// leading space kept. With no comma, LastIndexOf gives -1 and the result is a newline
		/// followed by the whole address.
		/// </summary>
		private static string GetLocationText(string addressDescription)
		{
			if (addressDescription.Length < 25)
			{
				return addressDescription;
			}

			var splitIndex = addressDescription.LastIndexOf(',');
			return addressDescription.Substring(0, splitIndex + 1) + "\n" + addressDescription.Substring(splitIndex + 1);
		}

		/// <summary>
		/// Called after a status or photo post. It replaces every toaster with one toaster of ID 18
		/// whose text depends on whether a photo was posted and whether the loop is already at 100
		/// percent. It then reports the toaster status and redraws so the header shows it.
		/// </summary>
		public void HandleStatusPostCallback(bool isPhotoPosted = false)
		{
		    toasters.Clear();
		    if(profileItems[0].UserInfo.userInfo.TrustLoopPercentage == 100)
		    {
                if (isPhotoPosted)
                    toasters.Add(new TrustFlowToaster(18, "<p>Your photo has been posted.</p><p>Now click right.</p>"));
                else
                    toasters.Add(new TrustFlowToaster(18, "<p>Your status update has been posted.</p><p>Now click right.</p>"));
		    }
            else
		    {
                if (isPhotoPosted)
                    toasters.Add(new TrustFlowToaster(18, "<p>Your photo has been posted.</p><p>Now close the loop, then click right.</p>"));
                else
                    toasters.Add(new TrustFlowToaster(18, "<p>Your status update has been posted.</p><p>Now close the loop, then click right.</p>"));
            }

		    // currentToasterType still holds the type from the last header bind here, since it
		    // changes only when NotifyDataSetChanged below rebinds the header.
		    UpdateToasterStatus();         
			NotifyDataSetChanged();
		}
		/// <summary>
		/// Toggles the profile owner as a top user. Removing swaps the icon and frees one slot on
		/// success; adding is tried only while slots remain, and on success the server's remaining
		/// capacity replaces the local count. Any feedback text is shown as a toast. IsTop25 is set
		/// to the new state once the call returns, whatever status came back.
		/// </summary>
		private async void TopUserButtonOnClick(TrustFlowProfileItemViewHolder holder)
		{
			if (profileItems[0].UserInfo.IsTop25)
			{
				var removeTopUserResult = await new WebDataRequestHandler().UpdateFavoriteStatus(profileItems[0].UserInfo.userInfo.userNumber,
																								"RemoveFavorite",
																								MainActivity.authentication);
				if (removeTopUserResult.ActionStatus == TrustFlowUserFavoriteActionStatus.RemoveSuccess)
				{
					holder.imgTopUser.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.not_top_user_icon));
					topUserRemianCount++;
				}
				if (!string.IsNullOrEmpty(removeTopUserResult.FeedBackString))
				{
					Toast.MakeText(activity, removeTopUserResult.FeedBackString, ToastLength.Short).Show();
				}
				profileItems[0].UserInfo.IsTop25 = false;
			}
			else
			{
				if (topUserRemianCount > 0)
				{
					var addTopUserResult = await new WebDataRequestHandler().UpdateFavoriteStatus(profileItems[0].UserInfo.userInfo.userNumber,
																									"AddFavorite",
																									MainActivity.authentication);
					if (addTopUserResult == null)
					{
						Toast.MakeText(activity, "Network Error, Unable to add this user to favorite", ToastLength.Short).Show();
						return;
					}
					if (addTopUserResult.ActionStatus == TrustFlowUserFavoriteActionStatus.AddSuccess)
					{
						holder.imgTopUser.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.top_user_icon));
						topUserRemianCount = addTopUserResult.RemainingCapacity;
					}
					if (!string.IsNullOrEmpty(addTopUserResult.FeedBackString))
					{
						Toast.MakeText(activity, addTopUserResult.FeedBackString, ToastLength.Short).Show();
					}
					profileItems[0].UserInfo.IsTop25 = true;
				}
			}
		}

		/// <summary>
		/// Checks the share rate limit, then likes or unlikes the tagged story. The local count and
		/// liked flag change right after the request returns, before its success is checked. On
		/// success it bumps the page's action counters, refreshes trust progress from the server
		/// and drops the first toaster. The list is redrawn either way; after an intro or swipe
		/// toaster the page scrolls back to the top.
		/// </summary>
		private async void LikeButtonOnClick(object sender, EventArgs e)
		{
		    DailyLimitHandlerResult dailyLimit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Share);
		    if (dailyLimit.Success && dailyLimit.ActionReachLimit)
		    {
		        TrustFlowUtility.RedirectToDailyLimitActivity(activity, dailyLimit, 0);
		        return;
		    }

			int position = (int)(((RelativeLayout)sender).Tag);
			FanFeedStorySummary story = profileItems[position].FeedStory;
			FanFeedStoryVisitorStatus visitorStatus = story.visitorStatuses[story.storyID];
			FanFeedStoryLikeHandlerResult response = new FanFeedStoryLikeHandlerResult();
			if (visitorStatus.liked)
			{
				 // Example: a liked story with 3 likes calls its unlike URL, drops to 2 and
				 // becomes unliked; the next tap uses the like URL.
				 response = await new StoryLiker().LikeAStory(visitorStatus.unlikeURL, MainActivity.authentication);	
				story.likeCount--;
				visitorStatus.liked = false;
			}
			else
			{
				 response = await new StoryLiker().LikeAStory(visitorStatus.likeURL, MainActivity.authentication);
				story.likeCount++;
				visitorStatus.liked = true;
			}

			if (response != null && response.success)
			{
				TrustFlowUserInfoDownloader.ShareActionsTaken++;
				TrustFlowProfilePageActivity.NumOfActions++;
				SendTrustFlowStatusUpdateRequest();
				if (toasters.Count > 0)
					toasters.RemoveAt(0);
			}


			NotifyDataSetChanged();

			if (currentToasterType == TrustFlowToasterType.LikePostsIntroToaster1 ||
				currentToasterType == TrustFlowToasterType.LikePostsIntroToaster2 ||
				currentToasterType == TrustFlowToasterType.LikePostsIntroToaster3 ||
				currentToasterType == TrustFlowToasterType.SwipeIntroToaster1 ||
				currentToasterType == TrustFlowToasterType.SwipeIntroToaster2 ||				
				currentToasterType == TrustFlowToasterType.IntroCompleteIntroToaster)
			{
				((TrustFlowProfilePageActivity)activity).ScrollToTop();
			}
		}
		
		/// <summary>
		/// Checks the share rate limit, drops the first toaster, then opens the comment screen with
		/// the story's comment and like URLs, the permission and both counts as strings.
		/// </summary>
		private async void CommentButtonOnClick(object sender, EventArgs e)
		{
            DailyLimitHandlerResult dailyLimit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Share);
		    if (dailyLimit.Success && dailyLimit.ActionReachLimit)
		    {
		        TrustFlowUtility.RedirectToDailyLimitActivity(activity, dailyLimit, 0);
		        return;
		    }

            if (toasters.Count > 0)
				toasters.RemoveAt(0);
			int position = (int)(((RelativeLayout)sender).Tag);
			FanFeedStorySummary story = profileItems[position].FeedStory;
			FanFeedStoryVisitorStatus visitorStatus = story.visitorStatuses[story.storyID];			 		
			activity.StartActivity(new Intent(activity, typeof(CommentActivity))
								.PutExtra("CommentURL", visitorStatus.commentURL)
								.PutExtra("CommentListURL", story.commentListURL)
								.PutExtra("CanComment", visitorStatus.canComment.ToString())
								.PutExtra("LikeListURL", story.likeListURL)
								.PutExtra("NumOfLike", story.likeCount.ToString())
								.PutExtra("NumOfComment", story.commentCount.ToString())
	                            .PutExtra("CommentObject", "1"));
		}

		/// <summary>
		/// Checks the share rate limit, drops the first toaster and opens the repost screen.
		/// Standard stories send author, text and trust values plus an image: the first
		/// attachment's thumbnail, or the author's size-50 profile photo with isProfilePhoto true
		/// and the author's number. Other stories send details of the listing, taken from the story
		/// or, when it has none, from its quoted story.
		/// </summary>
		private async void ShareButtonOnClick(object sender, EventArgs e)
		{
            DailyLimitHandlerResult dailyLimit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Share);
		    if (dailyLimit.Success && dailyLimit.ActionReachLimit)
		    {
		        TrustFlowUtility.RedirectToDailyLimitActivity(activity, dailyLimit, 0);
		        return;
		    }

            if (toasters.Count > 0)
				toasters.RemoveAt(0);
			int position = (int)(((RelativeLayout)sender).Tag);
			FanFeedStorySummary story = profileItems[position].FeedStory;
			FanFeedStoryVisitorStatus visitorStatus = story.visitorStatuses[story.storyID];	
			Intent intent = new Intent(activity, typeof(RepostActivity));
			if (Enum.IsDefined(typeof(TwoLayerStory), (int)story.storyType) ||
				Enum.IsDefined(typeof(OneLayerStory), (int)story.storyType))
			{				
				intent.PutExtra("StoryCategory", activity.Resources.GetString(Resource.String.StoryStandard));
				intent.PutExtra("StoryUserName", story.userinfo.name);
				intent.PutExtra("StoryPostText", story.postText);
				intent.PutExtra("OwnerTrustLoopPercentage", (double)story.userinfo.TrustLoopPercentage);
				intent.PutExtra("OwnerTrustBuiltPercentage", (double)story.userinfo.TrustBarPercentage);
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
				var provideStoryResult = story.provideStoryResult;

				if (provideStoryResult == null && story.quotedStory != null)
				{
					provideStoryResult = story.quotedStory.provideStoryResult;
				}

				intent.PutExtra("isProfilePhoto", false);
				// Only the first listing photo is sent.
				intent.PutExtra("StoryImage", provideStoryResult.photos[0].ImageUrl);
				intent.PutExtra("StoryCategory", provideStoryResult.ProductName);
				intent.PutExtra("StoryPostText", provideStoryResult.ListingDescription);
				intent.PutExtra("StoryUserName", provideStoryResult.AuthorName);
			}
			intent.PutExtra("RepostURL", visitorStatus.repostURL);
			activity.StartActivity(intent);
		}

		/// <summary>
		/// Hands the story to the similar-stories screen through a static field before starting it
		/// for a result with request code 100.
		/// </summary>
		private void SimilarStoriesOnClick(object sender, EventArgs e)
		{
			int position = (int)(((TextView)sender).Tag);
			TrustFlowUserInfoDownloader.CurrentStory =  NewsFeedUtilities.ConvertFanFeedSummaryToStory(profileItems[position].FeedStory, 
																									   profileItems[position].FeedStory.visitorStatuses);
			activity.StartActivityForResult(new Intent(activity, typeof(SimilarStoriesActivity)).PutExtra("Source", "NewsFeed"), 100);
		}

		/// <summary>
		/// The keyed tag read here holds the author's user number, set in GetView. A tap on the
		/// visitor's own avatar is ignored; any other opens that user's profile.
		/// </summary>
		private async void ImageOuterContainerOnClick(object sender, EventArgs e)
		{
			int position = (int)(((RelativeLayout)sender).GetTag(Resource.Id.helperviewid));
			if (position == visitorUserNumber)
			{
				return;
			}
			await TrustFlowUtility.RedirectToUserProfilePage(activity, position);
		}

		/// <summary>
		/// Same as the outer avatar but for the quoted author, using the inner keyed tag.
		/// </summary>
		private async void ImageInnerContainerOnClick(object sender, EventArgs e)
		{
			int position = (int)(((RelativeLayout)sender).GetTag(Resource.Id.helperviewinner));
			if (position == visitorUserNumber)
			{
				return;
			}
			await TrustFlowUtility.RedirectToUserProfilePage(activity, position);
		}

		/// <summary>
		/// Opens the same comment screen with the same extras as the comment button, without a
		/// rate-limit check and without touching toasters.
		/// </summary>
		private void CommentNumberTextOnClick(object sender, EventArgs e)
		{
			int position = (int)(((TextView)sender).Tag);
			FanFeedStorySummary story = profileItems[position].FeedStory;
			var visitorStatus = story.visitorStatuses[story.storyID];
			activity.StartActivity(new Intent(activity, typeof(CommentActivity))
								.PutExtra("CommentURL", visitorStatus.commentURL)
								.PutExtra("CommentListURL", story.commentListURL)
								.PutExtra("CanComment", visitorStatus.canComment.ToString())
								.PutExtra("LikeListURL", story.likeListURL)
								.PutExtra("NumOfLike", story.likeCount.ToString())
	                            .PutExtra("NumOfComment", story.commentCount.ToString())
	                            .PutExtra("CommentObject", "1"));
		}

		/// <summary>
		/// The like list opens only when the story has at least one like.
		/// </summary>
		private void LikeNumberTextOnClick(object sender, EventArgs e)
		{
			int position = (int)(((TextView)sender).Tag);
			FanFeedStorySummary story = profileItems[position].FeedStory;
			if (story.likeCount > 0)
			{
				activity.StartActivity(new Intent(activity, typeof(LikeListActivity)).PutExtra("Object", "1").PutExtra("LikeListURL", story.likeListURL));
			}
		}

		/// <summary>
		/// Reports the last shown toaster to the server only for the swipe intro, status
		/// confirmation, intro complete and swipe reminder types. The call's result is neither
		/// awaited nor read here.
		/// </summary>
		public void UpdateToasterStatus()
		{
			if (currentToasterType == TrustFlowToasterType.SwipeIntroToaster1 ||
				currentToasterType == TrustFlowToasterType.SwipeIntroToaster2 ||
				currentToasterType == TrustFlowToasterType.UpdateStatusConfirmationToaster ||
				currentToasterType == TrustFlowToasterType.IntroCompleteIntroToaster ||
				currentToasterType == TrustFlowToasterType.SwipeReminderToaster)
			{
				new WebDataRequestHandler().UpdateToasterStatus(MainActivity.authentication, (short)currentToasterType, profileOwnerUserNumber);
			}
		}


		/// <summary>
		/// Turns a story date into a relative label, comparing against UtcNow, so storyDate must be
		/// UTC. Each bucket uses a singular string below twice its unit and otherwise the truncated
		/// count plus the plural string. Examples: 90 minutes gives the singular hour string, 5
		/// hours gives "5 " plus hours, 20 days gives 20 / 7 = 2 weeks, 75 days gives 75 / 30 = 2
		/// months. A date in the future makes the span negative and falls into the "now" bucket.
		/// </summary>
		public static string GetFeedPostTime(DateTime storyDate)
		{
			TimeSpan ts = (DateTime.UtcNow) - storyDate;

			//show now if story occurs less than 1 minute ago 
			if (ts.TotalMinutes < 1)
			{
				return Application.Context.Resources.GetString(Resource.String.TimeNow);
			}

			//show # minutes ago if story occurs between a minute ago and an hour ago
			if (ts.TotalMinutes >= 1 && ts.TotalHours < 1)
			{
				if (ts.TotalMinutes < 2)
				{
					return Application.Context.Resources.GetString(Resource.String.GenericMinute);
				}
				else
				{
					return (int)ts.TotalMinutes + " " + Application.Context.Resources.GetString(Resource.String.GenericMinutes);
				}
			}

			//show # hours ago if story occurs between 1 hour ago and a day ago
			if (ts.TotalHours >= 1 && ts.TotalHours < 24)
			{
				if (ts.TotalHours < 2)
				{
					return Application.Context.Resources.GetString(Resource.String.GenericHour);
				}
				else
				{
					return (int)ts.TotalHours + " " + Application.Context.Resources.GetString(Resource.String.GenericHours);
				}
			}

			//show # days ago if story occurs between 1 day ago and a week ago
			if (ts.TotalDays >= 1 && ts.TotalDays < 7)
			{
				if (ts.TotalDays < 2)
				{
					return Application.Context.Resources.GetString(Resource.String.GenericDay);
				}
				else
				{
					return (int)ts.TotalDays + " " + Application.Context.Resources.GetString(Resource.String.GenericDays);
				}
			}

			//show # weeks ago if story occurs between a week ago and a month ago
			if (ts.TotalDays >= 7 && ts.TotalDays < 30)
			{
				if (ts.TotalDays < 14)
				{
					return Application.Context.Resources.GetString(Resource.String.GenericWeek);
				}
				else
				{
					return (int)ts.TotalDays / 7 + " " + Application.Context.Resources.GetString(Resource.String.GenericWeeks);
				}
			}

			//show # months ago if story occurs between a month ago and a year ago
			if (ts.TotalDays >= 30 && ts.TotalDays < 365)
			{
				if (ts.TotalDays < 60)
				{
					return Application.Context.Resources.GetString(Resource.String.GenericMonth);
				}
				else
				{
					return (int)ts.TotalDays / 30 + " " + Application.Context.Resources.GetString(Resource.String.GenericMonths);
				}
			}

			//show # years ago if story occurs more than a year ago
			if (ts.TotalDays >= 365)
			{
				if (ts.TotalDays < 730)
				{
					return Application.Context.Resources.GetString(Resource.String.GenericYear);
				}
				else
				{
					return (int)ts.TotalDays / 365 + " " + Application.Context.Resources.GetString(Resource.String.GenericYears);
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Sends the owner's current loop percentage to the server and, on success, applies the
		/// returned progress to the list. The method is async void, so callers continue without
		/// waiting and an exception here is not returned to them.
		/// </summary>
		public async void SendTrustFlowStatusUpdateRequest()
		{
			var percentage = (double)profileItems[0].UserInfo.userInfo.TrustLoopPercentage;
			var response = await new WebDataRequestHandler().UpdateTrustFlowActionStatus(profileOwnerUserNumber, percentage);
			if (response.success)
			{
				UpdateTrustProgressStatus(response);
			}
		}

		/// <summary>
		/// Copies the server's display percentages into the header item. It also copies them into
		/// every feed story, outer or quoted, whose author is the profile owner, so those avatars'
		/// rings match the header. It then updates the header remainders, redraws and passes the
		/// next-page and mini-bar state to the host activity.
		/// </summary>
		public void UpdateTrustProgressStatus(TrustFlowStatusHandlerResult statusResult)
		{
			double loopFillingPercentageDisplay = statusResult.LoopFillingPercentageDisplay;
			double trustBarPercentageDisplay = statusResult.TrustBarPercentageDisplay;

			profileItems[0].UserInfo.userInfo.TrustBarPercentage = (decimal)trustBarPercentageDisplay;
			profileItems[0].UserInfo.userInfo.TrustLoopPercentage = (decimal)loopFillingPercentageDisplay;

			foreach (TrustFlowProfileItem myTupple in profileItems)
			{
				// Index 0 is the header and has no FeedStory, so it is skipped here.
				if (profileItems.IndexOf(myTupple) != 0)
				{
					if (myTupple.FeedStory.userinfo.userNumber == profileOwnerUserNumber)
					{
						myTupple.FeedStory.userinfo.TrustLoopPercentage = (decimal)loopFillingPercentageDisplay;
						myTupple.FeedStory.userinfo.TrustBarPercentage = (decimal)trustBarPercentageDisplay;
					}

					if (myTupple.FeedStory.quotedStory != null && myTupple.FeedStory.quotedStory.userinfo.userNumber == profileOwnerUserNumber)
					{
						myTupple.FeedStory.quotedStory.userinfo.TrustLoopPercentage = (decimal)loopFillingPercentageDisplay;
						myTupple.FeedStory.quotedStory.userinfo.TrustBarPercentage = (decimal)trustBarPercentageDisplay;
					}
				}
			}

			profileItems[0].UserInfo.ActivityRemainderShown = statusResult.ActivityRemainderShown;
			profileItems[0].UserInfo.ShareRemainder = statusResult.ShareRemainder;
			profileItems[0].UserInfo.PurchaseRemainder = statusResult.PurchaseRemainder;

			NotifyDataSetChanged();

			((TrustFlowProfilePageActivity)activity).NextPageIsSyncPage = statusResult.IsNextPageInterstitial;
			((TrustFlowProfilePageActivity)activity).NextDisplayType = statusResult.NextPageInterstitialType;
			((TrustFlowProfilePageActivity)activity).UpdateMiniBarStatus((float)statusResult.LoopFillingPercentageDisplay,
				statusResult.ShareRemainder,
				statusResult.PurchaseRemainder);
		}

		/// <summary>
		/// Only story type 116 shows the community block; every other type hides it and returns,
		/// keeping recycled rows clean. The picture is loaded with Picasso only when the plain Tag
		/// does not already hold the same URL.
		/// </summary>
		public static void BindCommunityStoryData(TrustFlowProfileItemViewHolder holder, FanFeedStorySummary story)
		{
			if (story.storyType != 116)
			{
				holder.containerCommunityStory.Visibility = ViewStates.Gone;
				return;
			}

			holder.containerCommunityStory.Visibility = ViewStates.Visible;
			holder.txtCommunityName.Text = story.communityName;
			holder.txtCommunityDescription.Text = story.communityDescription;
			holder.txtCommunityType.Text = story.communityTypeText;

			string imageTag = (string)holder.imgCommunityProfile.Tag;
			if (string.IsNullOrEmpty(imageTag) || imageTag != story.communityProfileURL)
			{
				Picasso.With(Application.Context).Load(story.communityProfileURL).Into(holder.imgCommunityProfile);
				holder.imgCommunityProfile.Tag = story.communityProfileURL;
			}

		}


		/// <summary>
		/// Only story type 132 shows the cash-out block. The question line is the author's name
		/// with the question text appended and appears only when quoted text exists. The photo
		/// appears only with a link. The #empowrface tag is always made clickable; its click goes
		/// to EmpowrfaceOnClick.
		/// </summary>
		public static void BindCashOutStoryData(TrustFlowProfileItemViewHolder holder, FanFeedStorySummary story)
		{
            if(132 != story.storyType)
	        {
	            holder.containerCashOutStory.Visibility = ViewStates.Gone;
	            return;
	        }

            holder.containerCashOutStory.Visibility = ViewStates.Visible;
			if(string.IsNullOrEmpty(story.cashOutStoryQuotedText))
			{
				holder.txtCashOutQuestion.Visibility = ViewStates.Gone;
				holder.txtCashOutQuotedText.Visibility = ViewStates.Gone;
			}
			else
			{
				holder.txtCashOutQuestion.Visibility = ViewStates.Visible;
				holder.txtCashOutQuestion.Text = TrustFlowUtility.GetUserName(story.userinfo) + story.cashOutStoryQuestionText;
				holder.txtCashOutQuotedText.Visibility = ViewStates.Visible;
				holder.txtCashOutQuotedText.Text = story.cashOutStoryQuotedText;
			}
			
			if(string.IsNullOrEmpty(story.cashOutStoryPhotoLink))
			{
				holder.imgCashOut.Visibility = ViewStates.Gone;
			}
			else
			{
				holder.imgCashOut.Visibility = ViewStates.Visible;
				LoadPictureFromUrl(holder.imgCashOut, story.cashOutStoryPhotoLink);
			}

			holder.txtCashOutLearnMore.Text = story.cashOutStoryLearnMoreText;
			holder.txtEmpowrface.TextFormatted = Html.FromHtml("<a>#empowrface</a>");
			holder.txtEmpowrface.Clickable = true;
		}

		/// <summary>
		/// Shows the listing block for stories with a listing, otherwise hides it. It sizes the
		/// first listing photo to the list width, fills the description and shipping text when
		/// present, the approval age, and either the auction price, bid label and time left or the
		/// fixed price and purchase label.
		/// </summary>
		public static void BindPurchaseStoryData(TrustFlowProfileItemViewHolder holder, FanFeedStorySummary story, int listViewWidth, Activity activity)
		{
			// For providing story types the quoted story's listing is preferred when a quoted
			// story exists; for all other types the story's own listing is used.
			providingStoryResult result = 
				Enum.IsDefined(typeof(OneLayerProvide), (int)story.storyType) ||
				Enum.IsDefined(typeof(TwoLayerProvide), (int)story.storyType) ?
				(story.quotedStory != null ? story.quotedStory.provideStoryResult : story.provideStoryResult) : 
				story.provideStoryResult;
			
			if(result == null)
			{
				holder.provideInfoLayout.Visibility = ViewStates.Gone;
				return;
			}

			holder.provideInfoLayout.Visibility = ViewStates.Visible;
			holder.ProductName.TextFormatted = Html.FromHtml("<b>" + result.ProductName + "</b>");
			holder.ProvideMultiphoto0101.Visibility = ViewStates.Visible;
			// Height keeps the photo's aspect ratio at the list width: an 800x600 photo in a
			// 1080-pixel list becomes 600 / 800 * 1080 = 810 pixels high.
			var provideImageHeight = (int)((float)result.photos[0].Height / (float)result.photos[0].Width * listViewWidth);
			var imageLayoutParams = new LinearLayout.LayoutParams(listViewWidth, provideImageHeight);
			imageLayoutParams.SetMargins(0, 10, 10, 0);
			holder.ProvidePhoto0101.LayoutParameters = imageLayoutParams;
			LoadPictureFromUrl(holder.ProvidePhoto0101, result.photos[0].ImageUrl);

			holder.ProductDescription.Visibility = ViewStates.Gone;
			holder.viewmore.Visibility = ViewStates.Gone;
			if(!string.IsNullOrEmpty(result.ListingDescription))
			{
				string productDescription = result.ListingDescription;
				holder.ProductDescription.Visibility = ViewStates.Visible;
				holder.ProductDescription.Text = productDescription;
			}

			holder.ShippingDescription.Visibility = ViewStates.Gone;
			if (!string.IsNullOrEmpty(result.ShippingDetails))
			{
				holder.ShippingDescription.Text = result.ShippingDetails;
				holder.ShippingDescription.Visibility = ViewStates.Visible;
			}

			// A negative duration shows 0 with the singular day string. Under two days, the
			// truncated count uses the singular string (1.7 gives 1). Anything longer uses the
			// plural string.
			if (result.sponsorDuration.TotalDays < 0)
			{
				holder.SponsorTime.Text = Application.Context.Resources.GetString(Resource.String.TrustFlowApproved) + " 0 " + Application.Context.Resources.GetString(Resource.String.GenericDay);
			}	
			else if (result.sponsorDuration.TotalDays < 2)
			{
				holder.SponsorTime.Text = Application.Context.Resources.GetString(Resource.String.TrustFlowApproved) + " " + ((int)result.sponsorDuration.TotalDays).ToString() + " " + Application.Context.Resources.GetString(Resource.String.GenericDay);
			}
			else
			{
				holder.SponsorTime.Text = Application.Context.Resources.GetString(Resource.String.TrustFlowApproved) + " " + ((int)result.sponsorDuration.TotalDays).ToString() + " " + Application.Context.Resources.GetString(Resource.String.GenericDays);
			}

			if (result.isAuction)
			{
				// The "n2" format gives two decimals with group separators, so 1234.5 becomes
				// "1,234.50" in an English culture.
				holder.ProductPrice.Text = Application.Context.GetString(Resource.String.TrustFlowLastBid) + result.ProposedPricePostRebate.ToString("n2");
				holder.PurchaseButton.SetText(Resource.String.GenericBid);

				var remainingTime = new StringBuilder();
				// Time left reads as days plus the hours component, e.g. "2 days, 5 hours". With
				// under one day it shows only hours, and with no whole hour only minutes. Hours
				// and Minutes are the TimeSpan's components, not totals. Exactly 1 day and 0 hours
				// gives "1 day"; 0 or 1 minutes uses the singular string.
				if (result.AuctionRemaingTime.TotalDays >= 1)
				{
					remainingTime.Append(((int)result.AuctionRemaingTime.TotalDays).ToString());
					if (result.AuctionRemaingTime.TotalDays < 2)
					{
						remainingTime.Append(" " + Application.Context.Resources.GetString(Resource.String.GenericDay));
					}
					else
					{
						remainingTime.Append(" " + Application.Context.Resources.GetString(Resource.String.GenericDays));
					}

					if (result.AuctionRemaingTime.Hours > 0)
					{
						remainingTime.Append(", ").Append(result.AuctionRemaingTime.Hours.ToString());
						if (result.AuctionRemaingTime.Hours == 1)
						{
							remainingTime.Append(" " + Application.Context.Resources.GetString(Resource.String.GenericHour));
						}
						else
						{
							remainingTime.Append(" " + Application.Context.Resources.GetString(Resource.String.GenericHours));
						}
					}
				}
				else if (result.AuctionRemaingTime.Hours > 0)
				{
					remainingTime.Append(result.AuctionRemaingTime.Hours.ToString());
					if (result.AuctionRemaingTime.Hours < 2)
					{
						remainingTime.Append(" " + Application.Context.Resources.GetString(Resource.String.GenericHour));
					}
					else
					{
						remainingTime.Append(" " + Application.Context.Resources.GetString(Resource.String.GenericHours));
					}
				}
				else
				{
					remainingTime.Append(result.AuctionRemaingTime.Minutes.ToString());
					if (result.AuctionRemaingTime.Minutes <= 1)
					{
						remainingTime.Append(" " + Application.Context.Resources.GetString(Resource.String.GenericMinute));
					}
					else
					{
						remainingTime.Append(" " + Application.Context.Resources.GetString(Resource.String.GenericMinutes));
					}
				}
				holder.AuctionTime.Text = Application.Context.Resources.GetString(Resource.String.GenericEnd) + " " + remainingTime.ToString();
			}
			else
			{
				holder.ProductPrice.Text = Application.Context.GetString(Resource.String.TrustFlowListingPrice) + result.ProposedPricePostRebate.ToString("n2");
				holder.PurchaseButton.SetText(Resource.String.GenericPurchase);
			}
		}

		/// <summary>
		/// Buys or bids on the tagged story's listing, choosing the listing the same way as
		/// BindPurchaseStoryData. A progress dialog is built first and dismissed on every path
		/// below. Auctions check the bid rate limit, then place the next bid; fixed-price items are
		/// bought at the listed price. Both paths then refresh trust progress.
		/// </summary>
		private async void PurchaseButtonOnClick(object sender, EventArgs e)
		{
			Button btnPurchase = sender as Button;
			int position = (int)(btnPurchase.Tag);			
			FanFeedStorySummary story = profileItems[position].FeedStory;

			providingStoryResult result= 
				Enum.IsDefined(typeof(OneLayerProvide), (int)story.storyType) ||
				Enum.IsDefined(typeof(TwoLayerProvide), (int)story.storyType) ?
				(story.quotedStory != null ? story.quotedStory.provideStoryResult : story.provideStoryResult) : 
				story.provideStoryResult;

            if(result == null)
                return;

			ProgressDialog progress = Utilities.BuildProgressDialog(activity,
				Application.Context.Resources.GetString(Resource.String.TrustFlowRequestPurchase));

			if (result.isAuction)
			{
                DailyLimitHandlerResult dailyLimit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Bid);
                if (dailyLimit.Success && dailyLimit.ActionReachLimit)
                {
                    TrustFlowUtility.RedirectToDailyLimitActivity(activity, dailyLimit, 3);
                    progress.Dismiss();
                    return;
                }

				var response = await WebDataRequest.BidItem(result.EncodedListingID,
															result.NextBid.ToString(),
															result.auctionID,
															result.fbreferrer);

				progress.Dismiss();
				TrustFlowUtility.HandleBidActionResult(response, activity, btnPurchase, result, true);
			}
			else
			{
				MarketPlaceItemHandlerResult response = await WebDataRequest.PurchaseItem(result.EncodedListingID,
																							result.ProductPrice,
																							result.ListingVersionID,
																							result.fbreferrer);
				progress.Dismiss();
				TrustFlowUtility.HandlePurchaseActionResult(response, activity, true);
			}
			SendTrustFlowStatusUpdateRequest();
		}

		/// <summary>
		/// Hides every multi-photo layout first so a recycled row keeps none from an earlier story,
		/// then shows one arrangement by image count and shape. One image gets the full list width.
		/// Two images choose by whether both, neither or one is wider than tall. Three or four
		/// images choose by the first image's shape. Five or more show only the first five.
		/// </summary>
		public static void BindPhotoAttachmentData(TrustFlowProfileItemViewHolder holder, FanFeedStorySummaryAttachment[] images, Activity activity, int listViewWidth)
		{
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
            if (images == null || images.Length == 0)
            {
                return;
            }

			if (images.Length == 1)
			{
				holder.Multiphoto0101.Visibility = ViewStates.Visible;
				// Height keeps the aspect ratio but is capped at the list width, so a 600x1200
				// thumbnail in a 1080-pixel list would be 2160 pixels and is cut down to 1080, a
				// square that CenterCrop then fills.
				var newHeight = (int)((float)images[0].thumbnailHeight / (float)images[0].thumbnailWidth * listViewWidth);
				if(newHeight > listViewWidth)
				{
					newHeight = listViewWidth;
				}
				var imageLayoutParams = new LinearLayout.LayoutParams(listViewWidth, newHeight);
				imageLayoutParams.SetMargins(0, 10, 10, 0);
				holder.Photo010101.LayoutParameters = imageLayoutParams;
				holder.Photo010101.SetScaleType(ImageView.ScaleType.CenterCrop);
				LoadPictureFromUrl(holder.Photo010101, images[0].thumbnailURL);
			}
			else if (images.Length == 2)
			{
				if (IsHorizontalPicture(images[0]) && IsHorizontalPicture(images[1]))
				{
					holder.Multiphoto0201.Visibility = ViewStates.Visible;
					LoadPictureFromUrl(holder.Photo020101, images[0].thumbnailURL);
					LoadPictureFromUrl(holder.Photo020102, images[1].thumbnailURL);
				}
				else if (!IsHorizontalPicture(images[0]) && !IsHorizontalPicture(images[1]))
				{
					holder.Multiphoto0202.Visibility = ViewStates.Visible;
					LoadPictureFromUrl(holder.Photo020201, images[0].thumbnailURL);
					LoadPictureFromUrl(holder.Photo020202, images[1].thumbnailURL);
				}
				else
				{
					holder.Multiphoto0203.Visibility = ViewStates.Visible;
					LoadPictureFromUrl(holder.Photo020301, images[0].thumbnailURL);
					LoadPictureFromUrl(holder.Photo020302, images[1].thumbnailURL);
				}
			}
			else if (images.Length == 3)
			{
				// A first image whose width-to-height ratio lies strictly between 0.66 and 1.5
				// counts as roughly square and gets the 01 arrangement; otherwise a wide first
				// image picks 02 and a tall one 03.
				if(((float)images[0].thumbnailWidth / (float)images[0].thumbnailHeight) < 1.5 &&
				   ((float)images[0].thumbnailWidth / (float)images[0].thumbnailHeight) > 0.66)
				{
					holder.Multiphoto0301.Visibility = ViewStates.Visible;
					LoadPictureFromUrl(holder.Photo030101, images[0].thumbnailURL);
					LoadPictureFromUrl(holder.Photo030102, images[1].thumbnailURL);
					LoadPictureFromUrl(holder.Photo030103, images[2].thumbnailURL);
				}
				else if (IsHorizontalPicture(images[0]))
				{
					holder.Multiphoto0302.Visibility = ViewStates.Visible;
					LoadPictureFromUrl(holder.Photo030201, images[0].thumbnailURL);
					LoadPictureFromUrl(holder.Photo030202, images[1].thumbnailURL);
					LoadPictureFromUrl(holder.Photo030203, images[2].thumbnailURL);
				}
				else
				{
					holder.Multiphoto0303.Visibility = ViewStates.Visible;
					LoadPictureFromUrl(holder.Photo030301, images[0].thumbnailURL);
					LoadPictureFromUrl(holder.Photo030302, images[1].thumbnailURL);
					LoadPictureFromUrl(holder.Photo030303, images[2].thumbnailURL);
				}
			}
			else if (images.Length == 4)
			{
				if (((float)images[0].thumbnailWidth / (float)images[0].thumbnailHeight) < 1.5 &&
					((float)images[0].thumbnailWidth / (float)images[0].thumbnailHeight) > 0.66)
				{
					holder.Multiphoto0401.Visibility = ViewStates.Visible;
					LoadPictureFromUrl(holder.Photo040101, images[0].thumbnailURL);
					LoadPictureFromUrl(holder.Photo040102, images[1].thumbnailURL);
					LoadPictureFromUrl(holder.Photo040103, images[2].thumbnailURL);
					LoadPictureFromUrl(holder.Photo040104, images[3].thumbnailURL);
				}
				else if (IsHorizontalPicture(images[0]))
				{
					holder.Multiphoto0402.Visibility = ViewStates.Visible;
					LoadPictureFromUrl(holder.Photo040201, images[0].thumbnailURL);
					LoadPictureFromUrl(holder.Photo040202, images[1].thumbnailURL);
					LoadPictureFromUrl(holder.Photo040203, images[2].thumbnailURL);
					LoadPictureFromUrl(holder.Photo040204, images[3].thumbnailURL);
				}
				else
				{
					holder.Multiphoto0403.Visibility = ViewStates.Visible;
					LoadPictureFromUrl(holder.Photo040301, images[0].thumbnailURL);
					LoadPictureFromUrl(holder.Photo040302, images[1].thumbnailURL);
					LoadPictureFromUrl(holder.Photo040303, images[2].thumbnailURL);
					LoadPictureFromUrl(holder.Photo040304, images[3].thumbnailURL);
				}
			}
			else 
			{
				holder.Multiphoto0501.Visibility = ViewStates.Visible;
				LoadPictureFromUrl(holder.Photo050101, images[0].thumbnailURL);
				LoadPictureFromUrl(holder.Photo050102, images[1].thumbnailURL);
				LoadPictureFromUrl(holder.Photo050103, images[2].thumbnailURL);
				LoadPictureFromUrl(holder.Photo050104, images[3].thumbnailURL);
				LoadPictureFromUrl(holder.Photo050105, images[4].thumbnailURL);
			}
		}

		/// <summary>
		/// Loads the picture only when the view's Tag is empty or already equals the URL; a view
		/// tagged with a different string is left unchanged. This method never sets the Tag itself.
		/// </summary>
		public static void LoadPictureFromUrl(ImageView imageView, string pictureUrl)
        {
			string imageTag = (string)imageView.Tag;
			if(!string.IsNullOrEmpty(imageTag) && imageTag != pictureUrl)
			{		
				return;
			}
			UrlImageViewHelper.SetUrlDrawable(imageView, pictureUrl);
        }

		/// <summary>
		/// Strictly wider than tall; a square thumbnail counts as not horizontal.
		/// </summary>
		private static bool IsHorizontalPicture(FanFeedStorySummaryAttachment picture)
		{
			return picture.thumbnailWidth > picture.thumbnailHeight;
		}
		
		/// <summary>
		/// WebViewClient used for the app's web pages. It logs load errors, shows one progress
		/// dialog during loading and routes the app's own custom-scheme links to screens or
		/// sign-in.
		/// </summary>
		public class AAPWebViewClient : WebViewClient
		{
			private Activity activity;
			/// <summary>
			/// Built on the first resource load and dismissed when a page finishes. The field is
			/// never cleared, so later loads through this client do not build a new dialog.
			/// </summary>
			private ProgressDialog progress;
		 
			public AAPWebViewClient(Activity activity)
			{
				this.activity = activity;
			}

			public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
			{
				base.OnReceivedHttpError(view, request, errorResponse);
				Android.Util.Log.Error("Velsavo.Android", errorResponse.StatusCode.ToString());
			}

			public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
			{
				base.OnReceivedError(view, request, error);
				Android.Util.Log.Error("Velsavo.Android", error.Description);
			}

			public override void OnPageFinished(WebView view, string url)
			{
				base.OnPageFinished(view, url);
				if(progress != null)
				{
					progress.Dismiss();
				}
			}

			public override void OnLoadResource(WebView view, string url)
			{
				if(progress == null)
				{
					progress = Utilities.BuildProgressDialog(activity, "Loading...");
					progress.SetCancelable(false);
				}
			}

			/// <summary>
			/// Every URL is handled here and the method always returns true, so the WebView never
			/// loads a link on its own. Web-view links may be rewritten to their target first;
			/// sign-in and home links open screens. A relative path to the account-security page is
			/// turned into an absolute URL on the secure host, and any other URL is loaded in the
			/// same view.
			/// </summary>
			public override Boolean ShouldOverrideUrlLoading(WebView view, String url)
			{ 
                if(url.StartsWith("velsavo.com://webview/?"))
				{
					// Only a page of the app's own site may sign in with a token.
					if (!("." + Android.Net.Uri.Parse(view.Url ?? "").Host).EndsWith("." + MainActivity.BaseVelsavoURL))
						return true;
					// The prepended dots make the check match only the base host itself or its
					// subdomains: with base b, host x.b passes but xb does not. A page with no
					// current URL parses to an empty host and is refused.
					url = GetWebViewLink(url);
				}
				if (url.Contains("velsavo.com://signinpage/"))
				{
					activity.StartActivity(new Intent(activity, typeof(SignInActivity)));
					return true;
				}
				if(url.StartsWith("velsavo.com://home/?"))
				{
					HandleRedirection(url);
					return true;
				}
                if (url.StartsWith("/PremiumBlogs/AccountSecurityPayPal.aspx?"))
                {
                    url = "https://secure.velsavo.com" + url;
                }
                view.LoadUrl(url);
				return true;
			}

			/// <summary>
			/// Reads the query of a web-view link. When it carries a "me" token, the current
			/// account is signed out and then signed in again with that token. The decoded "url"
			/// value is returned as the page to load. A query with no key=value pairs returns the
			/// original link unchanged.
			/// </summary>
			private string GetWebViewLink(string url)
			{
				var query = url.Substring(url.IndexOf('?') + 1);
				var kvs = ParseWebViewLink(query);
				if (kvs.Count == 0)
				{
					return url;
				}
				if(kvs.ContainsKey("me"))
				{
					System.Console.WriteLine("Me Token received");
					MoreActivity.LogOutAccount();
					Utilities.AutoSignIn(kvs["me"]);
				}
				System.Console.WriteLine("Web Url:" + kvs["url"]);
				return kvs["url"];
			}

			/// <summary>
			/// Acts only on Redirecting=regFinished, which opens the invite cover page marked as
			/// coming from registration; any other query is ignored.
			/// </summary>
			private void HandleRedirection(string url)
			{
				var query = url.Substring(url.IndexOf('?') + 1);
				var kvs = ParseWebViewLink(query);

				if(kvs.Count == 0)
				{
					return;
				}
				if(kvs.ContainsKey("Redirecting") && kvs["Redirecting"] == "regFinished")
				{
					activity.StartActivity(new Intent(activity, typeof(InviteSyncCoverPage)).PutExtra("FromRegistration", true));
				}
			}

			/// <summary>
			/// Splits a query on '&amp;' and each piece on '='. Pieces without '=' are skipped,
			/// only the text between the first and second '=' is kept as the value, values are
			/// URL-decoded, and a repeated key keeps its last value. Example:
			/// "a=1&amp;b&amp;c=x%20y" gives a = "1" and c = "x y".
			/// </summary>
			private static Dictionary<string, string> ParseWebViewLink(string url)
			{
				Dictionary<string, string> result = new Dictionary<string, string>();
				var kvsString = url.Split(new char[] { '&' });
				foreach (var kv in kvsString)
				{
					var pair = kv.Split(new char[] { '=' });
					if (pair.Length < 2)
					{
						continue;
					}
					result[pair[0]] = System.Net.WebUtility.UrlDecode(pair[1]);
				}

				return result;
			}
		}
	}
}
