/*
 * Shows three semicircular earnings gauges from percentile floats passed in the fragment
 * Arguments, and wires links that open deeper pages. The seven percentiles are read once in
 * OnCreateView and kept in fields, because the click delegates read them later and forward them as
 * Intent extras. Each gauge needle is an ImageView rotated between -90 and +90 degrees, with a
 * whole-number percentage beside it. The two detail links start MorePagesOnMonetizeActivity with a
 * CALLER tag and the three values that activity reads for that tag.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Xamarin.Auth;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Java.Lang;
using Android.Support.V4.View;
using Android.Views.InputMethods;

namespace Velsavo.NewAndroidApp
{
	public class MonetizeMoreFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Fractions where 0.5 means the needle points straight up. They stay 0 when Arguments is
		/// null, which puts a needle at -90 degrees and its label at "0%".
		/// </summary>
		private float MonetizeYourNetworkGaugePercentile;
		private float EarningByPostingGaugePercentile;
		private float EarningBySellingGaugePercentile;

		private float OfferManyItemsForSaleGaugePercentile;
		private float SponsorManyItemsGaugePercentile;

		private float PostFrequencyGaugePercentile;
		private float PostQualityGaugePercentile;

		/// <summary>
		/// When true, only the summary heading changes; the gauges are drawn the same way.
		/// </summary>
		private bool fromTrustFlow = false;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{ 
			base.OnCreateView(inflater, container, savedInstanceState);
			var view = inflater.Inflate(Resource.Layout.MonetizeMoreFragment, container, false);
			if (Arguments != null) {

				MonetizeYourNetworkGaugePercentile = Arguments.GetFloat ("MonetizeYourNetworkGaugePercentile", 0.0f);
				EarningByPostingGaugePercentile = Arguments.GetFloat ("EarningByPostingGaugePercentile", 0.0f);
				EarningBySellingGaugePercentile = Arguments.GetFloat ("EarningBySellingGaugePercentile", 0.0f);

				OfferManyItemsForSaleGaugePercentile = Arguments.GetFloat ("OfferManyItemsForSaleGaugePercentile", 0.0f);
				SponsorManyItemsGaugePercentile = Arguments.GetFloat ("SponsorManyItemsGaugePercentile", 0.0f);

				PostFrequencyGaugePercentile = Arguments.GetFloat ("PostFrequencyGaugePercentile", 0.0f);
				PostQualityGaugePercentile = Arguments.GetFloat ("PostQualityGaugePercentile", 0.0f);

				// With no default given, a missing key reads as false.
				fromTrustFlow = Arguments.GetBoolean ("FromTrustFlow");

			}

			//set tachometer


			ImageView monetizeGauge = view.FindViewById<ImageView> (Resource.Id.monetizeYourNetworkGauge);
			TextView monetizeGageText = view.FindViewById<TextView> (Resource.Id.monetizeGageNum);

			// The needle turns 90 degrees per 0.5 away from the middle: 0.2 gives -90*(0.3/0.5) =
			// -54 and 0.8 gives +54. At exactly 0.5 neither branch runs, so the rotation set in
			// the layout is kept.
			if (MonetizeYourNetworkGaugePercentile < 0.5) {
				monetizeGauge.Rotation = (float)(-90 * ((0.5 - MonetizeYourNetworkGaugePercentile) / 0.5));
			} else if (MonetizeYourNetworkGaugePercentile > 0.5) {
				monetizeGauge.Rotation = (float)(90 * ((MonetizeYourNetworkGaugePercentile - 0.5) / 0.5));
			}
			// The cast truncates: 0.257 shows as "25%".
			monetizeGageText.Text = (int)(MonetizeYourNetworkGaugePercentile * 100) + "%";

			ImageView post = view.FindViewById<ImageView> (Resource.Id.postGauge);
			TextView postGageText = view.FindViewById<TextView> (Resource.Id.postGageNum);
			if (EarningByPostingGaugePercentile < 0.5) {
				post.Rotation = (float)(-90 * ((0.5 - EarningByPostingGaugePercentile) / 0.5));
			} else if (EarningByPostingGaugePercentile > 0.5) {
				post.Rotation = (float)(90 * ((EarningByPostingGaugePercentile - 0.5) / 0.5));
			}
			postGageText.Text = (int)(EarningByPostingGaugePercentile * 100) + "%";

			ImageView sell = view.FindViewById<ImageView> (Resource.Id.sellGauge);
			TextView sellGageText = view.FindViewById<TextView> (Resource.Id.sellGageNum);

			if (EarningBySellingGaugePercentile < 0.5) {
				sell.Rotation = (float)(-90 * ((0.5 - EarningBySellingGaugePercentile) / 0.5));
			} else if (EarningBySellingGaugePercentile > 0.5) {
				sell.Rotation = (float)(90 * ((EarningBySellingGaugePercentile - 0.5) / 0.5));
			}
			sellGageText.Text = (int)(EarningBySellingGaugePercentile * 100) + "%";

			Button goHistoryPage = view.FindViewById<Button> (Resource.Id.goHistoryPage);
			// Finishes the host activity instead of starting a new one, so the user returns to
			// whatever screen opened it.
			goHistoryPage.Click += delegate {
				Activity.Finish();
			};

			TextView historyLink = view.FindViewById<TextView> (Resource.Id.goHistoryLinkMJC);
			// The destination string tells HistoryPageActivity which view to open.
			historyLink.Click += delegate {
				Intent intent = new Intent (Activity, typeof(HistoryPageActivity));
				intent.PutExtra ("REQUESTED_DESTINATION", "TotalEarnings");
				Activity.StartActivity (intent);
			};


			TextView earnByPostDetailLink = view.FindViewById<TextView> (Resource.Id.earnByPostDetailLink);
			// The extra keys match the ones MorePagesOnMonetizeActivity reads in its "POST"
			// branch; renaming one side alone makes that gauge read 0.
			earnByPostDetailLink.Click += delegate {

				Intent activity = new Intent(Activity, typeof(MorePagesOnMonetizeActivity));
				activity.PutExtra ("CALLER", "POST");
				activity.PutExtra ("EarningByPostingGaugePercentile", EarningByPostingGaugePercentile);
				activity.PutExtra ("PostFrequencyGaugePercentile", PostFrequencyGaugePercentile);
				activity.PutExtra ("PostQualityGaugePercentile", PostQualityGaugePercentile);
				Activity.StartActivity(activity);
			};

			TextView earnBySellDetailLink = view.FindViewById<TextView> (Resource.Id.earnBySellDetailLink);
			// The "SELL" tag sends the detail page into its non-POST branch, which reads these
			// three keys.
			earnBySellDetailLink.Click += delegate {

				Intent activity = new Intent(Activity, typeof(MorePagesOnMonetizeActivity));
				activity.PutExtra ("CALLER", "SELL");
				activity.PutExtra ("EarningBySellingGaugePercentile", EarningBySellingGaugePercentile);
				activity.PutExtra ("SponsorManyItemsGaugePercentile", SponsorManyItemsGaugePercentile);
				activity.PutExtra ("OfferManyItemsForSaleGaugePercentile", OfferManyItemsForSaleGaugePercentile);
				Activity.StartActivity(activity);
			};

			TextView summaryTextView = view.FindViewById<TextView> (Resource.Id.earningSummary);
			if (fromTrustFlow) {
				summaryTextView.Text = "MONETIZE your circle of trust";
			}

			return view;
		}
	}
}
