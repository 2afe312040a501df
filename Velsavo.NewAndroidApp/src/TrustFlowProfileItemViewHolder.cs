/*
 * Holds references to the views of one profile or feed row, so they are looked up once and reused
 * when the row view is recycled. Every member is a public auto-property except
 * userInfoUserImageTask, which is a plain field. No member has logic, and nothing in this class
 * fills or reads them. The base class Java.Lang.Object lets an instance be stored in a View's Tag,
 * the same pattern InviteAdapter uses for its own holder.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Squareup.Picasso;
using Newtonsoft.Json;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// All setters are public, so whichever code inflates the row decides which members get
    /// assigned. A member left unassigned stays null, and code that binds the row must not assume
    /// every member is set.
    /// </summary>
    public class TrustFlowProfileItemViewHolder : Java.Lang.Object
    {

        /// <summary>
        /// A plain View rather than a layout type. The name is spelled seperatorList, and code must
        /// use that exact spelling.
        /// </summary>
        public View seperatorList { get; set; }
        public ImageView imgUserImage { get; set; }
        public ImageView imgPowerLevel { get; set; }
        public ImageView imgTopUser { get; set; }
        public ImageView imgCircleOfTrust { get; set; }
        public TextView txtLocation { get; set; }
        public TextView txtDistance { get; set; }
        public LinearLayout actionButtonsSection { get; set; }
        public LinearLayout btnBecomeFan { get; set; }
        public LinearLayout btnMessage { get; set; }
        public LinearLayout btnMore { get; set; }
        /// <summary>
        /// Project-defined view types. The holder only stores the references, so their drawing
        /// behaviour comes from those classes, not from here.
        /// </summary>
        public ColorfulRingProgressView trustLoop { get; set; }
        public RoundCornerProgressBar trustBuiltBar { get; set; }
        public ImageView imgLoopShare { get; set; }
        public ImageView imgLoopBuy { get; set; }
        public TextView txtLoopShareNum { get; set; }
        public TextView txtLoopBuyAmount { get; set; }
        public TextView txtTrustDesc { get; set; }
        public TextView txtTrustBuilt { get; set; }
        public ImageView imgToasterArrow { get; set; }
        public LinearLayout sectionFilter { get; set; }
        public LinearLayout sectionInnerIcon { get; set; }
        public RelativeLayout btnList { get; set; }
        public RelativeLayout btnStatus { get; set; }
        public RelativeLayout btnPhoto { get; set; }
        public RelativeLayout btnAll { get; set; }
        public RelativeLayout btnShare { get; set; }
        public RelativeLayout btnBuy { get; set; }
        /// <summary>
        /// Each of All, Share and Buy has two separate views, one named with Disable. Keeping both
        /// in the holder lets either one be shown without another lookup.
        /// </summary>
        public RelativeLayout btnAllDisable { get; set; }
        public RelativeLayout btnShareDisable { get; set; }
        public RelativeLayout btnBuyDisable { get; set; }
        public TextView txtShareAmountFilter { get; set; }
        public TextView txtShareDisableAmountFilter { get; set; }
        public TextView txtBuyAmountFilter { get; set; }
        /// <summary>
        /// Named txtBuyDisableAmountFitler exactly as written; code that assigns or reads it must
        /// match that spelling.
        /// </summary>
        public TextView txtBuyDisableAmountFitler { get; set; }
        public TextView txtNoMore { get; set; }
        public TextView txtBecomeFan { get; set; }
        public RelativeLayout sectionUserInfo { get; set; }
        public TextView txtFirstName { get; set; }
        public TextView txtLastName { get; set; }
        public ImageView imgCoverPhoto { get; set; }
        public TextView txtProgressBid { get; set; }
        public TextView txtProgressList { get; set; }
        public TextView txtProgressPost { get; set; }
        public TextView txtProgressShare { get; set; }
        public RelativeLayout sectionPopUpToaster { get; set; }
        public RelativeLayout sectionDailyLimit { get; set; }
        /// <summary>
        /// A public field, not a property, holding one ChangeDefinedUserImageTask per holder.
        /// Because the holder lives as long as its row view, this reference also lasts across
        /// recycled rows until it is reassigned.
        /// </summary>
        public ChangeDefinedUserImageTask userInfoUserImageTask;

        /// <summary>
        /// Two nested UserInfoViewHolder instances named outer and inner, so this holder carries
        /// other holders alongside plain views.
        /// </summary>
        public UserInfoViewHolder outerUserImage { get; set; }
        public UserInfoViewHolder innerUserImage { get; set; }
		public ImageView imgFeedLike { get; set; }
        public TextView txtFeedLike { get; set; }
        public TextView txtOuterNameDesc { get; set; }
        public TextView txtOuterPost { get; set; }
        public TextView txtOuterTime { get; set; }
        public TextView txtInnerNameDesc { get; set; }
        public TextView txtInnerPost { get; set; }
        public TextView txtInnerTime { get; set; }
        public TextView txtLikeNum { get; set; }
        public TextView txtCommentNum { get; set; }
        public TextView txtSimilarStories { get; set; }
        public TextView txtLowerSectionToaster { get; set; }
        public TextView txtUpperSectionToaster { get; set; }
        public TextView txtPopUpSectionToaster { get; set; }
        public RelativeLayout containerInnerStory { get; set; }
        public RelativeLayout containerInnerPost { get; set; }
        public RelativeLayout btnFeedLike { get; set; }
        public RelativeLayout btnFeedComment { get; set; }
        public RelativeLayout btnFeedShare { get; set; }
        public RelativeLayout sectionLowerToaster { get; set; }
        public LinearLayout sectionUpperToasterArrow { get; set; }
        public LinearLayout sectionUpperToaster { get; set; }
        public Button btnUpperToaster { get; set; }
        public Button btnLowerToaster { get; set; }

        /// <summary>
        /// The Photo and Multiphoto members keep their digit-group names exactly as declared. Each
        /// name is a separate property, so adding a cell means adding a property and assigning it
        /// wherever the row is inflated.
        /// </summary>
        public RelativeLayout multiplePhotoLayout { get; set; }
        public ImageView ProvidePhoto0101 { get; set; }
        public ImageView Photo010101 { get; set; }
        public ImageView Photo020101 { get; set; }
        public ImageView Photo020102 { get; set; }
        public ImageView Photo020201 { get; set; }
        public ImageView Photo020202 { get; set; }
        public ImageView Photo020301 { get; set; }
        public ImageView Photo020302 { get; set; }
        public ImageView Photo030101 { get; set; }
        public ImageView Photo030102 { get; set; }
        public ImageView Photo030103 { get; set; }
        public ImageView Photo030201 { get; set; }
        public ImageView Photo030202 { get; set; }
        public ImageView Photo030203 { get; set; }
        public ImageView Photo030301 { get; set; }
        public ImageView Photo030302 { get; set; }
        public ImageView Photo030303 { get; set; }
        public ImageView Photo040101 { get; set; }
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
        /// <summary>
        /// ProvideMultiphoto0101 and ProvidePhoto0101 are separate members from Multiphoto0101 and
        /// Photo010101, even though their digit groups overlap.
        /// </summary>
        public LinearLayout ProvideMultiphoto0101 { get; set; }
        public LinearLayout Multiphoto0101 { get; set; }
        public LinearLayout Multiphoto0201 { get; set; }
        public LinearLayout Multiphoto0202 { get; set; }
        public LinearLayout Multiphoto0203 { get; set; }
        public LinearLayout Multiphoto0301 { get; set; }
        public LinearLayout Multiphoto0302 { get; set; }
        public LinearLayout Multiphoto0303 { get; set; }
        public LinearLayout Multiphoto0401 { get; set; }
        public LinearLayout Multiphoto0402 { get; set; }
        public LinearLayout Multiphoto0403 { get; set; }
        public LinearLayout Multiphoto0501 { get; set; }
        public LinearLayout Multiphoto0502 { get; set; }

        public TextView ProductName { get; set; }
        public TextView ProductDescription { get; set; }
        public TextView ShippingDescription { get; set; }
        public TextView SponsorTime { get; set; }
        public TextView ProductPrice { get; set; }
        public TextView Content { get; set; }
        public LinearLayout PayNowLayout { get; set; }
        /// <summary>
        /// PurchaseButton and viewmore are Button types, while PayNow is a TextView and
        /// PayNowLayout a LinearLayout, so click handling depends on which view is referenced.
        /// </summary>
        public Button PurchaseButton { get; set; }
        public TextView AuctionTime { get; set; }
        public TextView PayNow { get; set; }
        public Button viewmore { get; set; }
        public RelativeLayout provideInfoLayout { get; set; }

      
        /// <summary>
        /// Views for a cash-out story: a container, several texts, and two images including
        /// imgVideoButton.
        /// </summary>
        public RelativeLayout containerCashOutStory { get; set; }
        public TextView txtCashOutQuestion { get; set; }
        public TextView txtCashOutQuotedText { get; set; }
        public TextView txtCashOutLearnMore { get; set; }
        public TextView txtEmpowrface { get; set; }
        public ImageView imgVideoButton { get; set; }
        public ImageView imgCashOut { get; set; }

        public LinearLayout containerCommunityStory { get; set; }  
        public TextView txtCommunityName { get; set; }
        public TextView txtCommunityDescription { get; set; }
        public ImageView imgCommunityProfile { get; set; }
        public TextView txtCommunityType { get; set; }
        /// <summary>
        /// A Button, separate from btnBecomeFan, which is a LinearLayout. A fan action must be
        /// wired to the correct one of the two.
        /// </summary>
        public Button btnCommunityBecomeFan { get; set; }

		//Earning Slider
		public  SeekBar earningSlider { get; set; }

    }
}
