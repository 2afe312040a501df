using System;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Defines a notification object type.
	/// </summary>
	public enum NotificationObjectType {
		/// <summary>
		/// The values are grouped by decade in step with NotificationActionType: 1 photo, 11 feed,
		/// 21 blog, 31–33 listing.
		/// </summary>
		None = 0,
		Photo = 1,
		FeedStory = 11,
		FeedStoryAttachment = 12,
		BlogPost = 21,
		ProvideListing = 31,
		ProvideListingVersion = 32,
		ProvideAuction = 33,
		/// <summary>
		/// No longer used, use <see cref="NotificationObjectType.Advertisement"/>.
		/// </summary>
		[Obsolete("Use 'NotificationObjectType.Advertisement' instead to refer to this object.")]
		ApprovedOrRejectedAdvertisement = 41,
		/// <summary>
		/// No longer used, use <see cref="NotificationObjectType.ProvideListing"/>.
		/// </summary>
		[Obsolete("Use 'NotificationObjectType.ProvideListing' instead to refer to this object.")]
		ApprovedOrRejectedListing = 42,
		/**
		 * Object is a boost id - a blog boost id or an auction boost id, inferred from the action and the object id.
		 */
		Boost = 51,
		/// <summary>
		/// Advertisement and WallPost sit in their own decades, 61 and 71, apart from the obsolete
		/// 41 and 42.
		/// </summary>
		Advertisement = 61,
		WallPost = 71
	}
}
