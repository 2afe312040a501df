using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// When purchase-related monetary transactions are registered in Money, they identify user accounts as debit and credit according to roles.
	/// If an ActorID is specified when the monetary transaction is initiated, and the ActorID differs from the user account whom possess the primary role of the transaction, then the corresponding participant role is added to the monetary transaction, noting the acting account
	/// </summary>
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum ProvidePurchaseParticipant {
		/// <summary>
		/// The numbers identify account roles on money transactions, so existing values must not
		/// move.
		/// </summary>
		ListingOwner = 1,
		Shopper = 2,
		StoryActor = 3,
		AdCreator = 4,
		AdFunder = 5,
		Blogger = 6,
		Teacher = 7,
		PromoterGeneration1 = 8,
		PromoterGeneration2 = 9,
		ShopperRebate = 10,
		SponsoredSaleCommission = 11
	}
}
