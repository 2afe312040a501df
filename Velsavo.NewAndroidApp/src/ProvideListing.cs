	/*
	 * Listing data object that Preserve keeps whole through the Android linker. It holds author,
	 * category and country numbers, and separate version ids for the approved, live, newest and
	 * current version, along with photo and price versions. It also carries the list price, an
	 * earnings range, stock left, and sponsor-chain and auction links.
	 */
	using System;
	using Velsavo.NewAndroidApp;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Android.Runtime.Preserve(AllMembers = true)]
	public class ProvideListing
	{
		public Int32 AuthorUserNumber;
		public Int64 BlogPackageVersionID;
		public Int32 CategoryID;
		public Int32 CountryID;
		public DateTime CreateDate;
		public string Description;
		public Int64 ListingApprovedVersionID;
		public DateTime ListingDate;
		public Int32 ListingID;
		public Int64 ListingLiveVersionID;
		public Int64 ListingNewestVersionID;
		public Int32 ListingTypeDetailID;
		public String Name;
		public Nullable<Int32> Generation { get; set; }
		public Boolean IsSponsoredCopy { get; set; }
		public Nullable<Int32> LastAuctionID { get; set; }
		public Decimal ListPrice { get; set; }
		public Decimal MaxEarningsPrice { get; set; }
		public Decimal MinEarningsPrice { get; set; }


		public Nullable<Int32> OriginalAuctionId { get; set; }
		public Int64 PhotoVersionID{ get; set; }
		public ProvideListingPrice PriceDetail{ get; set; }
		public Int64 PriceVersionID{ get; set; }
		/// <summary>
		/// Nullable, so a missing value stays distinct from a count of zero.
		/// </summary>
		public Nullable<Int32> QuantityLeft{ get; set; }
		public Nullable<Int64> SponsorChainParentPurchaseTransactionID;
		public Nullable<Int64> SponsorChainRootPurchaseTransactionID;
		public Nullable<Int32> SponsorDurationDays;
		public Nullable<Boolean> SponsoringAllowed;
		public Nullable<Int64> TargetedLocationVersionID;
		public Int64 ThisVersionID{ get; set; }
		/// <summary>
		/// Text form of the listing, kept beside the numeric ListingID.
		/// </summary>
		public String EncodedListingID;
	}
}
