/*
 * Holds the state of one listing being composed as a plain data object, with every scalar field
 * stored as a string, including flags and numbers. The constructor fills in defaults so that a
 * fresh instance describes a one-time worldwide auction of quantity one with no photos. A second
 * group of properties carries display names and labels that sit alongside the stored values.
 */
namespace Velsavo.NewAndroidApp
{
    public class ProductListing
    {
		/// <summary>
		/// Flags hold the text "True" or "False" rather than a bool, so any code reading them must
		/// compare strings. Numeric fields such as duration, quantity, the unpaid-item limits and
		/// the feedback bound are also text and need parsing before arithmetic.
		/// </summary>
		public ProductListing()
		{
			terms = "False";
			itemName = "";
			itemDescription = "";
			listingType = "Product";
			saleType = "Auction";
			category = "";
			purchaseType = "One-time";
			price = "";
			reservePrice = "";
			duration = "4";
			quantity = "1";
			shippingCost = "";
			targetLocation = "worldwide";
			// The four target arrays start as null rather than empty, so readers must null-check
			// targetCountry, targetState, targetCity and targetPostalCode before reading Length;
			// the default worldwide/everywhere target uses none of them.
			targetCountry = null;
			targetLocationType = "everywhere";
			targetState = null;
			targetCity = null;
			targetPostalCode = null;
			sponsoringAllowed = "True";
			sponsorDurationDays = "60";
			sellerNotes = "";
			buyerRequirementsTemplate = "Default";
			accountProtetionRequired = "True";
			unpaidItemLimitRequired = "False";
			unpaidItemQuantity = "20";
			unpaidItemPeriodMonth = "1";
			countryShippingMatchRequired = "False";
			feedbackScoreRequired = "False";
			feedbackScoreLowerBound = "500";
			// Four photo slots, numbered 0 to 3, each carry a template, width, height and storage
			// location, and all of them stay empty until filled.
			photoTemplate0 = "";
			photoWidth0 = "";
			photoHeight0 = "";
			photoStorageLocation0 = "";
			photoTemplate1 = "";
			photoWidth1 = "";
			photoHeight1 = "";
			photoStorageLocation1 = "";
			photoTemplate2 = "";
			photoWidth2 = "";
			photoHeight2 = "";
			photoStorageLocation2 = "";
			photoTemplate3 = "";
			photoWidth3 = "";
			photoHeight3 = "";
			photoStorageLocation3 = "";
			// -1 lies outside slots 0 to 3, so a fresh listing starts with no slot picked as the
			// cover.
			photoCoverIndex = "-1";
			afterSubmitted = "False";
			listingID = "0";

			// Of the display properties, only these two labels get defaults here. The constructor
			// does not derive them from duration or sponsorDurationDays, so each value and its
			// label must be set together to stay consistent.
			durationLabel = "7 Days";
			sponsoringDurationLabel = "60 days";
		}
        public string terms { get; set; }
        public string itemName { get; set; }
        public string itemDescription { get; set; }
        public string listingType { get; set; }
        public string saleType { get; set; }
        public string category { get; set; }
        public string purchaseType { get; set; }
        public string price { get; set; }
        public string reservePrice { get; set; }
        public string duration { get; set; }
        public string quantity { get; set; }
        public string shippingCost { get; set; }
        public string targetLocation { get; set; }
        public string[] targetCountry { get; set; }
        public string targetLocationType { get; set; }
        public string[] targetState { get; set; }
        public string[] targetCity { get; set; }
        public string[] targetPostalCode { get; set; }
        public string sponsoringAllowed { get; set; }
        public string sponsorDurationDays { get; set; }
        public string sellerNotes { get; set; }
        public string buyerRequirementsTemplate { get; set; }
        public string accountProtetionRequired { get; set; }
        public string unpaidItemLimitRequired { get; set; }
        public string unpaidItemQuantity { get; set; }
        public string unpaidItemPeriodMonth { get; set; }
        public string countryShippingMatchRequired { get; set; }
        public string feedbackScoreRequired { get; set; }
        public string feedbackScoreLowerBound { get; set; }
        public string photoTemplate0 { get; set; }
        public string photoWidth0 { get; set; }
        public string photoHeight0 { get; set; }
        public string photoStorageLocation0 { get; set; }
        public string photoTemplate1 { get; set; }
        public string photoWidth1 { get; set; }
        public string photoHeight1 { get; set; }
        public string photoStorageLocation1 { get; set; }
        public string photoTemplate2 { get; set; }
        public string photoWidth2 { get; set; }
        public string photoHeight2 { get; set; }
        public string photoStorageLocation2 { get; set; }
        public string photoTemplate3 { get; set; }
        public string photoWidth3 { get; set; }
        public string photoHeight3 { get; set; }
        public string photoStorageLocation3 { get; set; }
        public string photoCoverIndex { get; set; }
        public string afterSubmitted { get; set; }
        public string listingID { get; set; }


        /// <summary>
        /// categoryName, the name arrays and photo0 to photo3 are not set by the constructor and
        /// stay null until assigned.
        /// </summary>
        public string categoryName { get; set; }
        public string[] targetCountryName { get; set; }
        public string[] targetStateName { get; set; }
        public string[] targetCityName { get; set; }
        public string[] targetPostalName { get; set; }
        public string durationLabel { get; set; }
        public string sponsoringDurationLabel { get; set; }
        public string photo0 { get; set; }
        public string photo1 { get; set; }
        public string photo2 { get; set; }
        public string photo3 { get; set; }

        
    }
}
