using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// A value aggregating buyer and seller ratings of a purchase.
	/// </summary>
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum ProvidePurchaseReputationRating {
		/// <summary>
		/// The ratings are spaced by 10. Unspecified = 0 is also the default of an unset rating.
		/// </summary>
		Unspecified = 0,
		Positive = 10,
		Neutral = 20,
		Negative = 30
	}
}
