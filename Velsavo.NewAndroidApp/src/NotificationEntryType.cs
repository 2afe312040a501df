namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// A type of notification entry type action for story templates.
	/// </summary>
	public enum NotificationEntryType {
		/** When the user comments on a photo that they own. */
		CommentOnOwnedPhoto = 1,
		/** When the user comments on a photo that they are tagged in. */
		CommentOnTaggedPhoto = 2,
		/** When the user is tagged in a photo by another user. */
		TagInPhoto = 3,
		/** When the user likes on a photo that they own. */
		LikeOwnedPhoto = 4,
		/** When the user likes a photo that they are tagged in. */
		LikeTaggedPhoto = 5,
		/** When the user comments on a photo that the subject already commented on. */
		CommentFollowUpOnPhotoComment = 6,
		/** When a user comments on a story created by the user. */
		CommentOnOwnedWallPost = 11,
		/** When a user likes a story that the user created. */
		LikeOwnedWallPost = 12,
		/** When a user comments on a story that has commented on the user created. */
		CommentFollowUpOnFeedStoryComment = 13,
		/** When a user writes on user's wall. */
		WroteOnOwnedWall = 14,
		/** When a user likes on a video that the user created. */
		LikeOwnedVideo = 15,
		/** When a user comments on a blog post created by the user. */
		CommentOnOwnedBlogPost = 21,
		/** When a user likes a blog post created by the user. */
		LikeOwnedBlogPost = 22,
		/** When a user comments on a blog post the subject already commented on. */
		CommentFollowUpOnBlogPostComment = 23,
		/** When a user comments receives a reply to a comment on a blog post the subject already commented on. */
		CommentReplyToBlogPostComment = 24,
		/** When a blog post belonging to the user is categorized to a blog category by other user. */
		CategorizedOwnedBlogPost = 25,
		/** When a user follows a blog created by a user. */
		FollowOwnedBlog = 26,
		/** When an advertisement was created for a blog post created by the user. */
		CreatedAdvertisementForOwnedBlogPost = 27,
		/** When a user comments on a feed story about a provide listing that the user created. */
		CommentOnOwnedProvideListingCreationFeedStory = 31,
		/** When a user comments on a feed story about an ad that the user created. */
		CommentOnOwnedAdvertisementCreationFeedStory = 32,
		/** When a user comments on a feed story about earnings they received in Velsavo. */
		CommentOnOwnedEarningsFeedStory = 33,
		/** When a user likes a story about earnings they received in Velsavo. */
		LikeOwnedEarningsFeedStory = 34,
		/** When a user bids on an auction that the user created. */
		BidOnOwnedProvideAuction = 41,
		/** When a user is outbid on a bid that the user made on a product. */
		OutbidOnProvideAuctionBid = 42,
		/** When a user comments on a feed story about a bid that the user made on a product. */
		CommentOnProvideAuctionOwnedBidFeedStory = 43,
		/** When a user likes a story about a bid the user made on a product. */
		LikeProvideAuctionOwnedBid = 44,
		/** When a user comments on a feed story about a bid that the user received on a product. */
		CommentOnOwnedProvideAuctionReceivedBidFeedStory = 45,
		/** When a user purchases a product that another user listed. */
		PurchaseOwnedProvideListing = 46,
		/** When a user has his or her bid topped by another user. */
		BidCompetitionOnProvideAuction = 47,
		/** When a user likes on a listing owned by the user. */
		LikeOwnedListing = 48,
		/** When an advertisement that the user created or sponsored was approved. */
		ApprovalOfAdvertisement = 51,
		/** When an advertisement that the user created or sponsored was rejected. */
		RejectionOfAdvertisement = 52,
		/** When a product or service the user listed or placed into his or her global inventory or encyclopedia page was approved. */
		ApprovalOfProductOrService = 53,
		/** When a product or service the user listed or placed into his or her global inventory or encyclopedia page was rejected. */
		RejectionOfProductOrService = 54,
		/** When a blog post or product the user created was boosted. */
		BoostedOwnedAdvertisement = 55,
		/** When there is a notification about an earning opportunity. */
		SurgeEarningsQuest = 61,
		/** When a user became a fan of another user. */
		BecameFan = 81,
		/** When a user accepted a friend request of another user. */
		AcceptedFriend = 82
	}
}
