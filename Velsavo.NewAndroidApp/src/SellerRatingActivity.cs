/*
 * Shows a seller's rating summary. The board holds a photo, name and info text, star rows for the
 * positive, neutral and negative averages, total counts, and counts for the month, half year and
 * year. All figures come from one seller info request keyed by the OwnerNumber extra; the name,
 * the info text and the number used for the photo come from the other extras. If that request
 * gives no result, the board is left unfilled apart from the action bar and its back button. A
 * separate button opens SellerFeedbackActivity with the same owner number to list the individual
 * comments.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System.Net;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "SellerRatingActivity")]
    public class SellerRatingActivity : Activity
    {
        protected override async void OnCreate(Bundle bundle)
        {
			base.OnCreate(bundle);

            this.Title = "";

			SetContentView(Resource.Layout.ShopperRatingBoard);
            string OwnerUserNumber = Intent.GetStringExtra("OwnerNumber");
            // Defaults to 0 when the extra is missing; it is used only to bind the seller's image.
            int SellerNumber= Intent.GetIntExtra("SellerNumber", 0);
            string SellerName = Intent.GetStringExtra("SellerName");
            string SellerInfo = Intent.GetStringExtra("SellerInfo");

            ActionBar.SetCustomView(Resource.Layout.FilterActionBar);
            ActionBar.SetDisplayShowCustomEnabled(true);

            Button backbtn = FindViewById<Button>(Resource.Id.backbutton);
            // Closes this screen and returns to the one that opened it. The lowercase backbutton
            // id here and the Backbutton id further down are different views.
            backbtn.Click += delegate {
                this.Finish();
            };

            MarketPlace m = new MarketPlace();
            SellerRatingHandlerResult result;
            try{
                result = await m.getSellerInfo(OwnerUserNumber, MainActivity.authentication);
            }
            catch (WebException)
            {
                result = null;
            }

            // Only a null result, whether from a caught network failure or from the service, skips
            // filling the board.
            if (result != null){
                //allocationg components
                UserInfoViewHolder UserInfoHolder = new UserInfoViewHolder();
				// The photo, title badge and level icons are looked up inside the logo layout and
				// handed to UserImageUtilities, which binds them.
				UserInfoHolder.imageButton = FindViewById<RelativeLayout>(Resource.Id.LogoLout);
				UserInfoHolder.userImage = UserInfoHolder.imageButton.FindViewById<ImageView>(Resource.Id.UserImageView);
				UserInfoHolder.titleBadge = UserInfoHolder.imageButton.FindViewById<ImageView>(Resource.Id.TitleBadgeIconRight);
				UserInfoHolder.powerUserLevel = UserInfoHolder.imageButton.FindViewById<ImageView>(Resource.Id.TitleBadgeIconLeft);
				TextView nameTextView = FindViewById<TextView>(Resource.Id.NameTextView);
				TextView cityTextView = FindViewById<TextView>(Resource.Id.CityTextView);

                //image stuffs
                UserImageUtilities image = new UserImageUtilities(this, UserInfoHolder);

                // The photo is bound by the seller number extra, not by the owner number used for
                // the request.
                image.BindData(SellerNumber, false);
				nameTextView.Text = SellerName;
                cityTextView.Text = SellerInfo;

				// Index i holds star i+1 of its row, so turning on the first n entries shows n
				// stars.
				List<ImageView> positiveStars = new List<ImageView>(5);

				positiveStars.Add (FindViewById<ImageView>(Resource.Id.StarOnePositive));
				positiveStars.Add (FindViewById<ImageView>(Resource.Id.StarTwoPositive));
				positiveStars.Add (FindViewById<ImageView>(Resource.Id.StarThreePositive));
				positiveStars.Add (FindViewById<ImageView>(Resource.Id.StarFourPositive));
				positiveStars.Add (FindViewById<ImageView>(Resource.Id.StarFivePositive));

				List<ImageView> neutralStars = new List<ImageView>(5);
				neutralStars.Add(FindViewById<ImageView>(Resource.Id.StarOneNeutral));
				neutralStars.Add(FindViewById<ImageView>(Resource.Id.StarTwoNeutral));
				neutralStars.Add(FindViewById<ImageView>(Resource.Id.StarThreeNeutral));
				neutralStars.Add(FindViewById<ImageView>(Resource.Id.StarFourNeutral));
				neutralStars.Add(FindViewById<ImageView>(Resource.Id.StarFiveNeutral));

				List<ImageView> negativeStars = new List<ImageView>(5);
				negativeStars.Add(FindViewById<ImageView>(Resource.Id.StarOneNegative));
				negativeStars.Add(FindViewById<ImageView>(Resource.Id.StarTwoNegative));
				negativeStars.Add(FindViewById<ImageView>(Resource.Id.StarThreeNegative));
				negativeStars.Add(FindViewById<ImageView>(Resource.Id.StarFourNegative));
				negativeStars.Add(FindViewById<ImageView>(Resource.Id.StarFiveNegative));



                int positivePoint; 
                // Any failure reading an average, such as a missing or short list, counts as 0
                // stars. The (int) cast keeps only the whole part, so 3.7 lights three stars.
                try
                {
                    // Indexes 0, 1 and 2 of the averages and the totals mean positive, neutral and
                    // negative, in that order.
                    positivePoint = (int)result.categoryRatingAverage[0];
                } catch (Exception)
                {
                    positivePoint = 0;
                }

				int neutralPoint;
				try
				{
					neutralPoint = (int)result.categoryRatingAverage[1];
				}
				catch (Exception)
				{
					neutralPoint = 0;
				}

				int negativePoint;
				try
				{
					negativePoint = (int)result.categoryRatingAverage[2];
				}
				catch (Exception)
				{
					negativePoint = 0;
				}

				// Stars are only switched on here, never hidden. Each average must be at most 5,
				// because every row has five star views.
				if (positivePoint> 0)
				{
					for (int i = 0; i < positivePoint; i++)
					{
						positiveStars[i].Visibility=ViewStates.Visible;
					}
				}

				if (neutralPoint > 0)
				{
					for (int i = 0; i < neutralPoint; i++)
					{
						neutralStars[i].Visibility = ViewStates.Visible;
					}
				}

				if (negativePoint > 0)
				{
					for (int i = 0; i < negativePoint; i++)
					{
						negativeStars[i].Visibility = ViewStates.Visible;
					}
				}
                TextView positiveTotal, neutralTotal, negativeTotal;
                positiveTotal = FindViewById<TextView>(Resource.Id.PositiveTotal);
                neutralTotal = FindViewById<TextView>(Resource.Id.NeutralTotal);
                negativeTotal = FindViewById<TextView>(Resource.Id.NegativeTotal);

				//total numbers
				try
				{
					// Totals show in parentheses, so 12 becomes "(12)"; any failure to read one
					// shows "(0)".
					positiveTotal.Text = "(" + result.ratingQuantity[0].ToString() + ")";
				}
				catch (Exception)
				{
					positiveTotal.Text = "(" + "0" + ")";
				}

				try
				{
					neutralTotal.Text = "(" + result.ratingQuantity[1].ToString() + ")";
				}
				catch (Exception)
				{
					neutralTotal.Text = "(" + "0" + ")";
				}

				try
				{
					negativeTotal.Text = "(" + result.ratingQuantity[2].ToString() + ")";
				}
				catch (Exception)
				{
					negativeTotal.Text = "(" + "0" + ")";
				}


                //monthly assigning
                TextView positiveMonthlyText, neutralMonthlyText, negativeMonthlyText;
                positiveMonthlyText = FindViewById<TextView>(Resource.Id.Positivemonthly);
                neutralMonthlyText = FindViewById<TextView>(Resource.Id.Neutralmonthly);
                negativeMonthlyText = FindViewById<TextView>(Resource.Id.Negativemonthly);

                //half year assigning
				TextView positivehalfYearText, neutralhalfYearText, negativehalfYearText;
				positivehalfYearText = FindViewById<TextView>(Resource.Id.PositiveHalfYear);
				neutralhalfYearText = FindViewById<TextView>(Resource.Id.NeutralHalfYear);
				negativehalfYearText = FindViewById<TextView>(Resource.Id.NegativeHalfYear);

               //yearly assigning
				TextView positiveYearlyText, neutralYearlyText, negativeYearlyText;
				positiveYearlyText = FindViewById<TextView>(Resource.Id.PositiveYear);
				neutralYearlyText = FindViewById<TextView>(Resource.Id.NeutralYear);
				negativeYearlyText = FindViewById<TextView>(Resource.Id.NegativeYear);

                // These period counts are read by rating category with no guard, so each of the
                // three collections needs entries for all three ratings.
                positiveMonthlyText.Text = result.reputationMonth[ProvidePurchaseReputationRating.Positive].ToString();
				positivehalfYearText.Text = result.reputationHalfYear[ProvidePurchaseReputationRating.Positive].ToString();
                positiveYearlyText.Text = result.reputationYear[ProvidePurchaseReputationRating.Positive].ToString();

				neutralMonthlyText.Text = result.reputationMonth[ProvidePurchaseReputationRating.Neutral].ToString();
				neutralhalfYearText.Text = result.reputationHalfYear[ProvidePurchaseReputationRating.Neutral].ToString();
				neutralYearlyText.Text = result.reputationYear[ProvidePurchaseReputationRating.Neutral].ToString();

				negativeMonthlyText.Text = result.reputationMonth[ProvidePurchaseReputationRating.Negative].ToString();
				negativehalfYearText.Text = result.reputationHalfYear[ProvidePurchaseReputationRating.Negative].ToString();
				negativeYearlyText.Text = result.reputationYear[ProvidePurchaseReputationRating.Negative].ToString();

                //clickstuffs
                Button backButton = FindViewById<Button>(Resource.Id.Backbutton);
                // Opens the full comment list and passes the owner number under the key that
                // SellerFeedbackActivity reads.
                backButton.Click += (sender, e) =>
				{
					var activity = new Intent(this, typeof(SellerFeedbackActivity));
                    activity.PutExtra("OwnerNumber", OwnerUserNumber);
					// Each tap starts a new activity; this screen stays underneath it.
					this.StartActivity(activity);
				};
            }
        }
    }
}
