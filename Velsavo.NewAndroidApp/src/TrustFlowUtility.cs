/*
 * Helps the trust-flow screens: it builds display text and gauge angles, opens the daily-limit and
 * profile screens, and shows the dialogs that follow a bid or purchase. A bid that leaves the user
 * outbid opens a dialog where a new amount can be entered. Each rebid is sent through
 * WebDataRequest and its reply is handled the same way, so an outbid user can be offered further
 * dialogs one after another. Successful bids and purchases made from the trust flow increment
 * TrustFlowProfilePageActivity.NumOfActions and set its ProfilePageNeedUpdate flag, state shared
 * with that activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	public static class TrustFlowUtility
	{
		/// <summary>
		/// Serves as the profile base when shared preferences hold no ProfileBaseURL; the user ID
		/// is appended directly to it.
		/// </summary>
		private static readonly string PROFILEBASE_URL = "http://profile.example/Profile/NewCustomProfile.aspx?u=";

		/// <summary>
		/// Action types for RedirectToDailyLimitActivity, named by the screen that checked the limit.
		/// </summary>
		public static class DailyLimitOrigin
		{
			public const int NewsFeedListAdapter = (int)RateLimitingActionType.Share, ProfileAdapter = (int)RateLimitingActionType.Post, BidItem = (int)RateLimitingActionType.Bid;
		}

		public static class PageType
		{
			public const int List = (int)RateLimitingActionType.List;
		}
		
		/// <summary>
		/// Opens ShowDailyLimitActivity with the figures from limitResult as intent extras, one key
		/// per figure; the power level goes under the key PowerUserLevel.
		/// </summary>
		public static void RedirectToDailyLimitActivity(Activity activity, DailyLimitHandlerResult limitResult,
			int actionType = 4)
		{
			activity.StartActivity(new Intent(activity, typeof(ShowDailyLimitActivity))
				.PutExtra("BidLimitMax", limitResult.BidLimitMax)
				.PutExtra("ListLimitMax", limitResult.ListLimitMax)
				.PutExtra("PostLimitMax", limitResult.PostLimitMax)
				.PutExtra("ShareLimitMax", limitResult.ShareLimitMax)
				.PutExtra("BidActionsTaken", limitResult.BidActionsTaken)
				.PutExtra("PostActionsTaken", limitResult.PostActionsTaken)
				.PutExtra("ListActionsTaken", limitResult.ListActionsTaken)
				.PutExtra("ShareActionsTaken", limitResult.ShareActionsTaken)
				.PutExtra("PowerUserLevel", limitResult.PowerLevel)
				.PutExtra("PowerLevelDesc", limitResult.PowerLevelDescription)
				.PutExtra("IncreasePowerLink", limitResult.IncreasePowerLink));
		}

		/// <summary>
		/// Maps a fraction linearly to a needle angle in degrees: 0 gives -90, 0.25 gives -45, 0.5
		/// gives 0, 0.75 gives 45 and 1 gives 90. Input is not clamped, so 1.5 gives 180.
		/// </summary>
		public static float GetGaugeRotationPercentage(decimal percentage)
		{
			if (percentage < 0.5m)
				return (float)(-90m * (0.5m - percentage) / 0.5m);

			if (percentage > 0.5m)
				return (float)(90 * (percentage - 0.5m) / 0.5m);

			return 0f;
		}

		/// <summary>
		/// Formats the time since dateTime as one unit, rounded down. The span is taken from
		/// DateTime.UtcNow by raw ticks, so dateTime's Kind is not looked at. Dates before 2010 are
		/// replaced by now and give an empty string. Future dates and spans under an hour also give
		/// an empty string.
		/// </summary>
		public static string GetTrustDuration(DateTime dateTime)
		{
			DateTime localDateTime = dateTime;
			if (dateTime.Year < 2010)
				localDateTime = DateTime.UtcNow;

			var timeSpan = new TimeSpan(DateTime.UtcNow.Ticks - localDateTime.Ticks);
			string time;
			var totalTimeDays = timeSpan.TotalDays;

			if (totalTimeDays < 1)
			{
				var totalHours = (int)Math.Floor(timeSpan.TotalHours);
				time = totalHours < 1 ? string.Empty : totalHours.ToString("n0") + " hour" + (totalHours == 1 ? "" : "s");
			}
			else if (totalTimeDays < 30)
			{
				var totalDays = (int)Math.Floor(totalTimeDays);
				time = totalDays.ToString("n0") + " day" + (totalDays == 1 ? "" : "s");
			}
			else if (timeSpan.TotalDays < 730)
			{
				// Months are days divided by 31, truncated, with a minimum of 1: 30 days gives 1
				// month, 400 gives 12 and 729 gives 23.
				var totalMonths = (int)Math.Max(totalTimeDays / 31, 1);
				time = totalMonths.ToString("n0") + " month" + (totalMonths == 1 ? "" : "s");
			}
			else
			{
				// Years are days divided by 365, truncated: 730 days gives 2 years, and so does
				// 1000.
				var totalYears = (int)Math.Max(totalTimeDays / 365, 1);
				time = totalYears.ToString("n0") + " year" + (totalYears == 1 ? "" : "s");
			}
			return time;
		}

		/// <summary>
		/// Builds text such as "5 transactions over 3 months". Only counts above 1 take the plural,
		/// so 0 gives "0 transaction". An empty duration leaves a trailing space.
		/// </summary>
		public static string GetTrustHistoryText(int transactionCount, string trustDurationText)
		{
			StringBuilder stringBuilder = new StringBuilder();

			stringBuilder.Append(transactionCount.ToString());
			stringBuilder.Append(" ");
			if (transactionCount > 1)
			{
				stringBuilder.Append("transactions");
			}
			else
			{
				stringBuilder.Append("transaction");
			}

			stringBuilder.Append(" ").Append("over").Append(" ");
			stringBuilder.Append(trustDurationText);

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Looks up the user ID for userNum through UserInfoGetter with
		/// MainActivity.authentication, then opens MobileProfileWebViewActivity on the base URL
		/// plus that ID. NewTask with ClearTask clears any existing task for that activity before
		/// it starts. If the lookup returns no users, nothing opens.
		/// </summary>
		public async static Task RedirectToUserProfilePage(Activity mActivity, int userNum)
		{
			string baseURL = PreferenceManager.GetDefaultSharedPreferences(mActivity).GetString("ProfileBaseURL", PROFILEBASE_URL);

			var listUserNums = new List<string>();
			listUserNums.Add(userNum.ToString());

			var userInfoGetter = new UserInfoGetter();

			var userInfoResults = await userInfoGetter.GetUserInfo(listUserNums, MainActivity.authentication);
			if (userInfoResults.users == null)
				return;

			string userid = userInfoResults.users[userNum].userID;

			string webViewURL = baseURL + userid;

			mActivity.StartActivity(new Intent(mActivity, typeof(MobileProfileWebViewActivity)).PutExtra("URL", webViewURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
		}

		/// <summary>
		/// Uses name when present, otherwise first and last name joined by a space, and passes the
		/// result to Utilities.Truncate with 20.
		/// </summary>
		public static string GetUserName(UserInfo userInfo)
		{
			if (string.IsNullOrEmpty(userInfo.name))
			{
				return Utilities.Truncate(userInfo.firstName + " " + userInfo.lastName, 20);
			}

			return Utilities.Truncate(userInfo.name, 20);
		}

		/// <summary>
		/// Reacts to a bid reply. A failed bid shows the failure dialog, and a leading bid shows
		/// the confirmation. Otherwise the user was outbid: NextBid is copied into result, and a
		/// dialog built from BidMoreDialog opens with the leading bidder named and the entered
		/// amount filled in, so a higher bid can be sent.
		/// </summary>
		public static void HandleBidActionResult(MarketPlaceItemHandlerResult purchaseResult, Activity activity, Button btnPurchase, providingStoryResult result, bool isFromTrustFlow = true)
		{
			if (!purchaseResult.success)
			{
				ShowBidFailureDialog(activity);
				return;
			}

			if (purchaseResult.userIsHighBidder)
			{
				ShowBidConfirmation(activity, isFromTrustFlow);
			}
			else
			{
				result.NextBid = purchaseResult.NextBid;

				var bidMoreView = activity.LayoutInflater.Inflate(Resource.Layout.BidMoreDialog, null);
				var btnSubmitBid = bidMoreView.FindViewById<Button>(Resource.Id.button_submitbid);
				var btnCancelBid = bidMoreView.FindViewById<Button>(Resource.Id.button_cancelbid);
				var textviewBidMoreNotification = bidMoreView.FindViewById<TextView>(Resource.Id.textview_BidMoreNotification);
				var editBidAmount = bidMoreView.FindViewById<EditText>(Resource.Id.edittext_bidamount);

				var builder = new AlertDialog.Builder(activity, AlertDialog.ThemeHoloLight);
				builder.SetCustomTitle(bidMoreView);

				Dialog bidMoreAlertDialog = builder.Create();
				bidMoreAlertDialog.Show();
				// AlertDialog windows can carry these flags, which keep the keyboard from the
				// EditText. Clearing them after Show and then asking for the keyboard to stay
				// visible lets the amount be typed at once.
				bidMoreAlertDialog.Window.ClearFlags(WindowManagerFlags.NotFocusable | WindowManagerFlags.AltFocusableIm);
				bidMoreAlertDialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
				textviewBidMoreNotification.Text = Application.Context.GetString(Resource.String.trustflow_bid_more_notification) + " " + purchaseResult.leadingBidderName + ".";
				editBidAmount.Text = purchaseResult.EnteredBidText;

				// Cancel
				btnCancelBid.Click += delegate
				{
					bidMoreAlertDialog.Dismiss();
				};

				btnSubmitBid.Click += async delegate
				{
					string bidAmount = editBidAmount.Text;

					// An empty amount does nothing and leaves the dialog open.
					if (string.IsNullOrEmpty(bidAmount))
					{
						return;
					}

					// A decimal comma becomes a point, so "12,50" is sent as "12.50"; a grouping
					// comma changes too, turning "1,000" into "1.000".
					bidAmount = bidAmount.Replace(',', '.');

					// The bid limit is checked before every rebid. When it is reached, the limit
					// screen opens with its figures and no bid is sent. If the check itself does not
					// succeed, the bid still goes ahead.
					var limitResult = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Bid);
					if (limitResult.Success && limitResult.ActionReachLimit)
					{
						RedirectToDailyLimitActivity(activity, limitResult, DailyLimitOrigin.BidItem);
						return;
					}

					// The reply replaces the captured purchaseResult. The bid goes to the same
					// listing, auction and referrer as the first one.
					purchaseResult = await WebDataRequest.BidItem(result.EncodedListingID, bidAmount, result.auctionID, result.fbreferrer);
					if (purchaseResult.success)
					{
						if (purchaseResult.userIsHighBidder)
						{
							ShowBidConfirmation(activity, isFromTrustFlow);
						}
						else
						{
							ShowBidMoreDialog(activity, purchaseResult.leadingBidderName, result.EncodedListingID, purchaseResult.NextBid.ToString(),
								purchaseResult.auctionID, result.fbreferrer, isFromTrustFlow);
						}
					}
					else
					{
						ShowBidFailureDialog(activity);
					}
					// The dialog closes once the reply has been handled, whatever it was. The
					// empty-amount and limit paths return before this point and leave it open.
					bidMoreAlertDialog.Dismiss();
				};
			}
		}

		/// <summary>
		/// Offers one more bid at nextBid, the amount from the server's reply, without letting the
		/// user change it; no daily-limit check runs before it is sent. The reply is handled like a
		/// rebid, so each outbid opens another copy of this dialog until the user leads, the bid
		/// fails or the user cancels.
		/// </summary>
		private static void ShowBidMoreDialog(Activity activity, string leadingBidderName, string encodeListingID, string nextBid,
			int auctionID, string referrer, bool isFromTrustFlow)
		{
			new AlertDialog.Builder(activity)
				.SetTitle("You have been outbid")
				.SetMessage(activity.GetString(Resource.String.trustflow_bid_more_notification) + " " + leadingBidderName + ".\nTo win this auction, increase your final bid")
				.SetPositiveButton("Place bid", async (c, e) =>
				{
					var purchaseResult = await WebDataRequest.BidItem(encodeListingID, nextBid, auctionID, referrer);
					if (purchaseResult.success)
					{
						if (purchaseResult.userIsHighBidder)
						{
							ShowBidConfirmation(activity, isFromTrustFlow);
						}
						else
						{
							ShowBidMoreDialog(activity, purchaseResult.leadingBidderName, encodeListingID, purchaseResult.NextBid.ToString(),
								purchaseResult.auctionID, referrer, isFromTrustFlow);
						}
					}
					else
					{
						ShowBidFailureDialog(activity);
					}
				})
				.SetNegativeButton("Cancel", (c, e) => { return; })
				.Show();
		}

		private static void ShowBidConfirmation(Activity activity, bool isFromTrustFlow)
		{
			// Only bids from the trust flow count towards the profile page's actions and mark it
			// for refresh.
			if (isFromTrustFlow)
			{
				TrustFlowProfilePageActivity.NumOfActions++;
				TrustFlowProfilePageActivity.ProfilePageNeedUpdate = true;
			}
			Utilities.ShowAlertDialog(activity, Application.Context.GetString(Resource.String.trustflow_bid_success_dialog_title),
				Application.Context.GetString(Resource.String.trustflow_bid_success_dialog_message), Application.Context.GetString(Resource.String.dialog_ok));
		}

		private static void ShowBidFailureDialog(Activity activity)
		{
			Utilities.ShowAlertDialog(activity, Application.Context.GetString(Resource.String.trustflow_buy_failure_title),
				Application.Context.GetString(Resource.String.trustflow_buy_failure_message), Application.Context.GetString(Resource.String.dialog_ok));
		}

		/// <summary>
		/// Follows the same pattern for a purchase. A failure shows an alert titled from
		/// trustflow_buy_failure_dialog_title, a different key from the bid failure title. Success
		/// counts towards the profile page only when isFromTrustFlow is set.
		/// </summary>
		public static void HandlePurchaseActionResult(MarketPlaceItemHandlerResult purchaseResult, Activity activity, bool isFromTrustFlow = true)
		{
			if (!purchaseResult.success)
			{
				Utilities.ShowAlertDialog(activity, Application.Context.GetString(Resource.String.trustflow_buy_failure_dialog_title),
					Application.Context.GetString(Resource.String.trustflow_buy_failure_message), Application.Context.GetString(Resource.String.dialog_ok));
				return;
			}
			
			if (isFromTrustFlow)
			{
				TrustFlowProfilePageActivity.NumOfActions++;
				TrustFlowProfilePageActivity.ProfilePageNeedUpdate = true;
			}
			Utilities.ShowAlertDialog(activity, Application.Context.GetString(Resource.String.trustflow_buy_success_dialog_title),
				Application.Context.GetString(Resource.String.trustflow_buy_success_dialog_message),
				Application.Context.GetString(Resource.String.dialog_ok));
		}
	}
}
