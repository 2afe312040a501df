/*
 * Provide feed styles in 64–127, each a base value that TwoLayerProvide extends by one to three.
 */
using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum OneLayerProvide { // 64-127
		ProvidingItem = 64,
		BoughtProvidedItem = 72,
		ProvidingItemViaAuction = 80,
		BidOnAuction = 84,
		ReceivedBidOnAuction = 88,
		BoughtItemViaAuction = 92,
		SoldItemViaAuction = 96
	}
}
