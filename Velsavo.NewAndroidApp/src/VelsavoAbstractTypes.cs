/*
 * Declares serializable result and record classes that hold plain public data, with no logic
 * beyond a few ToString overrides and enum-backed accessors. Larger results nest smaller ones:
 * PhotoInfoHandlerResult maps ids to AlbumPhoto, AlbumPhoto maps ids to AlbumPhotoImage, and
 * UserInfo is reused by suggestions, comment summaries, profile uploads and listing results.
 * Several classes keep an enum in an internal field but expose it publicly as a byte or short, so
 * outside this assembly the value is only a number. Preserve(AllMembers = true) keeps every member
 * through Android linking, so fields reached only by reflection aren't stripped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Velsavo.NewAndroidApp {
	/// <summary>
	/// Carries much the same listing and price fields as MarketPlaceItemHandlerResult, plus
	/// purchase-outcome fields such as FundsAvailable, PayAmount and SuccessPurchaseTransactionID.
	/// The two classes are separate, so a field added to one does not appear in the other.
	/// </summary>
	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class providingStoryResult
	{
		public bool success;
		public string errorMessage;
		public bool isAuction;
		public bool priceAccepted;
		/// <summary>
		/// Reference fields such as this list have no initializer and stay null until assigned, so
		/// readers must check before iterating.
		/// </summary>
		public List<mobilePhotoInfo> photos;
		public string EncodedListingID;
		/// <summary>
		/// Nested price record; its nullable members distinguish "not set" from false or zero, so
		/// read them with HasValue rather than assuming a default.
		/// </summary>
		public ProvideListingPrice priceDetail;
		public bool purchaseSuccess;
		public string leadingBidderName;
		public bool userIsHighBidder;
		public int auctionID;
		public long liveVersion;
		public bool hasRemainingSupply;
		public long ListingVersionID;
		public string ProductName;
		public string AuthorName;
		public string AuthorProfilePhoto;
		public int AuthorFeedbackScore;
		public int AuthorPositivePercentage;
		public string SponsorName;
		public string SponsorProfilePhoto;
		public decimal ProposedPricePostRebate;
		public decimal ProductPrice;
		public decimal ShippingPrice;
		public decimal RebateAmount;
		public decimal ProposedPrice;
		public int ProductQuantity;
		public string ShippingDetails;
		public string ListingCategory;
		public string ListingCategorySearchURL;
		public string ListingDescription;
		public string ListingNotes;
		public string TargetedLocationLabel;
		public string AuctionTimeRemainderHTML;
		public string SponsorTimeRemainderHTML;
		public string PurchaseFormQueryString;
		public decimal PreviousPrice;
		public string EnteredBidText;
		public decimal NextBid;
		public string NextBidCueText;
		public decimal CashBackAmount;
		public decimal CashBackPrice;
		public decimal CashBackRatio;
		public string CashBackPriceNoun;
		public int NewSellerFeedbackThreshold;
		public string ListingTypeDisplayName;
		public int RootSellerUserNo;
		public int OwnerUserNo;
		public int listingID;
		public decimal FundsAvailable;
		public decimal PayAmount;
		public string SuccessPurchaseTransactionID;
		/// <summary>
		/// A TimeSpan, not an end time, so the value is relative to when the object was filled and
		/// does not count down while it is held.
		/// </summary>
		public TimeSpan AuctionRemaingTime;
		public TimeSpan sponsorDuration;
		public string fbreferrer;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedStorySummaryAttachment
	{
		/// <summary>
		/// Typed backing store for attachmentType; being internal, only this assembly sees the
		/// enum, while the public surface is the byte.
		/// </summary>
		internal FanFeedStorySummaryAttachmentType attachmentTypeValue;
		/// <summary>
		/// Casts both ways with no range check. Any byte is accepted, and one that matches no
		/// FanFeedStorySummaryAttachmentType member is kept as is, after which ToString prints the
		/// bare number. The getter narrows to byte, so an enum value above 255 would be truncated.
		/// </summary>
		public byte attachmentType
		{
			get
			{
				return (byte)attachmentTypeValue;
			}
			set
			{
				attachmentTypeValue = (FanFeedStorySummaryAttachmentType)value;
			}
		}
		public long attachmentID;
		public string name;
		public string description;
		public string thumbnailURL;
		public int thumbnailWidth;
		public int thumbnailHeight;
		/// <summary>
		/// Builds a debug label. With attachment ID 42 and a null name it yields
		/// {FanFeedStorySummaryAttachment (attachment type followed by the enum name, attachment ID
		/// 42, name unspecified)}; a non-null name is wrapped in double quotes. GetType().Name
		/// makes a subclass print its own name.
		/// </summary>
		public override string ToString ()
		{
			return @"{" + GetType ().Name + " (attachment type " + attachmentTypeValue.ToString () + ", attachment ID " + attachmentID.ToString () + ", name " + (name != null ? @"""" + name.ToString () + @"""" : "unspecified") + ")}";
		}
	}

	[Serializable]
	public class BugReportHandlerResult
	{
		public bool BugReported;
	}

	/// <summary>
	/// Per-viewer flags and action URLs for a story. The can flags and the URLs are independent
	/// fields, so nothing here guarantees that a URL is present only when its flag allows the
	/// action.
	/// </summary>
	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedStoryVisitorStatus
	{
		public bool liked;
		public bool canLike;
		public bool canComment;
		public bool canRepost;
		public string likeURL;
		public string unlikeURL;
		public string commentURL;
		public string repostURL;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class DevoteeSuggestionsHandlerResult
	{
		public bool success;
		public DevoteeSuggestion[] suggestions;
		public string refreshURL;
		/// <summary>
		/// Defaults to 0 and refreshURL to null when unset, so a consumer has to treat 0 as "no
		/// interval given."
		/// </summary>
		public int refreshSeconds;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class DevoteeSuggestion
	{
		public int userNumber;
		public double weight;
		public string unreadStoriesURL;
		public UserInfo userInfo;
		/// <summary>
		/// Example: user 15 with weight 0.5 gives {DevoteeSuggestion (user 15, weight 0.5)}. The
		/// weight uses current-culture formatting, so the decimal separator can differ, and
		/// userInfo is left out of the label.
		/// </summary>
		public override string ToString ()
		{
			return @"{" + GetType ().Name + " (user " + userNumber.ToString () + ", weight " + weight.ToString () + ")}";
		}
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class UserInfoHandlerResult
	{
		/// <summary>
		/// Indexing with a key that is not present throws KeyNotFoundException, so use TryGetValue
		/// for ids that may be absent. The dictionary itself is null if it was never assigned.
		/// </summary>
		public Dictionary<int, UserInfo> users;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class ManuallySignUpResult
	{
		public bool success;
		public string errorMessage;
	}

	/// <summary>
	/// Shared user record nested in DevoteeSuggestion, FanFeedCommentSummary,
	/// ProfilePhotoUploadHandlerResult, EmailAddressUserFinderHandlerResult and
	/// MarketPlaceItemHandlerResult, so a change here reaches all of them.
	/// </summary>
	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class UserInfo
	{
		public int userNumber;
		public string userID;
		public string name;
		public string firstName;
		public string lastName;
		public string titleBadge;
		public string gender;
		public short powerLevel;
		public int age;
		public string location;
		/// <summary>
		/// The typed color and the separate integer TrustGaugeColorValue are independent fields;
		/// nothing here keeps the two in sync.
		/// </summary>
		public GaugeColor color;
		public RelationshipStatus relationshipStatus;
		/// <summary>
		/// Decimal here, whereas TrustFlowStatusHandlerResult carries its trust bar value as a
		/// double, so moving a value between them needs an explicit cast.
		/// </summary>
		public decimal TrustBarPercentage;
		public decimal TrustLoopPercentage;
		public int TrustGaugeColorValue;
		public bool isInfluencer;
		public bool isVerified;
		public string publicAddressDescription;
		public string distanceDescription;
		public int TransactionCount;
		public DateTime TrustDate;
		public Dictionary<int, string> profilePhotos;
	}

	/// <summary>
	/// Several limits arrive as strings (currentPostLimitProgressPercent, postLimitRemaining,
	/// CurrentPostLimit) while UsagePercentage is a decimal, so any arithmetic on the string values
	/// needs parsing first.
	/// </summary>
	[Serializable]
	public class WallPostPublishOptionHandlerResult
	{
		public decimal UsagePercentage;
		public bool facebookAllowed;
		public bool twitterAllowed;
		public bool facebookConnected;
		public bool twitterConnected;
		public bool hitPostLimit;
		public bool facebookHitLimit;
		public bool twitterHitLimit;
		public bool FriendsShown;
		public bool FansShown;
		public bool HideLimitButton;
		public bool AllFriends;
		public string notification;
		public string currentPostLimitProgressPercent;
		public string postLimitRemaining;
		public string shareLimitRemaining;
		public List<long> SelectedGroup;
		public string CurrentPostLimit;
		public string CurrentShareLimit;
		public PowerUserColor CurrentMembershipTier;
	}

	[Serializable]
	public class ExternalAppPostLoginResult
	{
		public bool success;
		public FacebookPostPageSelectionResult pageSelectionResult;
	}

	[Serializable]
	public class FacebookPostPageSelectionResult : GeneralResponseResult
	{
		/// <summary>
		/// Null until assigned, and an empty list is distinct from null; check both before choosing
		/// a page.
		/// </summary>
		public List<FacebookPostSelection> facebookPages;
		public string userImageURL;
	}

	[Serializable]
	public class FacebookPostSelection
	{
		public string id;
		public string thumbnailURL;
		public string name;
		public string token;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedPostHandlerResult
	{
		/// <summary>
		/// Initialized to true, so a result created without touching this field reads as
		/// successful. Code that reports a failure must set it to false explicitly, alongside
		/// errorMessage.
		/// </summary>
		public bool success = true;
		public string errorMessage;
		public bool facebookPostSuccess;
		public bool twitterPostSuccess;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class PhotoLikeHandlerResult
	{
		/// <summary>
		/// Same true default as FanFeedPostHandlerResult.success; photo and visitorStatus stay null
		/// unless set.
		/// </summary>
		public bool success = true;
		public string errorMessage;
		public AlbumPhoto photo;
		public AlbumPhotoVisitorStatus visitorStatus;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class PhotoInfoHandlerResult
	{
		/// <summary>
		/// The three dictionaries are keyed independently. A key present in photos may be missing
		/// from visitorStatuses or likerLists, so look up each one separately.
		/// </summary>
		public Dictionary<int, AlbumPhoto> photos;
		public Dictionary<int, AlbumPhotoVisitorStatus> visitorStatuses;
		public Dictionary<int, List<int>> likerLists;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class AlbumPhoto
	{
		public int photoID;
		public int albumID;
		public int ownerUser;
		public string title;
		/// <summary>
		/// Keyed by an int per image variant; each value carries its own width, height and URL.
		/// </summary>
		public Dictionary<int, AlbumPhotoImage> images;
		public int likeCount;
		public int commentCount;
		/// <summary>
		/// Example: photo 7 titled Sunset gives {AlbumPhoto (photo 7, title "Sunset")}, and a null
		/// title prints unspecified. albumID, images and the counts are omitted.
		/// </summary>
		public override string ToString ()
		{
			return @"{" + GetType ().Name + " (photo " + photoID.ToString () + ", title " + (title != null ? (@"""" + title + @"""") : "unspecified") + ")}";
		}
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class AlbumPhotoImage
	{
		public string imageURL;
		/// <summary>
		/// Width and height are short, which caps each dimension at 32767.
		/// </summary>
		public short width;
		public short height;
		/// <summary>
		/// Example: width 640, height 480 and a null URL give {AlbumPhotoImage (dimensions 640×480,
		/// image unspecified)}. Width always comes before height, joined by the multiplication
		/// sign.
		/// </summary>
		public override string ToString ()
		{
			return @"{" + GetType ().Name + " (dimensions " + width.ToString () + @"×" + height.ToString () + ", image " + (imageURL != null ? (@"""" + imageURL + @"""") : "unspecified") + ")}";
		}
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class AlbumPhotoVisitorStatus
	{
		public bool liked;
		public bool canLike;
		public bool canComment;
		/// <summary>
		/// Prints each flag through bool.ToString, for example {AlbumPhotoVisitorStatus (liked
		/// False, can like True, can comment True)}.
		/// </summary>
		public override string ToString ()
		{
			return @"{" + GetType ().Name + " (liked " + liked.ToString () + ", can like " + canLike.ToString () + ", can comment " + canComment.ToString () + ")}";
		}
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class ProfileHandlerResult
	{
		public int userNumber;
		public ProfileCoverPhoto coverPhoto;
		/// <summary>
		/// Prints only the user number; coverPhoto is not included even when set.
		/// </summary>
		public override string ToString ()
		{
			return @"{" + GetType ().Name + " (user " + userNumber.ToString () + ")}";
		}
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class ProfileCoverPhoto
	{
		public AlbumPhoto photo;
		public double offsetX;
		public double offsetY;
		/// <summary>
		/// Example: offsets 0 and 0.25 give {ProfileCoverPhoto (offset (0, 0.25))} under a culture
		/// that uses a period. The doubles follow current-culture formatting, and the photo itself
		/// is not printed.
		/// </summary>
		public override string ToString ()
		{
			return @"{" + GetType ().Name + " (offset (" + offsetX.ToString () + @", " + offsetY.ToString () + @"))}";
		}
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class PhotoUploadHandlerResult
	{
		public bool success = true;
		public string errorMessage;
		public AlbumPhoto photo;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class RelationshipStatusHandlerResult
	{
		public Dictionary<int, RelationshipStatus> statuses;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class RelationshipStatus
	{
		public int userNumber;
		/// <summary>
		/// Typed backing store for friendshipStatus, visible only inside this assembly.
		/// </summary>
		internal FriendshipStatus friendshipStatusValue;
		/// <summary>
		/// Same unchecked byte conversion as attachmentType: a byte with no matching
		/// FriendshipStatus member is stored anyway and later prints as its number.
		/// </summary>
		public byte friendshipStatus
		{
			get
			{
				return (byte)friendshipStatusValue;
			}
			set
			{
				friendshipStatusValue = (FriendshipStatus)value;
			}
		}
		public bool followedByVisitor;
		/// <summary>
		/// Example: user 9, not followed, gives {RelationshipStatus (user 9, friend status followed
		/// by the enum name, not followed by visitor)}.
		/// </summary>
		public override string ToString ()
		{
			return @"{" + GetType ().Name + " (user " + userNumber.ToString () + ", friend status " + friendshipStatusValue.ToString () + ", " + (followedByVisitor ? @"followed by visitor" : @"not followed by visitor") + ")}";
		}
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class BefriendUserHandlerResult : GeneralResponseResult
	{
		/// <summary>
		/// Declared on top of GeneralResponseResult; if the base type also declares a member named
		/// success, this field hides it.
		/// </summary>
		public bool success;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FollowUserHandlerResult
	{
		public bool success;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class PhotoCommentListHandlerResult
	{
		public PhotoCommentSummary[] comments;
		/// <summary>
		/// ListSortDirection comes from System.ComponentModel, where Ascending is 0 and Descending
		/// is 1.
		/// </summary>
		internal ListSortDirection commentSortDirectionValue;
		/// <summary>
		/// Exposes the direction as a short: 0 reads as Ascending and 1 as Descending. Other
		/// values, such as 2, are stored unchecked and match neither member.
		/// </summary>
		public short commentSortDirection
		{
			get
			{
				return (short)commentSortDirectionValue;
			}
			set
			{
				commentSortDirectionValue = (ListSortDirection)value;
			}
		}
		public string newerCommentURL;
		public string olderCommentURL;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class PhotoCommentSummary
	{
		public int commentID;
		public int author;
		public string commentText;
		public DateTime commentDate;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedPostAttachmentAlbumPhotoUploadHandlerResult
	{
		/// <summary>
		/// Defaults to true like the other upload results; requestID, sessionGUID and
		/// postParameters stay null unless assigned.
		/// </summary>
		public bool success = true;
		public string errorMessage;
		public string requestID;
		public string sessionGUID;
		public AlbumPhoto photo;
		/// <summary>
		/// Keys are strings, so lookups are case-sensitive under the default comparer.
		/// </summary>
		public Dictionary<string, string> postParameters;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class PhotoDeleteHandlerResult
	{
		/// <summary>
		/// Defaults to true, so a failed delete has to be reported by setting it to false.
		/// </summary>
		public bool success = true;
		public string errorMessage;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class PhotoCommentHandlerResult
	{
		public bool success;
		public string errorMessage;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class BankBalanceSummaryHandlerResult
	{
		public decimal adCreditAvailable;
		public decimal not90DayMatured;
		public decimal fully90DayMatured;
		public decimal topupsAvailable;
		public decimal totalPendingBalance;
		public decimal totalBalance;
		public decimal availableForMarketplace;
		public decimal availableForAds;
		public decimal availableForCashouts;
		public decimal totalEarningsNotFullyMatured;
		public decimal earningsLessThan30DaysMatured;
		public decimal earningsLessThan60DaysMatured;
		public decimal earningsLessThan90DaysMatured;
		public decimal totalPending;
		public decimal pendingAds;
		public decimal pendingBoosts;
		public decimal pendingMarketplaceEarnings;
		public decimal pendingMarketplacePurchases;
		public decimal pendingCashouts;
		public decimal pendingCashbackEarnings;
		public decimal zeroDayMarketplace;
		public decimal unutilizedTopups;
		public decimal totalAvailableToPurchaseAdsAndBoosts;
		public decimal sixtyDayMaturedEarnings;
		public decimal totalAvailableToCashOutAndPayFees;
		public decimal earnings90dayMatured;
		public decimal adCreditUtilized;
		public decimal earningsAvailableToCashOutAndPayFees;
		public bool showBalanceChangeInfo;
		/// <summary>
		/// Set to 25 by the field initializer each time an instance is constructed, so it reads 25
		/// unless something overwrites it.
		/// </summary>
		public decimal cashoutMinimum = new decimal (25);
		public string CashOutUrl;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedStoryLikeHandlerResult
	{
		/// <summary>
		/// Defaults to true; deleteStory stays false unless set.
		/// </summary>
		public bool success = true;
		public bool deleteStory;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedStoryCommentHandlerResult
	{
		public bool success;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedCommentListHandlerResult
	{
		/// <summary>
		/// Mirrors PhotoCommentListHandlerResult, except that FanFeedCommentSummary uses long
		/// comment ids and carries a UserInfo for each comment.
		/// </summary>
		public FanFeedCommentSummary[] comments;
		internal ListSortDirection commentSortDirectionValue;
		/// <summary>
		/// The same short-to-ListSortDirection cast as the photo comment list: 0 is Ascending, 1 is
		/// Descending, and other values pass through unchecked.
		/// </summary>
		public short commentSortDirection
		{
			get
			{
				return (short)commentSortDirectionValue;
			}
			set
			{
				commentSortDirectionValue = (ListSortDirection)value;
			}
		}
		public string newerCommentURL;
		public string olderCommentURL;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedCommentSummary
	{
		public long commentID;
		public int author;
		public string commentText;
		public DateTime commentDate;
		public UserInfo userInfo;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class BankTransactionHistoryHandlerResult
	{
		public List<MobileBankTransactionHistoryRow> TransactionHistory;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class MobileBankTransactionHistoryRow
	{
		/// <summary>
		/// Date and amount are pre-formatted strings, while sign and ordering come separately
		/// through IsPositive and SortOrder.
		/// </summary>
		public string MobileDisplayDescription;
		public string MobileDisplayTransactionDescription;
		public string MobileDisplayCreateDate;
		public string MobileDisplayAmount;
		public string MobileDisplayExplanation;
		public bool IsPositive;
		public int SortOrder;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedStoryLikeListHandlerResult
	{
		public FanFeedLikeSummary[] likes;
		internal ListSortDirection likeSortDirectionValue;
		/// <summary>
		/// The same unchecked short cast as the comment lists, here for likes.
		/// </summary>
		public short likeSortDirection
		{
			get
			{
				return (short)likeSortDirectionValue;
			}
			set
			{
				likeSortDirectionValue = (ListSortDirection)value;
			}
		}
		public string newerLikeURL;
		public string olderLikeURL;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedLikeSummary
	{
		/// <summary>
		/// Long id, while liker is an int user number.
		/// </summary>
		public long likeID;
		public int liker;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class ApplicationFeedbackHandlerResult
	{
		/// <summary>
		/// Defaults to true, like the other handler results in this file that initialize success.
		/// </summary>
		public bool success = true;
		public string errorMessage;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class ProfilePhotoUploadHandlerResult
	{
		public bool success;
		public string errorMessage;
		public UserInfo user;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class EmailAddressUserFinderHandlerResult
	{
		public Dictionary<string, UserInfo> users;
		public Dictionary<int, RelationshipStatus> statuses;
		/// <summary>
		/// Unlike the public fields in this class, these two are auto-properties. Any reflection
		/// code that walks only fields, or only properties, will treat them differently from their
		/// neighbors.
		/// </summary>
		public bool InvitationNumOverLimit { get; set; }
		public string ProfileUrl { get; set; }
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FanFeedStoryRepostHandlerResult
	{
		public bool success;
		public FanFeedStorySummary story;
		public FanFeedStoryVisitorStatus visitorStatus;
	}
	[Serializable]
	public class TrustFlowStatusHandlerResult
	{
		public bool success;
		/// <summary>
		/// Doubles here, while UserInfo holds the trust percentages as decimals.
		/// </summary>
		public double TrustBarPercentageDisplay;
		public double LoopFillingPercentageDisplay;
		public bool IsNextPageInterstitial;
		public TrustFlowDisplayType NextPageInterstitialType;
		public bool ActivityRemainderShown;
		/// <summary>
		/// The remainders use different types: the share remainder is an int count and the purchase
		/// remainder is a decimal amount.
		/// </summary>
		public int ShareRemainder;
		public decimal PurchaseRemainder;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class TrustFlowSetUserFavoriteHandlerResult : GeneralResponseResult
	{
		public string FeedBackString;
		public TrustFlowUserFavoriteActionStatus ActionStatus;
		public int RemainingCapacity;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class CoverPhotoUploadHandlerResult
	{
		public bool success;
		public string errorMessage;
		public AlbumPhoto photo;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class EmailRegistrationHandlerResult
	{
		public bool success;
		public string errorMessage;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class FacebookApplicationHandlerResult
	{
		public string ApplicationID;
		public string ApplicationName;
	}

	[Serializable]
	public class UserPasswordResetResultHandler
	{
		public bool success;
		public string errorMessage;
		public string formCode;
	}

	[Serializable]
	public class TwitterApplicationResult
	{
		public string AppId;
		public string AppSecret;
		public string AppUrl;
		public string AppPassword;
		public string AppHost;
	}

	[Serializable]
	public class ExternalApplicationResult
	{
		public string FBAppID;
		public string FBAppName;
		public string TwitterAppId;
		public string TwitterAppSecret;
		public string TwitterAppUrl;
		/// <summary>
		/// An int choice paired with a URL string; the iOS pair below follows the same shape.
		/// </summary>
		public int AndroidLandingPageChoice;
		public string AndroidLandingPageURL;
		public int iOSLandingPageChoice;
		public string iOSLandingPageURL;
		public bool iOSUserKickOutMethodInUse;
		public int CommunicationDropDownRefreshInterval;
		public bool iOSInviteSplashPageSwitch;
		public int DataRequestDelayTime;
		public string TwitterRequestTokenUrl;
		public string TwitterAuthorizeUrl;
		public string TwitterAccessTokenUrl;
		public string TwitterCallbackUrl;
		public string iOSECODeviceID;
		public short iOSTrustFlowOn;
		public short AndroidTrustFlowOn;
		public bool ShowSlideShow;
		public bool showInviteAllButton;
		public string aapLink;
	}


	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class UserRegistrationHandlerResult
	{
		public bool success;
		public bool isQualifiedInfluencer;
		public string errorMessage;
		public StatusHandlerResult status;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class SecurityQuestionsHandlerResult
	{
		public Dictionary<int, string> SecurityQuestionsList;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class SecurityQuestionAndAnswerHandlerResult
	{
		public bool success;
		public string errorMessage;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class MarketPlaceHandlerResult
	{
		public bool success;
		public string errorMessage;
		public List<MarketPlaceListingItem> items;
		public string nextAddress;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class MarketPlaceListingItem
	{
		public string Description;
		public string Name;
		public decimal ListPrice;
		public string PrimaryPhotoURL;
		public string EncodedListingID;
		public string PhotoUrl;
		public string fbreferrer;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class CountryStateListHandlerResult
	{
		public bool success;
		public string errorMessage;
		/// <summary>
		/// The id arrays keep a definite order, while the dictionaries map each id to a name.
		/// Iterate the arrays to preserve that order, since Dictionary enumeration order is not
		/// guaranteed, and guard against an id that is missing from a dictionary.
		/// </summary>
		public long[] countryIDs;
		public Dictionary<long, string> countryNames;
		public long[] stateIDs;
		public Dictionary<long, string> stateNames;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class SecurityFlowCreditCardHandlerResult
	{
		public bool success;
		public string errorMessage;
		public List<string> errors;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class CountryDialingCodeHandlerResult
	{
		public bool success;
		public string errorMessage;
		/// <summary>
		/// Same array-plus-dictionaries pattern as CountryStateListHandlerResult, with int keys:
		/// countryIDs gives the order, and both dictionaries are looked up by those ids.
		/// </summary>
		public Dictionary<int, string> countryDialingCodes;
		public Dictionary<int, string> countryNames;
		public int[] countryIDs;
		public int phoneNumberMaximumLength;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class PhoneVerificationHandlerResult
	{
		public bool success;
		public string errorMessage;
		public string securityToken;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class SecurityProgressResult
	{
		/// <summary>
		/// An int despite the Text in its name, so formatting it as a percentage is left to the
		/// reader.
		/// </summary>
		public int percentageValueText;
		public bool success;
		public string errorMessage;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class SecurityFlowPayPalResult
	{
		public bool success;
		public string errorMessage;
		public string PayPalURL;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class SecurityPayPalCheckResult
	{
		public bool success;
		public string status;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class AuctionBidMobile
	{
		public decimal AuctionBidAmount;
		public int AuctionBidID;
		public int AuctionID;
		public DateTime CreateDate;
		public bool IsAutoBid;
		public int UserNo;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class MarketPlaceItemHandlerResult
	{
		public string NotesToBuyer;
		public bool success;
		public string errorMessage;
		public bool isAuction;
		public bool priceAccepted;
		public List<mobilePhotoInfo> photos;
		public ProvideListingPrice priceDetail;
		public AuctionBidMobile[] uniqueBids;
		public List<PBlogBE> blogs;
		public int auctionID;
		public long liveVersion;
		/// <summary>
		/// A relative TimeSpan like providingStoryResult.AuctionRemaingTime; it does not count down
		/// by itself.
		/// </summary>
		public TimeSpan remainingTime;
		public TimeSpan sponsorDuration;
		public ProvideListingType listingType;
		public bool purchaseSuccess;
		public string leadingBidderName;
		public bool userIsHighBidder;
		public bool hasRemainingSupply;
		public long ListingVersionID;
		public string ProductName;
		public string AuthorName;
		public string AuthorProfilePhoto;
		public int AuthorFeedbackScore;
		public int AuthorPositivePercentage;
		public string SponsorName;
		public string SponsorProfilePhoto;
		public decimal ProposedPricePostRebate;
		public decimal ProductPrice;
		public decimal ShippingPrice;
		public decimal RebateAmount;
		public int ProductQuantity;
		public string ShippingDetails;
		public string ListingCategory;
		public string ListingCategorySearchURL;
		public string ListingDescription;
		public string ListingNotes;
		public string TargetedLocationLabel;
		public string AuctionTimeRemainderHTML;
		public string SponsorTimeRemainderHTML;
		public string PurchaseFormQueryString;
		public decimal PreviousPrice;
		public string EnteredBidText;
		public decimal NextBid;
		public string NextBidCueText;
		public decimal CashBackAmount;
		public decimal CashBackPrice;
		public decimal CashBackRatio;
		public string CashBackPriceNoun;
		public int NewSellerFeedbackThreshold;
		public string ListingTypeDisplayName;
		public int RootSellerUserNo;
		public int OwnerUserNo;
		/// <summary>
		/// The full seller record sits alongside RootSellerUserNo; nothing here checks that the two
		/// agree.
		/// </summary>
		public UserInfo RootSellerUserInfo;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class mobilePhotoInfo
	{
		public short Height;
		public short Width;
		public string ImageUrl;


		/// <summary>
		/// Argument order is height, width, then URL, while AlbumPhotoImage prints width first.
		/// Both sizes are short, so swapping them compiles and silently transposes the image. Being
		/// the only constructor, it removes the implicit parameterless one, so new
		/// mobilePhotoInfo() does not compile.
		/// </summary>
		public mobilePhotoInfo (short h, short w, string i)
		{
			ImageUrl = i;
			Width = w;
			Height = h;
		}
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class ProvideListingPrice
	{
		/// <summary>
		/// A const belongs to the type and is fixed at compile time, so it never varies per listing
		/// and cannot be set from data; reading it always yields false.
		/// </summary>
		public const bool BuyerRequirementSatisfied = false;

		public DateTime CreateDate;
		/// <summary>
		/// Null means no distance was given, which is distinct from 0.
		/// </summary>
		public int? Distance;
		public int FrequencyTypeDetail;
		public int ListingID;
		public string NotesToBuyer;
		public string OtherNotes;
		public long PriceVersionID;
		public decimal ShippingPrice;
		public int TargetedCountryID;
		public long? TargetedLocationVersionID;
		public string ZipCode;
		/// <summary>
		/// These nullable flags have three states, so check HasValue before treating a missing
		/// value as false.
		/// </summary>
		public bool? BlockInsufficientScore;
		public bool? BlockNonAAP;
		public bool? BlockUnpaidItemCase;
		public bool? BlockUnshippedCountries;
		public string DistanceUnitAbbv;
		public int? InitialQuantity;
		public int? InsufficientScore;
		public bool IsVirtualItem;
		public decimal ListPrice;
		public decimal MaxEarningsPrice;
		public decimal MinEarningsPrice;
		/// <summary>
		/// Static, so one value is shared by every ProvideListingPrice and is not part of any
		/// single object's state. It stays 0 until something assigns it.
		/// </summary>
		public static int NotesToBuyerLengthLimit;
		public int? NumUnpaidDays;
		public int? NumUnpaidItems;
		/// <summary>
		/// The nullable custom flag differs from the plain bool default flag, so only the custom
		/// one can be unset.
		/// </summary>
		public bool? UseCustomBuyerRequirements;
		public bool UseDefaultBuyerRequirements;
	}

	[Serializable]
	[global::Android.Runtime.Preserve(AllMembers = true)]
	public class AuctionBid
	{
		public decimal AuctionBidAmount;
		public int AuctionBidID;
		public int AuctionID;
		public System.DateTime CreateDate;
		public bool IsAutoBid;
		public decimal MaxBidAmount;
		/// <summary>
		/// Nullable like MetBuyerRequirements and PaidDownZero, so absence is kept distinct from 0
		/// or false.
		/// </summary>
		public Nullable<long> PurchasePageLandID;
		public int UserNo;
		public Nullable<bool> MetBuyerRequirements;
		public Nullable<bool> PaidDownZero;
	}
}
