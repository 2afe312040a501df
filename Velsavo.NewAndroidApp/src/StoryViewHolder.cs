/*
 * Holds references to the widgets of one feed story row, plus the two reply types that the like
 * requests deserialize into. The holder has no logic: every member is a public auto-property that
 * code elsewhere fills and reads, so a row's views can be looked up once and reused when the row
 * is rebound. Its members fall into groups for the header and gauge, user images, navigation
 * buttons, post text, product details, like and comment controls, fixed photo grids, multi-photo
 * containers and feed filters.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Com.Squareup.Picasso;
using Android.App;
using Java.Net;
using Android.Views.Animations;
using Android.Media;
using Android.Util;
using Org.Json;
using Java.Interop;
using Android.Text.Method;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Deriving from Java.Lang.Object lets an instance be passed to Android APIs that take a Java
	/// object, such as a view's Tag.
	/// </summary>
	public class StoryViewHolder : Java.Lang.Object{

		public LinearLayout btnLearnHow { get; set; }
		public TextView txtWelcome { get; set; }
		public TextView txtStatus { get; set; }
		public LinearLayout containerGauge { get; set; }
		public TextView txtSendMoney { get; set; }
		public TextView txtGetMoney { get; set; }
		public Button btnInviteFriend { get; set; }
		public LinearLayout sectionInvitation { get; set; }
		public ImageView imgClose { get; set; }
		public ImageButton imgBtnNext { get; set; }
		public LinearLayout containerFan { get; set; }
		public TextView txtIndicationTitle { get; set; }
		public TextView txtIndicationMsg { get; set; }
		public ImageView imgUserProfile { get; set; }
		public ImageView imgPowerUserLevel { get; set; }
		public ColorfulRingProgressView ringProgressView { get; set; }
		public RoundCornerProgressBar trustBuiltProgressBar { get; set; }

		/// <summary>
		/// These members hold nested holders rather than single views, so one row can carry several
		/// user blocks.
		/// </summary>
		public UserInfoViewHolder FirstUserImage { get; set; }
		public UserInfoViewHolder UserImage { get; set; }
		public ImageButton CoverPhoto { get; set; }
		public UserInfoViewHolder UserImageForProfile { get; set; }

		public Button PurchaseButton{get;set;}
		public TextView AuctionTime{ get; set; }
		public TextView FirstName { get; set; }
		public TextView LastName { get; set; }
		public TextView OutterName { get; set; }
		public TextView PayNow { get; set; }

		public TextView Name { get; set; }
		public TextView txtLike { get; set; }
		public Button viewmore { get; set; }
		public LinearLayout marketplaceButton { get; set; }
		public LinearLayout FansplaceButton { get; set; }
		public LinearLayout FriendButton { get; set; }

		public LinearLayout unoptimizedNow { get; set; }
		public LinearLayout optimizedNow { get; set; }
		public TextView optimizeNowButon { get; set; }

		public LinearLayout tutorialButton{ get; set; }

		/// <summary>
		/// The members come in numbered pairs, one pointer, percentage and text view per side, and
		/// should be set and read together.
		/// </summary>
		public ImageView pointer1 { get; set; }
		public ImageView pointer2 { get; set; }
		public TextView percentage1 { get; set; }
		public TextView percentage2 { get; set; }
		public TextView moreAndHistory1 { get; set; }
		public TextView moreAndHistory2 { get; set; }

		public ImageView FriendButtonImage { get; set; }
		public ImageView FanButtonImage { get; set; }
		public TextView FriendButtonText { get; set; }
		public TextView FanButtonText { get; set; }

		public LinearLayout PhotoButton{get;set;}
		public LinearLayout StatusButton{ get; set; }
		public LinearLayout StatusAndPhotoButtonSection { get; set; }
		public LinearLayout FriendFansAndMarketButtonSection{ get; set; }

		public TextView OutterPostTime {get;set;}
		public TextView PostTime{ get; set; }
		public TextView StatusPost{ get; set; }
		public TextView OutterPostText {get;set;}

		//for products feed
		public TextView ProductName{ get; set; }
		public TextView ProductDescription { get; set; }
		/// <summary>
		/// Plain text kept alongside the views rather than a widget; it stays null until code
		/// elsewhere assigns it.
		/// </summary>
		public string description { get; set; }
		public TextView ShippingDescription{ get; set; }
		public TextView SponsorTime {get;set;}
		public TextView ProductPrice { get; set; }

		public TextView Content { get; set; }
		public TextView LikeNum { get; set; }
		public TextView CommentNum{ get; set; }
		public LinearLayout LikeButton { get; set; }
		public LinearLayout CommentButton{ get; set; }
		public LinearLayout ShareButton{ get; set; }
		public Android.Views.View viewlikeandcomment{ get; set; }

		public LinearLayout PayNowLayout{ get; set; }

		/// <summary>
		/// Each row holds two loader objects of the adapter's nested type, so the row keeps a
		/// reference to any loader that was assigned to it.
		/// </summary>
		public  NewsFeedAdapter.NewfeedImageButtonLoader Buttonasynctask1{ get; set; }
		public  NewsFeedAdapter.NewfeedImageButtonLoader Buttonasynctask2{ get; set; }
		//for no multiple photos feed
		public ImageView ProvidePhoto0101 {get;set;}
		public  ImageView Photo010101{ get; set; }

		/// <summary>
		/// Six image views whose names fall into three pairs.
		/// </summary>
		public ImageView Photo020101 { get; set; }
		public ImageView Photo020102 { get; set; }
		public ImageView Photo020201 { get; set; }
		public ImageView Photo020202 { get; set; }
		public ImageView Photo020301 { get; set; }
		public ImageView Photo020302 { get; set; }

		/// <summary>
		/// Nine image views whose names fall into three groups of three.
		/// </summary>
		public ImageView Photo030101 { get; set; }
		public ImageView Photo030102{ get; set; }
		public ImageView Photo030103{ get; set; }
		public ImageView Photo030201{ get; set; }
		public ImageView Photo030202{ get; set; }
		public ImageView Photo030203{ get; set; }
		public ImageView Photo030301{ get; set; }
		public ImageView Photo030302{ get; set; }
		public ImageView Photo030303{ get; set; }

		/// <summary>
		/// Twelve image views whose names fall into three groups of four.
		/// </summary>
		public ImageView Photo040101{ get; set; }
		public ImageView Photo040102 { get; set; }
		public ImageView Photo040103 { get; set; }
		public ImageView Photo040104 { get; set; }
		public ImageView Photo040201 { get; set; }
		public ImageView Photo040202 { get; set; }
		public ImageView Photo040203 { get; set; }
		public ImageView Photo040204 { get; set; }
		public ImageView Photo040301 { get; set; }
		public ImageView Photo040302 { get; set; }
		public ImageView Photo040303 { get; set; }
		public ImageView Photo040304 { get; set; }

		/// <summary>
		/// Ten image views whose names fall into two groups of five.
		/// </summary>
		public ImageView Photo050101 { get; set; }
		public ImageView Photo050102 { get; set; }
		public ImageView Photo050103 { get; set; }
		public ImageView Photo050104 { get; set; }
		public ImageView Photo050105 { get; set; }
		public ImageView Photo050201 { get; set; }
		public ImageView Photo050202 { get; set; }
		public ImageView Photo050203 { get; set; }
		public ImageView Photo050204 { get; set; }
		public ImageView Photo050205 { get; set; }

		//for multi photots post feeds

		public LinearLayout ProvideMultiphoto0101 {get;set;}

		/// <summary>
		/// Containers for multi-photo posts, held as layouts rather than image views; their names
		/// group into one, three, three, three and two members.
		/// </summary>
		public LinearLayout Multiphoto0101{ get; set; }

		public LinearLayout Multiphoto0201{ get; set; }
		public LinearLayout Multiphoto0202{ get; set; }
		public LinearLayout Multiphoto0203{ get; set; }
		public LinearLayout Multiphoto0301{ get; set; }
		public LinearLayout Multiphoto0302{ get; set; }
		public LinearLayout Multiphoto0303{ get; set; }

		public LinearLayout Multiphoto0401{ get; set; }
		public LinearLayout Multiphoto0402{ get; set; }
		public LinearLayout Multiphoto0403 { get; set; }

		public LinearLayout Multiphoto0501{ get; set; }
		public LinearLayout Multiphoto0502{ get; set; }

		public LinearLayout inner { get; set; }
		public LinearLayout buttonArea { get; set; }

		//view similar stories
		public TextView similiarStories { get; set; }

		//for story border to be displayed
		public LinearLayout storyBorder { get; set; }

		public LinearLayout bkColorContainer { get; set; }

		public TextView buttonUsername { get; set; }

		/// <summary>
		/// Two separate text views share this label, so each one has to be set up on its own.
		/// </summary>
		public TextView hide { get; set; }
        public TextView hide_2 { get; set; }

		/// <summary>
		/// One text view per filter choice, with the layout below grouping a hide control.
		/// </summary>
		public TextView filter_friends { get; set; }
		public TextView filter_fans { get; set; }
		public TextView filter_influencers { get; set; }
		public LinearLayout hideButton { get; set; }
	}
}

/// <summary>
/// Filled by LikeAStory from the reply JSON; keys missing from the reply leave the defaults false,
/// 0 and null.
/// </summary>
public class FanFeedStoryLikeHandlerResult
{
	/// <summary>
	/// Decides the tracked status: a reply without this key reads as false, so it is recorded as
	/// GenericFailure.
	/// </summary>
	public bool success { get; set; }
	public int traffic{ get; set; }
	public string message { get; set; }
}
/// <summary>
/// Filled by LikeAPhoto from the reply JSON, with the same success check deciding the tracked
/// status.
/// </summary>
public class PhotoLikeHandlerResult
{
	public bool success { get; set; }
	/// <summary>
	/// Taken straight from the reply; stays 0 when the key is absent.
	/// </summary>
	public int likes{ get; set; }
}
