/*
 * Generic data point holding a count, a date, a power level, a rank ratio, a user number and a
 * value of type T.
 */
using System;

namespace Velsavo.NewAndroidApp { 
	public class NetworkActivityHistoryDataPoint<T>
	{
		public int Count;
		public DateTime Date;
		public PowerUserColor PowerLevel;
		public decimal RankRatio;
		public int UserNumber;
		public T Value;
	}
}
