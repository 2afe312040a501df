/*
 * Two purchase roles whose values match ProvidePurchaseParticipant's first two members.
 */
using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum ProvidePurchaseUserRole {
		ListingOwner = 1,
		Shopper = 2
	}
}
