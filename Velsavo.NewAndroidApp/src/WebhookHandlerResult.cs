/*
 * Network activity history for a chart: a success flag, a title, and aggregated data points with
 * decimal values. Each aggregate covers one user between a UTC begin date and end date. It holds
 * NetworkActivityHistoryDataPoint entries keyed by power level, each carrying a value of type T.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Preserve(AllMembers = true)]
	public class NetworkActivityHistoryResult
	{
		public bool success;
		public string ChartTitle;
        public List<NetworkActivityHistoryAggregateDataPoint<decimal>> aggregatedDataPoints;
	}

	public class NetworkActivityHistoryAggregateDataPoint<T>
	{
		public int UserNumber;
		public DateTime BeginDateUTC;
		public DateTime EndDateUTC;

		public Dictionary<PowerUserColor, NetworkActivityHistoryDataPoint<T>> PowerLevelDataPoints;
	}
}
