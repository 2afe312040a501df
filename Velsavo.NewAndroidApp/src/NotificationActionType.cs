using System;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Defines a notification action type.
	/// </summary>
	/// <remarks>
	/// There is no need to add a new value in this enum for a newly created row in database.
	/// Please use 'NotificationEntryType' instead to determine the text of the story
	/// and use 'NotificationObjectType' to refer the related object details.
	/// </remarks>
	public enum NotificationActionType {
		/// <summary>
		/// A type of action represnting a comment on an owned photo, a comment on a tagged photo, or a tag in a photo.
		/// </summary>
		PhotoComment = 1,
		/// <summary>
		/// A type of action representing a like on a photo tagged in or owned by this user.
		/// </summary>
		PhotoLike = 2,
		/// <summary>
		/// A type of action representing a tag in a photo.
		/// </summary>
		PhotoTag = 3,
		/// <summary>
		/// A type of action representing a comment on a feed story on a user's wall.
		/// </summary>
		FanFeedComment = 11,
		/// <summary>
		/// A type of action representing a like on a feed story on a user's wall.
		/// </summary>
		FanFeedLike = 12,
		/// <summary>
		/// A type of action representing a wall post on a user's wall.
		/// </summary>
		FanFeedWallPost = 13,
		/// <summary>
		/// A type of action representing a comment on an owned BlogPost.
		/// </summary>
		BlogPostComment = 21,
		/// <summary>
		/// A type of action representing a like on a blog post on the wall owned by user.
		/// </summary>
		WallBlogPostLike = 22,
		/// <summary>
		/// A type of action representing a blog post categorized into an owned blog category.
		/// </summary>
		[Obsolete("There is no database row corresponding to this action.  Use 'NotificationEntryType' instead to determine the text of the story, or use 'NotificationObjectType' to refer to the object.")]
		BlogPostCategorize = 23,
		/// <summary>
		/// A type of action representing a new follower for an owned blog.
		/// </summary>
		[Obsolete("There is no database row corresponding to this action.  Use 'NotificationEntryType' instead to determine the text of the story, or use 'NotificationObjectType' to refer to the object.")]
		BlogFollow = 24,
		/// <summary>
		/// A type of action representing an advertisement creation over owned post.
		/// </summary>
		[Obsolete("There is no database row corresponding to this action.  Use 'NotificationEntryType' instead to determine the text of the story, or use 'NotificationObjectType' to refer to the object.")]
		BlogPostAdvertisementCreation = 25,
		/// <summary>
		/// A type of action representing a purchase transaction on an item listed by user.
		/// </summary>
		PurchaseTransaction = 33,
		/// <summary>
		/// A type of action representing a bid by someone else on an auction listed by user.
		/// </summary>
		AuctionBid = 34,
		/// <summary>
		/// A type of action representing the approval or rejection of an
		/// advertisement that this user either created or sponsored.
		/// </summary>
		[Obsolete("There is no database row corresponding to this action.  Use 'NotificationEntryType' instead to determine the text of the story, or use 'NotificationObjectType' to refer to the object.")]
		ApprovedOrRejectedAdvertisement = 41,
		/// <summary>
		/// A type of action representing the approval or rejection of an
		/// listing, blog post, photo, or encyclopedia page that this user owns.
		/// </summary>
		[Obsolete("There is no database row corresponding to this action.  Use 'NotificationEntryType' instead to determine the text of the story, or use 'NotificationObjectType' to refer to the object.")]
		ApprovedOrRejectedListing = 42,
		/// <summary>
		/// A type of action representing a boost of a blog post or listing created by the user.
		/// </summary>
		[Obsolete("There is no database row corresponding to this action.  Use 'NotificationEntryType' instead to determine the text of the story, or use 'NotificationObjectType' to refer to the object.")]
		Boost = 51,
		/// <summary>
		/// Represents a notification that a surge earning is available.
		/// </summary>
		SurgeEarningsQuestStatus = 61,
	}
}
