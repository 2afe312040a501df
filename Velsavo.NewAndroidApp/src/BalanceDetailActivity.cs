/*
 * Shows a balance breakdown screen. It wires a back button, turns the word "here" in an
 * explanatory text into a tinted link that opens a web view, then awaits one balance request and
 * writes each returned amount into its text view. The amounts are filled, and the seven detail
 * buttons get their popup toggles, only when that request returns a result. On a WebException the
 * screen keeps whatever the layout holds and the buttons do nothing. Every amount is formatted
 * through DisplayAmount, which prints a sign, a dollar mark and two decimals.
 */
using System;
using System.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "Balance Details", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class BalanceDetailActivity : Activity
	{
		/// <summary>
		/// Explanation text view whose word "here" is turned into a clickable link once in
		/// OnCreate.
		/// </summary>
		private TextView txtExplain;
		private Button backButton;
		/// <summary>
		/// Declared async void so the balance call can be awaited on the UI thread. Code after the
		/// await resumes on that thread, so views are touched directly. Exceptions other than
		/// WebException are not caught here.
		/// </summary>
		protected async override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.BalanceDetail);
			this.Title = "";
			// The custom action bar layout takes the place of the emptied title, and
			// SetDisplayShowCustomEnabled must be on for it to appear.
			ActionBar.SetCustomView(Resource.Layout.CustomActionBar);
			ActionBar.SetDisplayShowCustomEnabled(true);

			this.backButton = FindViewById<Button>(Resource.Id.btnBack);
			this.backButton.SetText(Resource.String.back);
			this.txtExplain = FindViewById<TextView>(Resource.Id.textView1);
			this.backButton.Click += (sender, e) => {
				Finish ();
			};
			// The span is built over the text already loaded from the layout, so the link position
			// depends on that resource's wording.
			string explainText = this.txtExplain.Text;
			var ss = new SpannableString (explainText);

			var clickableSpan1 = new RegistrationClickableSpan();
			clickableSpan1.Click += v => {
				StartActivity(new Intent(this, typeof(GeneralWebViewActivity)).PutExtra("URL", "https://secure.portal.example/FBBank/AdCredits.aspx?adcredit-options=1"));
			};
			// Ordinal search finds the first "here" exactly as written. The layout text must
			// contain it, since the index feeds straight into SetSpan. For "Tap here for more",
			// index is 4 and the span covers 4 to 8.
			var index = explainText.IndexOf("here", StringComparison.Ordinal);
			var length = "here".Length;
			// The click span and the colour span get the same range, so the tapped region and the
			// tinted region match. ExclusiveExclusive keeps text inserted at either edge out of
			// the link.
			ss.SetSpan(clickableSpan1, index, index + length, SpanTypes.ExclusiveExclusive);
			ss.SetSpan (new ForegroundColorSpan (Android.Graphics.Color.ParseColor ("#3B5998")), index, index + length, SpanTypes.ExclusiveExclusive);
			this.txtExplain.TextFormatted = ss;
			// LinkMovementMethod routes touches on the TextView to the clickable span; without it
			// the span is drawn but taps do nothing.
			this.txtExplain.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;

			var bankInfo = new BankInfo ();
			BankBalanceSummaryHandlerResult info = null;
			try {
				// Only a WebException is turned into a null result, and that null skips all of the
				// filling below.
				info = await bankInfo.GetBalance ();
			} catch (WebException) {
				info = null;
			}
			if (info != null) {
				// The seven buttons pair in order with popup03 to popup09, and each button toggles
				// its own popup.
				var amountTextView1Button = FindViewById<Button> (Resource.Id.amountButton);
				var amountTextView2Button = FindViewById<Button>(Resource.Id.amountButton1);
				var amountTextView3Button = FindViewById<Button>(Resource.Id.amountButton2);
				var amountTextView4Button = FindViewById<Button>(Resource.Id.amountButton3);
				var amountTextView5Button = FindViewById<Button>(Resource.Id.amountButton4);
				var amountTextView6Button = FindViewById<Button>(Resource.Id.amountButton5);
				var amountTextView7Button = FindViewById<Button>(Resource.Id.amountButton6);

				var popup03 = FindViewById<RelativeLayout> (Resource.Id.popup03);
				var popup04 = FindViewById<RelativeLayout> (Resource.Id.popup04);
				var popup05 = FindViewById<RelativeLayout> (Resource.Id.popup05);
				var popup06 = FindViewById<RelativeLayout> (Resource.Id.popup06);
				var popup07 = FindViewById<RelativeLayout> (Resource.Id.popup07);
				var popup08 = FindViewById<RelativeLayout> (Resource.Id.popup08);
				var popup09 = FindViewById<RelativeLayout> (Resource.Id.popup09);

				var amountTextView1 = FindViewById<TextView> (Resource.Id.amountTextView1);
				var amountTextView2 = FindViewById<TextView> (Resource.Id.amountTextView2);
				var amountTextView3 = FindViewById<TextView> (Resource.Id.amountTextView3);
				var amountTextView4 = FindViewById<TextView> (Resource.Id.amountTextView4);
				var amountTextView5 = FindViewById<TextView> (Resource.Id.amountTextView5);
				var amountTextView6 = FindViewById<TextView> (Resource.Id.amountTextView6);
				var amountTextView7 = FindViewById<TextView> (Resource.Id.amountTextView7);
				var amountTextView9 = FindViewById<TextView> (Resource.Id.amountTextView9);
				var amountTextView10 = FindViewById<TextView> (Resource.Id.amountTextView10);
				var amountTextView12 = FindViewById<TextView> (Resource.Id.amountTextView12);
				var amountTextView15 = FindViewById<TextView> (Resource.Id.amountTextView15);
				var amountTextView16 = FindViewById<TextView> (Resource.Id.amountTextView16);
				var amountTextView18 = FindViewById<TextView> (Resource.Id.amountTextView18);
				var amountTextView21 = FindViewById<TextView> (Resource.Id.amountTextView21);
				var amountTextView23 = FindViewById<TextView> (Resource.Id.amountTextView23);
				var amountTextView25 = FindViewById<TextView> (Resource.Id.amountTextView25);
				var amountTextView26 = FindViewById<TextView> (Resource.Id.amountTextView26);
				var amountTextView27 = FindViewById<TextView> (Resource.Id.amountTextView27);
				var amountTextView30 = FindViewById<TextView> (Resource.Id.amountTextView30);
				var amountTextView31 = FindViewById<TextView> (Resource.Id.amountTextView31);
				var amountTextView36 = FindViewById<TextView> (Resource.Id.amountTextView36);
				var amountTextView37 = FindViewById<TextView> (Resource.Id.amountTextView37);
				var amountTextView38 = FindViewById<TextView> (Resource.Id.amountTextView38);
				var amountTextView39 = FindViewById<TextView> (Resource.Id.amountTextView39);
				var amountTextView40 = FindViewById<TextView> (Resource.Id.amountTextView40);
				var amountTextView41 = FindViewById<TextView> (Resource.Id.amountTextView41);



				// Each text view gets one field of the result. unutilizedTopups is written to four
				// separate views (7, 26, 36 and 41).
				DisplayAmount (amountTextView1, info.totalBalance);
				DisplayAmount (amountTextView2, info.not90DayMatured);
				DisplayAmount (amountTextView3, info.earningsLessThan30DaysMatured);
				DisplayAmount (amountTextView4, info.earningsLessThan60DaysMatured);
				DisplayAmount (amountTextView5, info.earningsLessThan90DaysMatured);
				DisplayAmount (amountTextView6, info.fully90DayMatured);
				DisplayAmount (amountTextView7, info.unutilizedTopups);
				DisplayAmount (amountTextView9, info.totalPendingBalance);
				DisplayAmount (amountTextView10, info.pendingAds);
				DisplayAmount (amountTextView12, info.pendingBoosts);
				DisplayAmount (amountTextView15, info.pendingMarketplaceEarnings);
				DisplayAmount (amountTextView16, info.pendingMarketplacePurchases);
				DisplayAmount (amountTextView18, info.pendingCashouts);
				DisplayAmount (amountTextView21, info.pendingCashbackEarnings);
				DisplayAmount (amountTextView23, info.availableForMarketplace);
				DisplayAmount (amountTextView25, info.zeroDayMarketplace);
				DisplayAmount (amountTextView26, info.unutilizedTopups);
				DisplayAmount (amountTextView27, info.totalAvailableToPurchaseAdsAndBoosts);
				DisplayAmount (amountTextView30, info.adCreditAvailable);
				DisplayAmount (amountTextView31, info.sixtyDayMaturedEarnings);
				DisplayAmount (amountTextView36, info.unutilizedTopups);
				DisplayAmount (amountTextView37, info.totalAvailableToCashOutAndPayFees);
				DisplayAmount (amountTextView38, info.earnings90dayMatured);
				DisplayAmount (amountTextView39, info.adCreditUtilized);
				DisplayAmount (amountTextView40, info.earningsAvailableToCashOutAndPayFees);
				DisplayAmount (amountTextView41, info.unutilizedTopups);

				// Any state other than Gone, including Invisible, counts as shown. A popup that
				// starts Visible or Invisible is hidden by the first tap and shown again by the
				// next.
				amountTextView1Button.Click += (object c, EventArgs e) => {
					if (popup03.Visibility == ViewStates.Gone) {
						popup03.Visibility = ViewStates.Visible;
					} else {
						popup03.Visibility = ViewStates.Gone;

					}
				};

				amountTextView2Button.Click += (object c, EventArgs e) => {
					if (popup04.Visibility == ViewStates.Gone) {
						popup04.Visibility = ViewStates.Visible;
					} else {
						popup04.Visibility = ViewStates.Gone;

					}
				};

				amountTextView3Button.Click += (object c, EventArgs e) => {
					if (popup05.Visibility == ViewStates.Gone) {
						popup05.Visibility = ViewStates.Visible;
					} else {
						popup05.Visibility = ViewStates.Gone;

					}
				};
				amountTextView4Button.Click += (object c, EventArgs e) => {
					if (popup06.Visibility == ViewStates.Gone) {
						popup06.Visibility = ViewStates.Visible;
					} else {
						popup06.Visibility = ViewStates.Gone;

					}
				};
				amountTextView5Button.Click += (object c, EventArgs e) => {
					if (popup07.Visibility == ViewStates.Gone) {
						popup07.Visibility = ViewStates.Visible;
					} else {
						popup07.Visibility = ViewStates.Gone;

					}
				};
				amountTextView6Button.Click += (object c, EventArgs e) => {
					if (popup08.Visibility == ViewStates.Gone) {
						popup08.Visibility = ViewStates.Visible;
					} else {
						popup08.Visibility = ViewStates.Gone;

					}
				};
				amountTextView7Button.Click += (object c, EventArgs e) => {
					if (popup09.Visibility == ViewStates.Gone) {
						popup09.Visibility = ViewStates.Visible;
					} else {
						popup09.Visibility = ViewStates.Gone;

					}
				};


			}
		}

		/// <summary>
		/// Formats the magnitude with "n2" (group separators, two decimals, current culture) and
		/// puts the minus sign before the dollar mark. Under an en-US culture, -1234.5 gives
		/// "-$1,234.50" and 0 gives "$0.00".
		/// </summary>
		public void DisplayAmount(TextView view, decimal amount) {
			if (amount < 0) {
				view.Text = "-$" + System.Math.Abs(amount).ToString("n2");
			} else {
				view.Text = "$" + System.Math.Abs(amount).ToString("n2");
			}
		}
	}
}
