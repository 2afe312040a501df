	/*
	 * One feedback entry on a purchase: the commentator and their role, entered text and rating,
	 * time, and the ids linking it to the purchase transaction.
	 */
	using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Android.Runtime.Preserve(AllMembers = true)]
	public class ProvidePurchaseFeedback
	{
		/// <summary>
		/// Static, so one value is shared by all instances instead of being stored with each entry.
		/// </summary>
		public static int CommentaryLengthLimit;
		public ProvidePurchaseUserRole CommentatorRole;
		public int CommentatorUserNumber;
		public string EnteredCommentary;
		public ProvidePurchaseReputationRating EnteredReputationRating;
		public DateTime FeedbackTime;
		public long ProvidePurchaseFeedbackID;
		public long ProvidePurchaseTransactionID;
	}
}
