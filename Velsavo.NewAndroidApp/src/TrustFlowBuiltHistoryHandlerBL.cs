/*
 * Trust history response. It wraps an aggregate holding a paging bookmark, a transaction count, a
 * trust date, and items grouped by time range. Each range item turns its enum into a heading, and
 * each row turns its action type into a verb for display.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	public class TrustFlowBuiltHistoryResult : GeneralResponseResult
	{
		public TrustFlowActionHistoryAggBE trustBuiltHistory;
	}

	[Serializable]
	public class TrustFlowActionHistoryAggBE
	{
		public TrustFlowActionAggBookmark Bookmark;
		public List<TrustFlowActionHistoryAggTimeRangeBE> HistoryAggItemList;
		public int TransactionCount;
		public DateTime TrustDate;
	}

	[Serializable]
	public class TrustFlowActionAggBookmark
	{
		public Int32 ActorUserNo;
		public bool Continue;
		public DateTime Date;
		public Int32 TargetUserNo;
	}

	[Serializable]
	public class TrustFlowActionHistoryAggTimeRangeBE
	{
		public List<TrustFlowActionHistoryAggDisplayRowBE> AggList;
		public int NumberOfMonthsBack;
		public TrustFlowActionHistoryTimeRange TimeRangeEnum;

		/// <summary>
		/// Only the Months case reads NumberOfMonthsBack; for example, 3 gives "3 Months ago". Any
		/// enum value outside the six cases throws, so an unexpected value received from the server
		/// stops display at this getter.
		/// </summary>
		public string TimeRangeToDisplay
		{
			get {
				switch (TimeRangeEnum) {
				case TrustFlowActionHistoryTimeRange.Today:
					return "Today";
				case TrustFlowActionHistoryTimeRange.Yesterday:
					return "Yesterday";
				case TrustFlowActionHistoryTimeRange.ThisWeek:
					return "This Week";
				case TrustFlowActionHistoryTimeRange.ThisMonth:
					return "This Month";
				case TrustFlowActionHistoryTimeRange.Months:
					return NumberOfMonthsBack.ToString() + " Months ago";
				case TrustFlowActionHistoryTimeRange.Earlier:
					return "Earlier";
				default:
					throw new Exception("TrustFlowHistoryBL: TrustFlowActionHistoryTimeRange is not properly set!");
				}
			}
		}
	}

	[Serializable]
	public class TrustFlowActionHistoryAggDisplayRowBE
	{
		public TrustFlowHistoryDisplayActionType ActionType;
		public int ActorUserNo;
		public int Amount;
		/// <summary>
		/// These repeat the range fields of the parent item, and ActionToDisplay reads neither of
		/// them.
		/// </summary>
		public int NumberOfMonthsBack;
		public int TargetUserNo;
		public TrustFlowActionHistoryTimeRange TimeRangeEnum;
		public int TransactionCount;
		public int Value;

		/// <summary>
		/// Unlike TimeRangeToDisplay, an unknown action type returns "invalid" instead of throwing.
		/// </summary>
		public string ActionToDisplay
		{
			get {
				switch (ActionType) {
				case TrustFlowHistoryDisplayActionType.Share:
					return "shared";
				case TrustFlowHistoryDisplayActionType.Bid:
					return "bid";
				case TrustFlowHistoryDisplayActionType.Buy:
					return "bought";
				default:
					return "invalid";
				}
			}
		}
	}
}
