/*
 * Feed styles for provide stories with a second layer: a comment, like or repost on a one-layer
 * provide story.
 */
using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum TwoLayerProvide { // 64-127
		/// <summary>
		/// Each value is a OneLayerProvide base plus 1 for Comment, 2 for Like and 3 for Repost.
		/// For example, BidOnAuction 84 gives BidOnAuctionLike 86.
		/// </summary>
		ProvidingItemComment = 65,
		ProvidingItemLike = 66,
		ProvidingItemRepost = 67,
		BoughtProvidedItemComment = 73,
		BoughtProvidedItemLike = 74,
		BoughtProvidedItemRepost = 75,
		/// <summary>
		/// The Share group sits on base 76, which has no OneLayerProvide member.
		/// </summary>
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
		SoldItemViaAuctionRepost = 99
	}
}
