/*
 * Plain data holders for a trust history list: a view holder that adds time-range and description
 * text views to UserInfoViewHolder, and a row model carrying the row type, display time, user
 * details and two percentages.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Org.Json;
using Android.Preferences;
using Android.Support.V4.Content;

namespace Velsavo.NewAndroidApp
{
	public class TrustFlowTransactionHistoryViewHolder : UserInfoViewHolder
	{
		public TextView txtTimeRange { get; set; }

		public TextView txtHistoryDescription { get; set;}
	}

	public class TrustBuiltHistoryRow 
	{
		public HistoryRowType RowType { get; set; }

		public string TimeToDisplay { get; set; }

		public int UserNumber { get; set; }

		public int PowerUserLevel { get; set; }

		public string UserProfileImageLink { get; set; } 

		public string HistoryDescription { get; set; } 

		public double TrustLoopPercentage { get; set;}

		public double TrustBarPercentage { get; set;}
	}
}
