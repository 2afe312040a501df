/*
 * Turns server feed summaries into Story objects for display. ConvertNewsFeedData walks the list,
 * drops entries whose storyType is not in SupportingType, and passes the rest to
 * ConvertFanFeedSummaryToStory. That method picks one of four binders by testing storyType against
 * the OneLayerStory, TwoLayerStory, OneLayerProvide and TwoLayerProvide enums in that order.
 * One-layer binders copy a single summary, while two-layer binders split a wrapping summary and
 * its quotedStory into outer and inner fields. Each binder looks up the story's visitor status in
 * the shared dictionary, and the two story binders then run BindStoryAttachmentData to choose a
 * PhotoLayout code.
 */
using System;
using Xamarin;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	public class NewsFeedUtilities
	{
		/// <summary>
		/// Whitelist of raw storyType codes accepted by ConvertNewsFeedData; a code missing here is
		/// skipped even if a binder enum lists it. In the provide group each base code is followed
		/// by its comment, like and repost variants at base+1, +2 and +3.
		/// </summary>
		public enum SupportingType {
			// provide
			ProvidingItem = 64,
			BoughtProvidedItem = 72,
			ProvidingItemViaAuction = 80,
			BidOnAuction = 84,
			ReceivedBidOnAuction = 88,
			BoughtItemViaAuction = 92,
			SoldItemViaAuction = 96,
			ProvidingItemComment = 65,
			ProvidingItemLike = 66,
			ProvidingItemRepost = 67,
			BoughtProvidedItemComment = 73,
			BoughtProvidedItemLike = 74,
			BoughtProvidedItemRepost = 75,
			ShareProvidedItemComment = 77,
			ShareProvidedItemLike = 78,
			ShareProvidedItemRepost = 79,
			ProvidingItemViaAuctionComment = 81,
			ProvidingItemViaAuctionLike = 82,
			ProvidingItemViaAuctionRepost = 83,
			BidOnAuctionComment = 85,
			BidOnAuctionLike = 86,
			BidOnAuctionRepost = 87,
			ReceivedBidOnAuctionComment = 89,
			ReceivedBidOnAuctionLike = 90,
			ReceivedBidOnAuctionRepost = 91,
			BoughtItemViaAuctionComment = 93,
			BoughtItemViaAuctionLike = 94,
			BoughtItemViaAuctionRepost = 95,
			SoldItemViaAuctionComment = 97,
			SoldItemViaAuctionLike = 98,
			SoldItemViaAuctionRepost = 99,
			// story
			WallPost = 1,
			PhotoUpload = 2,
			PhotoComment = 6,
			LikePhoto = 26,
			RepostedWallPost = 20,
			LikeWallPost = 30,
			VelsavoWelcome=124,
			VelsavoDefaultAvatar=128,
			ProfileAlbumPhotoUpload=112,
			NewCashOut=132,
			CommunityCreation=116
		};

		/// <summary>
		/// Converts the news feed data.
		/// </summary>
		/// <returns>The news feed data.</returns>
		/// <param name="responseStories">Response stories.</param>
		/// <param name="visitorStatuses">Visitor statuses.</param>
		public static List<Story> ConvertNewsFeedData(List<FanFeedStorySummary> responseStories, Dictionary<long, FanFeedStoryVisitorStatus> visitorStatuses){
			// Returns an empty list, not null, for null or empty input; an empty visitorStatuses
			// also yields an empty list even when stories are present.
			if(responseStories == null || responseStories.Count == 0 || visitorStatuses == null || visitorStatuses.Count == 0){
				return new List<Story>();
			}//if
				
			// Capacity is one more than the input count; the result can only be shorter, since
			// filtered and null stories are dropped.
			List<Story> feedStories = new List<Story>(responseStories.Count + 1);
			try {
				int len = responseStories.Count;
				for (var i = 0; i < len; i++) {
					// storyType is cast to int because Enum.IsDefined needs a value of the enum's
					// underlying type; an unlisted code is logged and skipped, so the output keeps
					// input order minus those entries.
					if(Enum.IsDefined(typeof(SupportingType), (int)responseStories[i].storyType)==false){
						System.Console.WriteLine("UnsupportingType " + (int)responseStories[i].storyType);
						continue;
					}//if
					Story story = ConvertFanFeedSummaryToStory(responseStories[i], visitorStatuses);
					// Null means the type matched none of the four binder enums, or a provide type
					// lacked product data; such stories are dropped silently.
					if(story!=null){
						feedStories.Add(story);
					}
				} 
			} catch (Exception e) {
				// An exception escaping the loop is reported and the partial list is discarded, so
				// the caller gets either every convertible story or none. Binders catch their own
				// exceptions, so this mainly covers the loop itself, such as a null element in
				// responseStories.
				Insights.Report (e);
				feedStories = new List<Story>();
			}

			return feedStories;
		}

		/// <summary>
		/// Routing is by first match; if a code appeared in two enums the earlier branch wins.
		/// Provide branches also need provideStoryResult and its ProductName to be non-null on the
		/// summary itself, otherwise null is returned.
		/// </summary>
		public static Story ConvertFanFeedSummaryToStory(FanFeedStorySummary storySummary, Dictionary<long, FanFeedStoryVisitorStatus> visitorStatuses){
			// Binding Data Into Story
			if(Enum.IsDefined(typeof(OneLayerStory), (int)storySummary.storyType)){
				return BindOneLayerStoryData(storySummary, visitorStatuses);
			}else if(Enum.IsDefined(typeof(TwoLayerStory), (int)storySummary.storyType)){
				return BindTwoLayerStoryData(storySummary, visitorStatuses);
			}else if(Enum.IsDefined(typeof(OneLayerProvide), (int)storySummary.storyType) && storySummary.provideStoryResult!=null && storySummary.provideStoryResult.ProductName!=null){
				return BindOneLayerProvideData(storySummary, visitorStatuses);
			}else if(Enum.IsDefined(typeof(TwoLayerProvide), (int)storySummary.storyType) && storySummary.provideStoryResult!=null && storySummary.provideStoryResult.ProductName!=null){
				return BindTwoLayerProvideData(storySummary, visitorStatuses);
			}//if
			return null;
		}

		/// <summary>
		/// Binds the story attachment data.
		/// </summary>
		/// <param name="story">Story.</param>
		private static void BindStoryAttachmentData(Story story){
			// Reads story.attachments, so it must run after a binder has copied them; with null or
			// no attachments PhotoLayout is left untouched. The hundreds digit of the code is the
			// photo count, with 5 meaning more than four. Any exception is swallowed with a
			// console line, leaving PhotoLayout as it was.
			try {
				FanFeedStorySummaryAttachment[] attachments = story.attachments;
				if (attachments!=null && attachments.Length != 0){
					if (attachments.Length == 1){ // Bound to Mobile Layout 1.
						story.PhotoLayout = 101;
					}else if (attachments.Length == 2){
						// Two photos give 201 when both thumbnails are wider than tall, 202 when
						// both are taller than wide, and 203 otherwise; for example, 800x600 with
						// 600x800 gives 203, as does any pair with an exactly square thumbnail.
						if (attachments[0].thumbnailWidth > attachments[0].thumbnailHeight && attachments[1].thumbnailWidth > attachments[1].thumbnailHeight) {
							story.PhotoLayout = 201;
						} else if (attachments[0].thumbnailWidth < attachments[0].thumbnailHeight && attachments[1].thumbnailWidth < attachments[1].thumbnailHeight) {
							story.PhotoLayout = 202;
						} else
						{
							story.PhotoLayout = 203;

						}
					}else if (attachments.Length == 3){
						// Only the first thumbnail decides: a width/height ratio strictly between
						// 0.66 and 1.5 gives 301. A 1200x800 first photo has a ratio of exactly
						// 1.5, fails the strict test and becomes 302, while 600x900 (0.667) gives
						// 301. Outside the band, wider means 302 and taller means 303.
						if ((float)attachments [0].thumbnailWidth / (float)attachments [0].thumbnailHeight < 1.5 && (float)attachments [0].thumbnailWidth / (float)attachments [0].thumbnailHeight > 0.66) {
							story.PhotoLayout = 301;
						} else if (attachments[0].thumbnailWidth > attachments[0].thumbnailHeight) {
							story.PhotoLayout = 302;
						} else if (attachments[0].thumbnailWidth < attachments[0].thumbnailHeight) {
							story.PhotoLayout = 303;
						}


					}else if(attachments.Length==4){
						// Same rule as for three photos, giving 401, 402 or 403.
						if ((float)attachments [0].thumbnailWidth / (float)attachments [0].thumbnailHeight < 1.5 && (float)attachments [0].thumbnailWidth / (float)attachments [0].thumbnailHeight > 0.66) {
							story.PhotoLayout = 401;
						} else if (attachments [0].thumbnailWidth > attachments [0].thumbnailHeight) {
							story.PhotoLayout = 402;
						} else if (attachments [0].thumbnailWidth < attachments [0].thumbnailHeight) {
							story.PhotoLayout = 403;
						}

					}else if (attachments.Length > 4) {
						// Only the first five thumbnails are examined, whatever the total, and
						// each with a width/height ratio above 1.5 counts as wide. Three or more
						// wide gives 501, else 502; for example, ratios 2.0, 1.8, 1.6, 1.0 and 0.7
						// count 3 and give 501.
						int counter = 0;
						for (int i = 0; i < 5; i++) {
							if ((float)attachments [i].thumbnailWidth / (float)attachments [i].thumbnailHeight > 1.5) {
								counter++;
							} 

						} 
						story.PhotoLayout = counter > 2 ? 501 : 502;
					}//if (attachments.Length == 1)
				} 
			} catch (Exception e) {
				Console.WriteLine ("Exception");
			}
		}


		/// <summary>
		/// Binds the one layer story data.
		/// </summary>
		/// <param name="summary">Summary.</param>
		/// <param name="visitorStatuses">Visitor statuses.</param>
		private static Story BindOneLayerStoryData(FanFeedStorySummary summary, Dictionary<long, FanFeedStoryVisitorStatus> visitorStatuses){
			Story feedstory = new Story();
			// Fields are copied in order inside one try, so an exception leaves the earlier fields
			// set and the later ones at their defaults; the story is still returned and still gets
			// a layout.
			try {
				feedstory.storyType = summary.storyType;				
				feedstory.StoryID = summary.storyID;
				feedstory.RawStoryID = summary.rawStoryID;
				feedstory.UserNumber = summary.postUser;
				feedstory.PostTime = summary.storyDate;
				feedstory.PostText = summary.postText;
				feedstory.NumOfLike = summary.likeCount;
				feedstory.NumOfComment = summary.commentCount;
				feedstory.attachments = summary.attachments;
				feedstory.commentListURL = summary.commentListURL;
				feedstory.likeListURL = summary.likeListURL;
				// -1 fills the outer user number for stories without an outer layer.
				feedstory.OutterUserNumber = -1;
				feedstory.ActionText = summary.storyDescriptionTextFragments;
				feedstory.Type = summary.storyType;
				feedstory.UserInformation = summary.userinfo;
				feedstory.UserName = summary.userinfo.name;
				// A null userinfo or a failed profilePhotos[80] lookup throws here, and the
				// remaining fields are not copied.
				feedstory.UserImage = summary.userinfo.profilePhotos[80];
				feedstory.gender = summary.userinfo.gender;
				feedstory.PowerLevel = summary.userinfo.powerLevel;
				feedstory.FirstName= summary.userinfo.firstName;
				feedstory.LastName= summary.userinfo.lastName;
				feedstory.similarStories =summary.similarStories;
				feedstory.SimiliarStoriesVisitorStatus = summary.visitorStatuses;
				feedstory.trustFlowCreditable = summary.trustFlowCreditable;
				// A null video address is stored as an empty string.
				feedstory.videoAddress = !String.IsNullOrEmpty(summary.videoAddress) ? summary.videoAddress : "";
				// A missing key throws KeyNotFoundException, which is caught and reported; as this
				// is the last assignment, every other field is already set.
				feedstory.VisitorStatus = visitorStatuses[summary.storyID];
			} catch (Exception e) {
				Insights.Report (e);
			}
			// Runs outside the try, so the layout is computed even after a failed copy.
			BindStoryAttachmentData(feedstory);
			return feedstory;
		}

		/// <summary>
		/// Binds the two layer story data.
		/// </summary>
		/// <param name="summary">Summary.</param>
		/// <param name="visitorStatuses">Visitor statuses.</param>
		private static Story BindTwoLayerStoryData(FanFeedStorySummary summary, Dictionary<long, FanFeedStoryVisitorStatus> visitorStatuses){
			Story feedstory = new Story();
			try{
				// The quoted story fills the plain fields and the wrapping summary fills the
				// Outter fields. A null quotedStory stops the copy at the first inner read,
				// leaving only storyType set.
				feedstory.storyType = summary.storyType;
				//inner layer

				feedstory.PostText = summary.quotedStory.postText;
				feedstory.PostTime = summary.quotedStory.storyDate;
				feedstory.UserNumber = summary.quotedStory.postUser;
				feedstory.StoryID = summary.quotedStory.storyID;
				feedstory.RawStoryID = summary.rawStoryID;

				//outter layer

				feedstory.OutterStoryID = summary.rawStoryID;
				feedstory.OutterUserNumber = summary.postUser;
				feedstory.OutterPostTime = summary.storyDate;
				feedstory.OutterPostText = summary.postText;
				// Counts and list URLs belong to the wrapper, while attachments come from the
				// quoted story, so the photo layout reflects the inner post.
				feedstory.NumOfLike = summary.likeCount;
				feedstory.NumOfComment = summary.commentCount;
				feedstory.attachments = summary.quotedStory.attachments;
				feedstory.commentListURL = summary.commentListURL;
				feedstory.likeListURL = summary.likeListURL;

				//inner
				feedstory.Type = summary.quotedStory.storyType;

				//outter
				feedstory.OutterType = summary.storyType;
				feedstory.ActionText = summary.quotedStory.storyDescriptionTextFragments;
				feedstory.OutterActionText = summary.storyDescriptionTextFragments;
				feedstory.trustFlowCreditable = summary.trustFlowCreditable;

				//inner
				feedstory.UserInformation = summary.quotedStory.userinfo;
				feedstory.UserName = summary.quotedStory.userinfo.name;
				feedstory.UserImage = summary.quotedStory.userinfo.profilePhotos[80];
				feedstory.gender = summary.quotedStory.userinfo.gender;
				feedstory.PowerLevel = summary.quotedStory.userinfo.powerLevel;
				feedstory.FirstName = summary.quotedStory.userinfo.firstName;
				feedstory.LastName = summary.quotedStory.userinfo.lastName;

				//outer
				feedstory.OutterUserInformation = summary.userinfo;
				feedstory.OutterUserName = summary.userinfo.name;
				feedstory.OutterUserImage = summary.userinfo.profilePhotos[80];
				feedstory.OutterGender = summary.userinfo.gender;
				feedstory.OutterPowerLevel = summary.userinfo.powerLevel;
				feedstory.OutterFirstName = summary.userinfo.firstName;
				feedstory.OutterLastName = summary.userinfo.lastName;

				feedstory.similarStories = summary.similarStories;
				feedstory.SimiliarStoriesVisitorStatus = summary.visitorStatuses;
				feedstory.videoAddress = !String.IsNullOrEmpty(summary.quotedStory.videoAddress) ? summary.quotedStory.videoAddress : "";

				//visitor status
				feedstory.VisitorStatus = visitorStatuses.ContainsKey(summary.storyID) ? visitorStatuses[summary.storyID]  : visitorStatuses[summary.quotedStory.storyID];
				}catch(Exception e){
				Console.WriteLine ("Exception: "+e.Message);
			}
			BindStoryAttachmentData(feedstory);
			return feedstory;
		}

		/// <summary>
		/// Binds the one layer provide data.
		/// </summary>
		/// <param name="summary">Summary.</param>
		/// <param name="visitorStatuses">Visitor statuses.</param>
		private static Story BindOneLayerProvideData(FanFeedStorySummary summary, Dictionary<long, FanFeedStoryVisitorStatus> visitorStatuses){
			// No PostText or attachments are copied and BindStoryAttachmentData is not called, so
			// PhotoLayout stays at its default.
			Story feedstory = new Story();
			try {
				feedstory.storyType = summary.storyType;
				feedstory.StoryID = summary.storyID;
				feedstory.RawStoryID = summary.rawStoryID;
				feedstory.UserNumber = summary.postUser;
				feedstory.PostTime = summary.storyDate;
				feedstory.NumOfLike = summary.likeCount;
				feedstory.NumOfComment = summary.commentCount;
				feedstory.commentListURL = summary.commentListURL;
				feedstory.likeListURL = summary.likeListURL;
				feedstory.OutterUserNumber = -1;
				// Non-null here, since ConvertFanFeedSummaryToStory checked it and its ProductName
				// before routing.
				feedstory.provideStoryResult = summary.provideStoryResult;

				feedstory.ActionText = summary.storyDescriptionTextFragments;
				feedstory.trustFlowCreditable = summary.trustFlowCreditable;

				feedstory.UserInformation = summary.userinfo;
				feedstory.UserName = summary.userinfo.name;
				feedstory.UserImage = summary.userinfo.profilePhotos[80];
				feedstory.gender = summary.userinfo.gender;
				feedstory.PowerLevel = summary.userinfo.powerLevel;
				feedstory.FirstName = summary.userinfo.firstName;
				feedstory.LastName = summary.userinfo.lastName;
				feedstory.similarStories = summary.similarStories;
				feedstory.SimiliarStoriesVisitorStatus = summary.visitorStatuses;
				feedstory.videoAddress = !String.IsNullOrEmpty (summary.videoAddress) ? summary.videoAddress : "";
				feedstory.VisitorStatus = visitorStatuses [summary.storyID];
			} catch (Exception e) {
				Console.WriteLine ("Exception");
			}
			return feedstory;
		}

		/// <summary>
		/// Binds the two layer provide data.
		/// </summary>
		/// <returns>The two layer provide data.</returns>
		/// <param name="summary">Summary.</param>
		/// <param name="visitorStatuses">Visitor statuses.</param>
		private static Story BindTwoLayerProvideData(FanFeedStorySummary summary, Dictionary<long, FanFeedStoryVisitorStatus> visitorStatuses){
			Story feedstory = new Story();
			try {
				//outter layer
				feedstory.OutterType = summary.storyType;
				feedstory.UserNumber = summary.quotedStory.postUser;
				feedstory.StoryID = summary.quotedStory.storyID;
				feedstory.storyType = summary.storyType;
				feedstory.RawStoryID = summary.rawStoryID;
				feedstory.OutterStoryID = summary.storyID;
				feedstory.OutterUserNumber = summary.postUser;
				feedstory.OutterPostText = summary.postText;
				feedstory.PostTime = summary.quotedStory.storyDate;
				feedstory.OutterPostTime = summary.storyDate;
				feedstory.NumOfLike = summary.likeCount;
				feedstory.NumOfComment = summary.commentCount;
				feedstory.commentListURL = summary.commentListURL;
				feedstory.likeListURL = summary.likeListURL;
				feedstory.ActionText = summary.quotedStory.storyDescriptionTextFragments;
				feedstory.OutterActionText = summary.storyDescriptionTextFragments;
				feedstory.provideStoryResult = summary.quotedStory.provideStoryResult;
				feedstory.trustFlowCreditable = summary.trustFlowCreditable;
				//inner
				feedstory.UserInformation = summary.quotedStory.userinfo;
				feedstory.UserName = summary.quotedStory.userinfo.name;
				feedstory.UserImage = summary.quotedStory.userinfo.profilePhotos[80];
				feedstory.gender = summary.quotedStory.userinfo.gender;
				feedstory.PowerLevel = summary.quotedStory.userinfo.powerLevel;
				feedstory.FirstName = summary.quotedStory.userinfo.firstName;
				feedstory.LastName = summary.quotedStory.userinfo.lastName;

				//outer
				feedstory.OutterUserInformation = summary.userinfo;
				feedstory.OutterUserName = summary.userinfo.name;
				feedstory.OutterUserImage = summary.userinfo.profilePhotos[80];
				feedstory.OutterGender = summary.userinfo.gender;
				feedstory.OutterPowerLevel = summary.userinfo.powerLevel;
				feedstory.OutterFirstName = summary.userinfo.firstName;
				feedstory.OutterLastName = summary.userinfo.lastName;
				feedstory.similarStories = summary.similarStories;
				feedstory.SimiliarStoriesVisitorStatus = summary.visitorStatuses;
				feedstory.videoAddress = !String.IsNullOrEmpty (summary.quotedStory.videoAddress) ? summary.quotedStory.videoAddress : "";
				//visitor status
				feedstory.VisitorStatus = visitorStatuses [summary.storyID];

			} catch (Exception e) {
				Console.WriteLine ("Exception");
			}
			return feedstory;
		}
	}
}
