	/*
	 * Purchase record for a listing. It ties a listing version to shopper and owner users and
	 * their bank transactions, with prices, a pickup time, sponsor-chain links and recurrence
	 * flags. Preserve with AllMembers keeps every member through the Android linker, including
	 * members that are reached only by reflection during serialization.
	 */
	using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Android.Runtime.Preserve(AllMembers = true)]
	public class ListingPurchase
	{
		/// <summary>
		/// Members mix auto-properties and public fields, so a serializer set up to handle only one
		/// of these kinds skips the other.
		/// </summary>
		public long? AdPostLandID{ get; set; }
		public Nullable<Int64> CashBackBankTransactionID;
		public Nullable<Int32> CashBackPaymentPeriodID;
		public Int32 CoachUserNumber;
		public Nullable<DateTime> DecisionDate;
		public Nullable<Int32> AuctionID{ get; set; }
		public Nullable<bool> IsFinalSale;
		public Boolean IsParentRecurrence;
		public Boolean IsPrivatePurchase;
		public Boolean IsRecurringPurchase;
		public Int32 ListingID;
		public Int64 ListingVersionID;
		public Nullable<Boolean> IsPaid{ get; set; }
		public Nullable<Boolean> MetBuyerRequirements{ get; set; }
		public Int64 OwnerBankTransactionID;
		public Decimal OwnerAmountEarned;
		public Int32 OwnerUserNumber;
		public Nullable<Int64> ParentPurchaseTransactionID;
		public Int16 ProvidePurchaseTransactionRevision;
		public DateTime PurchaseDate;
		public Nullable<DateTime> NextPickupTimeUTC{ get; set; }
		public long? PurchasePageLandID{ get; set; }
		public long PurchaseTransactionID;
		public Nullable<bool> PaidDownZero{ get; set; }
		public Decimal ShippingPrice{ get; set; }
		public Decimal ShopperPurchasePrice{ get; set; }
		public Int64 ShopperBankTransactionID;
		public Int32 ShopperUserNumber;
		public Nullable<Int64> SponsorChainParentPurchaseTransactionID;
		public Nullable<Int64> SponsorChainRootPurchaseTransactionID;
		public Nullable<DateTime> SponsorEndTimeUTC;
		public Nullable<Int32> SponsorProvideListingID;
		public DateTime UpdateDate;
		/// <summary>
		/// A string form of the purchase, kept beside the numeric PurchaseTransactionID and not
		/// derived from it here.
		/// </summary>
		public String EncryptedPurchaseTransactionID;
		public DateTime? SponsorCountdownTimeUTC;
	}
}
