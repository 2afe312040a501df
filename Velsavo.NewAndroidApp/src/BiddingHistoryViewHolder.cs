/*
 * Holds the views of one bidding-history row (bidder image holder, name, amount and time) so a
 * list row can reuse them without looking them up again.
 */
using Android.Graphics;
using Android.App;
using Android.OS;
using Java.Lang;
using Android.Views;
using Android.Widget;
using System;

namespace Velsavo.NewAndroidApp
{
	public class BiddingHistoryViewHolder : Java.Lang.Object {
		public UserInfoViewHolder BidderImage {
			get; set;
		}
		public TextView BidderName {
			get; set;
		}

		public TextView BiddingAmount {
			get; set;
		}

		public TextView BiddingTime {
			get; set;
		}		
	}
}
