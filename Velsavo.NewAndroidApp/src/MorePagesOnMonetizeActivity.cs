/*
 * Detail page for one earnings category, chosen by the CALLER extra: "POST" shows posting
 * frequency and quality, and any other value shows the selling pair. OnCreate picks the titles and
 * three percentiles for that category, draws a top, left and right gauge with the same rotation
 * rule as MonetizeMoreFragment, then wires three links. The links open HistoryPageActivity with a
 * destination string that depends on the category kept in caller.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Xamarin.Auth;
using Android.Content.PM;
using Android.Net;
using Android.Provider;
using Android.Graphics;
using Android.Preferences;
using Java.IO;
using Android.Text;
using Java.Util;


namespace Velsavo.NewAndroidApp
{
	[Activity(Label = "MorePagesOnMonetizeActivity", ScreenOrientation=ScreenOrientation.Portrait)]
	public class MorePagesOnMonetizeActivity : Activity
	{
		/// <summary>
		/// caller is kept in a field because the click delegates check it again after OnCreate
		/// returns.
		/// </summary>
		private String caller;
		private String topTitle;
		private String leftTitle;
		private String rightTitle; 
		private float top;
		private float left;
		private float right;


		protected override void OnCreate(Bundle bundle)
		{ 
			// Must come before SetContentView, since Android refuses window features once content
			// has been added.
			this.RequestWindowFeature (WindowFeatures.NoTitle);
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.MorePagesOnMonetizeFragment);

			Button goHistoryPage = FindViewById<Button> (Resource.Id.goHistoryPage);
			goHistoryPage.Click += delegate {
				Finish();
			};
			caller = this.Intent.GetStringExtra("CALLER");
			// Only the exact string "POST" picks the posting set; every other value falls to the
			// selling branch.
			if (caller.Equals("POST")) {
				topTitle = GetString(Resource.String.post);
				leftTitle = GetString(Resource.String.post_freq);
				rightTitle = GetString(Resource.String.post_qual);
				top = this.Intent.GetFloatExtra("EarningByPostingGaugePercentile", 0.0f);
				left = this.Intent.GetFloatExtra("PostFrequencyGaugePercentile", 0.0f);
				right = this.Intent.GetFloatExtra("PostQualityGaugePercentile", 0.0f);
			} else {
				topTitle = GetString(Resource.String.sell);
				leftTitle = GetString(Resource.String.offer_items);
				rightTitle = GetString(Resource.String.sponsor_items);
				top = this.Intent.GetFloatExtra("EarningBySellingGaugePercentile", 0.0f);
				left = this.Intent.GetFloatExtra("OfferManyItemsForSaleGaugePercentile", 0.0f);
				right = this.Intent.GetFloatExtra("SponsorManyItemsGaugePercentile", 0.0f);
			}
			FindViewById<TextView> (Resource.Id.earningSummary).Text = this.topTitle;
			FindViewById<TextView> (Resource.Id.leftGaugeTitle).Text = this.leftTitle;
			FindViewById<TextView> (Resource.Id.rightGaugeTitle).Text = this.rightTitle;
			ImageView topGauge = FindViewById<ImageView> (Resource.Id.monetizeYourNetworkGauge);
			TextView topGageText = FindViewById<TextView> (Resource.Id.monetizeGageNum);

			// A missing extra reads as 0, so the needle sits at -90 and the label shows "0%"; 0.75
			// gives 90*(0.25/0.5) = +45.
			if (top < 0.5) {
				topGauge.Rotation = (float)(-90 * ((0.5 - top) / 0.5));
			} else if (top > 0.5) {
				topGauge.Rotation = (float)(90 * ((top - 0.5) / 0.5));
			}
			topGageText.Text = (int)(top * 100) + "%";

			ImageView leftGauge = FindViewById<ImageView> (Resource.Id.leftGauge);
			TextView leftGageText = FindViewById<TextView> (Resource.Id.leftGageNum);
			if (left < 0.5) {
				leftGauge.Rotation = (float)(-90 * ((0.5 - left) / 0.5));
			} else if (left > 0.5) {
				leftGauge.Rotation = (float)(90 * ((left - 0.5) / 0.5));
			}
			leftGageText.Text = (int)(left * 100) + "%";

			ImageView rightGauge = FindViewById<ImageView> (Resource.Id.rightGauge);
			TextView rightGageText = FindViewById<TextView> (Resource.Id.rightGageNum);

			if (right < 0.5) {
				rightGauge.Rotation = (float)(-90 * ((0.5 - right) / 0.5));
			} else if (right > 0.5) {
				rightGauge.Rotation = (float)(90 * ((right - 0.5) / 0.5));
			}
			rightGageText.Text = (int)(right * 100) + "%";

			TextView historyLink = FindViewById<TextView> (Resource.Id.goHistoryLinkMJC);
			// Each link maps the category to its own history destination: the whole category here,
			// and the left or right metric in the two delegates below.
			historyLink.Click += delegate {
				Intent intent = new Intent (this, typeof(HistoryPageActivity));
				if (caller.Equals ("POST")) {
					intent.PutExtra ("REQUESTED_DESTINATION", "PostEarnings");
				} else {
					intent.PutExtra ("REQUESTED_DESTINATION", "ProvideSaleEarnings");
				}
				this.StartActivity (intent);
			};


			// The view ids are shared with the fragment's layout, so here they stand for the left
			// and right gauges rather than for posting and selling.
			TextView leftDetail = FindViewById<TextView> (Resource.Id.earnByPostDetailLink);
			leftDetail.Click += delegate {
				Intent intent = new Intent (this, typeof(HistoryPageActivity));
				if (caller.Equals ("POST")) {
					intent.PutExtra ("REQUESTED_DESTINATION", "PostFrequency");
				} else {
					intent.PutExtra ("REQUESTED_DESTINATION", "ProvideListingCount");
				}
				this.StartActivity (intent);
			};
			TextView rightDetail = FindViewById<TextView> (Resource.Id.earnBySellDetailLink);
			rightDetail.Click += delegate {
				Intent intent = new Intent (this, typeof(HistoryPageActivity));
				if (caller.Equals ("POST")) {
					intent.PutExtra ("REQUESTED_DESTINATION", "PostQuality");
				} else {
					intent.PutExtra ("REQUESTED_DESTINATION", "ProvideSponsorCount");
				}
				this.StartActivity (intent);
			};
		}
	}
}
