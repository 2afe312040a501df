/*
 * Seller rating response. It holds feedback comments with next and previous page addresses, and
 * counts per reputation rating over a month, half year and year. It also has lists of category
 * ratings and of purchased products, with price, name and encoded listing id kept in parallel
 * lists.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class SellerRatingHandlerResult
    {
        public bool success;
        public String errorMessage;
        public List<ProvidePurchaseFeedback> comments;
        public Int32 newSellerFeedbackLimit;
        public Int32 detailRatingHiddenLimit;
        public Dictionary<ProvidePurchaseReputationRating, Int32> reputationMonth;
        public Dictionary<ProvidePurchaseReputationRating, Int32> reputationHalfYear;
        public Dictionary<ProvidePurchaseReputationRating, Int32> reputationYear;
        public List<Int32> categoryRatingPercentage;
        public List<Double> categoryRatingAverage;
        public List<Int32> ratingQuantity;
        /// <summary>
        /// These three product lists are separate, and nothing here makes their lengths match.
        /// </summary>
        public List<Decimal> PaidPriceList;
        public List<String> ProductNameList;
        public List<String> EncodedListingIDList;
        public String CommentsNextPageAddress;
        public String CommentsPreviousPageAddress;
    }
}
