/*
 * Listing kinds are numbered from one, so the default zero names no member.
 */
using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum ProvideListingType {
		BlogPackage = 1,
		Product = 2,
		Service = 3,
		BuyProduct = 4,
		BuyService = 5
	}
}
