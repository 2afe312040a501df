using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Trust built between the visitor and the profile owner: a header per time range, then a row
	/// per action in it. Reads the page's list by reference; NotifyDataSetChanged picks up added
	/// ranges.
	/// </summary>
	public class TrustFlowTrustBuiltHistoryAdapter : BaseAdapter<TrustBuiltHistoryRow>
	{
		readonly Activity activity;
		readonly List<TrustFlowActionHistoryAggTimeRangeBE> historyList;
		readonly TrustFlowUserProfileInfo profileOwner;
		List<TrustBuiltHistoryRow> rows;

		public TrustFlowTrustBuiltHistoryAdapter(Activity activity, List<TrustFlowActionHistoryAggTimeRangeBE> historyList, TrustFlowUserProfileInfo profileOwner)
		{
			this.activity = activity;
			this.historyList = historyList;
			this.profileOwner = profileOwner;
			rows = BuildRows();
		}

		List<TrustBuiltHistoryRow> BuildRows()
		{
			var list = new List<TrustBuiltHistoryRow>();
			foreach (var timeRange in historyList)
			{
				list.Add(new TrustBuiltHistoryRow { RowType = HistoryRowType.TimeStamp, TimeToDisplay = timeRange.TimeRangeToDisplay });
				foreach (var action in timeRange.AggList)
				{
					// Each action is either the profile owner's or the visitor's.
					var actor = action.ActorUserNo == profileOwner.userInfo.userNumber ? profileOwner.userInfo : TrustFlowUserInfoDownloader.visitorUserInfo;
					list.Add(new TrustBuiltHistoryRow {
						RowType = HistoryRowType.HistoryRow,
						UserNumber = actor.userNumber,
						PowerUserLevel = actor.powerLevel,
						UserProfileImageLink = actor.profilePhotos[80],
						HistoryDescription = TrustFlowUtility.GetUserName(actor) + " " + action.ActionToDisplay + " " + action.Amount + ", " + action.TransactionCount + (action.TransactionCount > 1 ? " transactions" : " transaction"),
						TrustLoopPercentage = (double)actor.TrustLoopPercentage,
						TrustBarPercentage = (double)actor.TrustBarPercentage
					});
				}
			}
			return list;
		}

		public override void NotifyDataSetChanged()
		{
			rows = BuildRows();
			base.NotifyDataSetChanged();
		}

		public override TrustBuiltHistoryRow this[int index]
		{
			get { return rows[index]; }
		}

		public override int Count
		{
			get { return rows.Count; }
		}

		public override int ViewTypeCount
		{
			get { return 2; }
		}

		public override int GetItemViewType(int position)
		{
			return (int)rows[position].RowType;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var row = rows[position];
			var holder = convertView == null ? null : convertView.Tag as TrustFlowTransactionHistoryViewHolder;
			if (holder == null)
			{
				holder = new TrustFlowTransactionHistoryViewHolder();
				if (row.RowType == HistoryRowType.TimeStamp)
				{
					convertView = activity.LayoutInflater.Inflate(Resource.Layout.list_item_trust_flow_trust_built_history_time_range, parent, false);
					holder.txtTimeRange = convertView.FindViewById<TextView>(Resource.Id.txt_time_range);
				}
				else
				{
					convertView = activity.LayoutInflater.Inflate(Resource.Layout.list_item_trust_flow_trust_built_history, parent, false);
					holder.imgUserProfile = convertView.FindViewById<ImageView>(Resource.Id.imgUserProfile);
					holder.imgPowerUserLevel = convertView.FindViewById<ImageView>(Resource.Id.imgUserPowerLevel);
					holder.ringProgressView = convertView.FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgressView);
					holder.trustBuiltProgressBar = convertView.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar);
					holder.txtHistoryDescription = convertView.FindViewById<TextView>(Resource.Id.txt_history_description);
				}
				convertView.Tag = holder;
			}

			if (row.RowType == HistoryRowType.TimeStamp)
			{
				holder.txtTimeRange.Text = row.TimeToDisplay;
				return convertView;
			}
			TrustFlowUserImageUtility.SetUserImage(holder.imgUserProfile, row.UserProfileImageLink, null);
			TrustFlowUserImageUtility.SetPowerLevel(holder.imgPowerUserLevel, row.PowerUserLevel);
			holder.ringProgressView.SetPercent((float)row.TrustLoopPercentage);
			holder.trustBuiltProgressBar.SetProgress((float)row.TrustBarPercentage);
			holder.txtHistoryDescription.Text = row.HistoryDescription;
			return convertView;
		}
	}
}
