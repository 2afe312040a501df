/*
 * Default values for a product listing form, all sent as strings. They cover auction, fixed and
 * reserve prices, shipping cost, durations with their labels, and sponsoring options. They also
 * cover buyer requirements such as feedback score bounds, unpaid-item limits with their maxima,
 * account protection and country shipping match, plus a success flag and error text. Numbers and
 * flags arrive as text, so any numeric use needs parsing.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
    public class ProductListingDefaultHandlerResult
    {
		public string priceAuction;
		public string priceFixed;
		public string reservePrice;
		public string shippingCost;
		public string durationID;
		public string sponsoringAllowed;
		public string sponsorDurationDays;
		public string accountProtetionRequired;
		public string unpaidItemLimitRequired;
		public string unpaidItemQuantity;
		public string unpaidItemPeriodDay;
		public string countryShippingMatchRequired;
		public string feedbackScoreRequired;
		public string feedbackScoreLowerBound;
        public string durationLabel;
        public string sponsoringdurationLabel;
        public string unpaidItemQuantityMax;
        public string unpaidItemPeriodDayMax;


		public bool success;
        public string errorMessage;
    }
}
