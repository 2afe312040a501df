using System;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// This enum map to Social Service C# type SocialServices.Social.UUserMethods.TrustFlowTimeRange.
	/// TrustFlowActionHistoryTimeRange define the time range of history actions (shares, bids, buys) on each user.
	/// </summary>
	[Serializable]
	public enum TrustFlowActionHistoryTimeRange {
		/// <summary>
		/// Invalid = 0 marks an unset range. The real ranges run from 1 to 6.
		/// </summary>
		Invalid = 0,
		
		/// <summary>
		/// Time range of recent actions tell the relation to the user start at 00:00:00 of today
		/// </summary>
		Today = 1,
		/// <summary>
		/// Time range of recent actions tell the relation to the user start at 00:00:00 of yesterday
		/// </summary>
		Yesterday = 2,
		/// <summary>
		/// Time range of recent actions tell the relation to the user since Monday of current week, where the first day of a week is Monday
		/// </summary>
		ThisWeek = 3,
		/// <summary>
		/// Time range of recent actions tell the relation to the user since the first day of current month
		/// </summary>
		ThisMonth = 4,
		/// <summary>
		/// Time range of recent actions tell the relation to the user since the later month
		/// </summary>
		Months = 5,
		/// <summary>
		/// Time range of recent actions older than the later year
		/// </summary>
		Earlier = 6
	}
}
