/*
 * Supplies one row per Story for the bidding history list: the bidder's avatar through
 * UserImageUtilities, the name, the bid as a dollar amount and a relative age of the bid. Views
 * are inflated once and reused through a holder kept in the view's Tag. The age text is chosen by
 * bucketing the time since the bid.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	public class BiddingHistoryAdapter : BaseAdapter
	{
		Activity context = null;
		ListView BiddingListView;

		List<Story> stories;
		public BiddingHistoryAdapter(ListView BiddingListView, Activity context, List<Story> stories)
		{
			this.context = context;
			this.BiddingListView = BiddingListView;
			this.stories = new List<Story>(stories.Count);
			this.stories = stories;
		}

		public override int Count {
			get { return stories.Count; }
		}

		/// <summary>
		/// GetView reads the stories list directly; GetItem and GetItemId return null and 0 for
		/// every position.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}
		public override long GetItemId(int position)
		{
			return 0;
		}

		public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
		{
			var view = convertView; // re-use an existing view, if one is available
			var story = stories[position];
			if (view == null) // otherwise create a new one
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.BiddingHistoryCell, parent, false);
				var userInfoView = new UserInfoViewHolder();
				userInfoView.imageButton = view.FindViewById<RelativeLayout> (Resource.Id.imageButton);
				userInfoView.userImage = userInfoView.imageButton.FindViewById<ImageView> (Resource.Id.userImageView);
				userInfoView.titleBadge = userInfoView.imageButton.FindViewById<ImageView> (Resource.Id.titleImageView);
				userInfoView.powerUserLevel = userInfoView.imageButton.FindViewById<ImageView> (Resource.Id.powerLevelImage);

				var name = view.FindViewById<TextView> (Resource.Id.bidderName);
				var amt = view.FindViewById<TextView> (Resource.Id.bidAmount);
				var time = view.FindViewById<TextView> (Resource.Id.bidTimePosted);

				// The holder caches the looked-up child views, so later binds of a reused row skip
				// FindViewById.
				view.Tag = new BiddingHistoryViewHolder () { BidderImage = userInfoView, BidderName = name, BiddingAmount = amt, BiddingTime = time};
			}
			var holder = (BiddingHistoryViewHolder)view.Tag;
			// A new UserImageUtilities is built on every bind, so the avatar follows the current
			// story even on a recycled row.
			var userUtilities = new UserImageUtilities (this.context, holder.BidderImage, story.UserInformation);
			userUtilities.BindData (false);
			holder.BidderName.Text = story.UserName;
			holder.BiddingAmount.Text = "$" + story.BidAmount.ToString ("n2");
			// The age is measured against UtcNow, so PostTime is treated as UTC. A span under one
			// minute, including a negative one, shows the just-now text.
			var span = DateTime.UtcNow - story.PostTime;
			if (span.TotalMinutes < 1) {
				holder.BiddingTime.SetText (Resource.String.Just_Now);
			} else if (span.TotalMinutes >= 1 && span.TotalHours < 1) {
				// Each bucket shows a fixed "more than one" string below twice its unit and a
				// truncated count above it. 90 minutes is 1.5 hours and shows the one-hour string;
				// 150 minutes shows 2 plus hours_ago.
				if (span.TotalMinutes < 2) {
					holder.BiddingTime.SetText (Resource.String.more_than_1_minute_ago);
				} else {
					holder.BiddingTime.Text = (int)span.TotalMinutes + context.GetString (Resource.String.minutes_ago);
				}
			} else if (span.TotalHours >= 1 && span.TotalHours < 24) {
				if (span.TotalHours < 2) {
					holder.BiddingTime.SetText (Resource.String.more_than_1_hour_ago);
				} else {
					holder.BiddingTime.Text = (int)span.TotalHours + context.GetString (Resource.String.hours_ago);
				}
			} else if (span.TotalDays >= 1 && span.TotalDays < 7) {
				if (span.TotalDays < 2) {
					holder.BiddingTime.SetText (Resource.String.more_than_1_day_ago);
				} else {
					holder.BiddingTime.Text = (int)span.TotalDays + context.GetString (Resource.String.days_ago);
				}
			} else if (span.TotalDays >= 7 && span.TotalDays < 30) {
				if (span.TotalDays < 14) {
					holder.BiddingTime.SetText (Resource.String.more_than_1_week_ago);
				} else {
					// Weeks, months and years are whole days divided by 7, 30 and 365 with integer
					// division. 100 days gives 3 months, and 800 days gives 2 years.
					holder.BiddingTime.Text = ((int)span.TotalDays / 7) + context.GetString (Resource.String.weeks_ago);
				}
			} else if (span.TotalDays >= 30 && span.TotalDays < 365) {
				if (span.TotalDays < 60) {
					holder.BiddingTime.SetText (Resource.String.more_than_1_month_ago);
				} else {
					holder.BiddingTime.Text = ((int)span.TotalDays / 30) + context.GetString (Resource.String.months_ago);
				}
			} else if (span.TotalDays >= 365) {
				if (span.TotalDays < 365 * 2) {
					holder.BiddingTime.SetText (Resource.String.more_than_1_year_ago);
				} else {
					holder.BiddingTime.Text = ((int)span.TotalDays / 365) + context.GetString (Resource.String.years_ago);
				}
			}

			return view;
		}
	}
}
