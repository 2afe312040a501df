using System;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Network gauge percentiles grouped under the main gauge; the indented comments mark the
    /// sub-gauges.
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    [Serializable]
    public class NetworkGaugesResult
    {
        public bool success;

        public bool EarningsOptimized;

        // Maximize your network
        public decimal MaximizeYourNetworkGaugePercentile;
        // --Build a Large Network
        public decimal BuildALargeNetworkGaugePercentile;
        // --Stimulate your Network
        public decimal StimulateYourNetworkGaugePercentile;
        // --Monetize your Network
        public decimal MonetizeYourNetworkGaugePercentile;
        // --Earning by Posting
        public decimal EarningByPostingGaugePercentile;
        // --Earning by Selling
        public decimal EarningBySellingGaugePercentile;
        // --Post Frequency
        public decimal PostFrequencyGaugePercentile;
        // --Post Quality
        public decimal PostQualityGaugePercentile;
        // --Offer Many Items for Sale
        public decimal OfferManyItemsForSaleGaugePercentile;
        // --Sponsor Many Items
        public decimal SponsorManyItemsGaugePercentile;

        /// <summary>
        /// The video centre link and how much of it has been watched.
        /// </summary>
        public string videoCenterURL;
        public int watchPercentage;
    }
}
