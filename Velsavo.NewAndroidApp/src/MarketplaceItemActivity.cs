/*
 * Shows one marketplace listing and lets the user buy it or bid on it. OnCreate reads the listing
 * id from the Intent, awaits the item details from MarketPlace and fills the layout from that
 * response; when the lookup fails with a WebException nothing is filled in. ImageViewLoader
 * fetches the main photo off the UI thread and scales it to the screen width. The click handlers
 * close over one shared result variable, and each bid or buy call overwrites it, so later handlers
 * (seller details, confirm bid) read the latest server response.
 */
using System;
using System.Net;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Util;
using Object = Java.Lang.Object;
using Com.Squareup.Picasso;
using Android.Support.V4.App;

namespace Velsavo.NewAndroidApp
{
	[Activity(Label = "MarketplaceItemActivity", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class MarketplaceItemActivity : Activity
	{
		/// <summary>
		/// AsyncTask that fetches a bitmap in the background and then sets it on the ImageView on
		/// the UI thread. The bitmap moves between the two phases through the bm field.
		/// </summary>
		public class ImageViewLoader : AsyncTask {
			public ImageView v;
			string path;
			/// <summary>
			/// Written by DoInBackground and read by OnPostExecute; stays null when
			/// ImageAssetManager.Get returns nothing.
			/// </summary>
			Bitmap bm;
			/// <summary>
			/// Target width in pixels; the height is derived from it in OnPostExecute so the photo
			/// keeps its aspect ratio.
			/// </summary>
			int width;

			public ImageViewLoader(ImageView v, string path, int width){
				this.v = v;
				this.path = path;
				this.width = width;
			}

			/// <summary>
			/// Runs on a worker thread, so the possibly slow ImageAssetManager.Get call stays off
			/// the UI thread. The boxed true it returns is not read by OnPostExecute, which checks
			/// bm instead.
			/// </summary>
			protected override Object DoInBackground(params Object[] @params){
				bm = ImageAssetManager.Get(path);

				return true;
			}

			/// <summary>
			/// Runs on the UI thread after DoInBackground, where touching the ImageView is allowed.
			/// Height is bitmap height / width × target width, e.g. a 400×300 bitmap with width
			/// 1080 gives 0.75 × 1080 = 810, scaled with CROP logic. Without a bitmap the
			/// defaultphoto drawable is shown instead.
			/// </summary>
			protected override void OnPostExecute(Object result){
				if(this.bm != null && this.v != null) {
					this.v.SetImageBitmap(ScallingUtilities.CreateScaledBitmap(bm, width, 
							(int)((float)bm.Height / (float)bm.Width * width), 
							ScallingUtilities.ScalingLogic.CROP));
				}else{
					v.SetImageResource(Resource.Drawable.defaultphoto);
				}
			}
		}

		/// <summary>
		/// Finishes the activity right after the default back handling, the same action the title
		/// bar's back button takes.
		/// </summary>
		public override void OnBackPressed()
		{
			base.OnBackPressed ();
			Finish ();
		}

		/// <summary>
		/// Declared async void so the layout can be filled after the getItemInfo network call
		/// returns without blocking the UI thread. Only WebException is caught; other exceptions
		/// from the call are not.
		/// </summary>
		protected override async void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.MarketplaceItemView);
			// EncodedListingID identifies the listing in every server call below and is passed on
			// to BiddingHistoryActivity; fbreferrer is only forwarded to the bid and buy calls.
			var EncodedListingID = Intent.GetStringExtra ("EncodedListingID");
			string fbreferrer = Intent.GetStringExtra ("fbreferrer");
			// The default title is cleared because a custom title-bar layout with its own back
			// button replaces it.
			Title = "";
			ActionBar.SetCustomView (Resource.Layout.VelsavoAppTitleBar);
			ActionBar.SetDisplayShowCustomEnabled (true);
			Button backButton = FindViewById<Button> (Resource.Id.back_Button);
			backButton.Click += (object sender, EventArgs e) => {
				Finish();
			};
			// The same MarketPlace instance is used for the initial lookup and for all later bid
			// and buy calls from the handlers.
			MarketPlace mp = new MarketPlace ();
			MarketPlaceItemHandlerResult result;
			try {
				// A WebException is turned into a null result, which skips all view binding below
				// and leaves the layout unfilled.
				result = await mp.getItemInfo (EncodedListingID, MainActivity.authentication);
			} catch (WebException ce) {
				result = null;
			}
			if (result != null) {

				ImageView PhotoImageView = FindViewById<ImageView>(Resource.Id.PhotoImageView);
				TextView TitleTextView = FindViewById<TextView>(Resource.Id.TitleTextView);
				TextView PriceAmountTextView = (FindViewById<TextView>(Resource.Id.PriceTextView));

				TextView ListingReasonTextView = FindViewById<TextView>(Resource.Id.ListingReasonTextView);
				TextView DurationTextView = FindViewById<TextView>(Resource.Id.DurationTextView);

				LinearLayout AuctionItemView = FindViewById<LinearLayout>(Resource.Id.AuctionItemView);
				TextView TimeLeftTextView = FindViewById<TextView>(Resource.Id.TimeLeftTextView);

				RelativeLayout UniqueBidSection = FindViewById<RelativeLayout>(Resource.Id.UniqueBidSection);
				TextView DescriptionTextView = FindViewById<TextView> (Resource.Id.DescriptionTextView);

				TextView ShippingTextView = FindViewById<TextView> (Resource.Id.ShippingTextView);
				// Holder for the seller's image and badge views, all looked up inside the
				// userperformance layout, handed later to UserImageUtilities.
				UserInfoViewHolder UserSection = new UserInfoViewHolder();
				UserSection.imageButton = FindViewById<RelativeLayout>(Resource.Id.userperformance);
				UserSection.userImage = UserSection.imageButton.FindViewById<ImageView> (Resource.Id.userperformanceuserimage);
				UserSection.titleBadge = UserSection.imageButton.FindViewById<ImageView> (Resource.Id.userperformancetitlebadge);
				UserSection.powerUserLevel = UserSection.imageButton.FindViewById<ImageView> (Resource.Id.userperformancelevelbadge);
				TextView SellerNameTextView = FindViewById<TextView>(Resource.Id.UserNameTextView);
				TextView SellerScoreTextView = FindViewById<TextView>(Resource.Id.UserScoreTextView);

				RelativeLayout BuyNowSection = FindViewById<RelativeLayout>(Resource.Id.BuyNowSection);
				ImageButton CheckBoxButton = FindViewById<ImageButton> (Resource.Id.PublicCheckBoxButton);
				Button BuySubmitButton = FindViewById<Button> (Resource.Id.BuySubmitButton);

				ImageView NotesToBuyerView = FindViewById<ImageView> (Resource.Id.notesImageView);
				Button ViewMoreInfoButton = FindViewById<Button> (Resource.Id.ViewMoreInfoButton);
				Button NotesToBuyerButton = FindViewById<Button> (Resource.Id.NotesToBuyerButton);
				Button ViewBiddingHistoryButton = FindViewById<Button> (Resource.Id.ViewBiddingHistoryButton);

				LinearLayout FurtherBidSection = FindViewById<LinearLayout> (Resource.Id.FurtherBidSection);
				TextView FurtherBidMessageOneTextView = FindViewById<TextView> (Resource.Id.FurtherBidMessageOneTextView);
				TextView FurtherBidMessageTwoTextView = FindViewById<TextView> (Resource.Id.FurtherBidMessageTwoTextView);
				TextView FurtherBidMessageThreeTextView = FindViewById<TextView> (Resource.Id.FurtherBidMessageThreeTextView);
				EditText FurtherBidAmountField = FindViewById<EditText> (Resource.Id.FurtherBidAmountField);
				Button ConfirmBidButton = FindViewById<Button> (Resource.Id.ConfirmBidButton);
				Button CancelBidButton = FindViewById<Button> (Resource.Id.CancelBidButton);

				Button SellerSection = FindViewById<Button> (Resource.Id.SellerSection);

				// Captured by the checkbox handler, which toggles it, and read by the buy handler
				// to choose the fourth argument of buyAnItem.
				var PublicChecked = false;

				// The first photo's height/width ratio sizes the image view before the bitmap
				// arrives, e.g. 600/800 = 0.75 on a 1080-pixel-wide screen gives a 1080×810 view.
				float ratio = (float)result.photos[0].Height / (float)result.photos[0].Width;

				int width = Resources.DisplayMetrics.WidthPixels;
				int height = (int)(ratio * width);
				PhotoImageView.LayoutParameters = new LinearLayout.LayoutParams(width, height);

				new ImageViewLoader (PhotoImageView, result.photos[0].ImageUrl, width).Execute ();

				//item title

				TitleTextView.Text = result.ProductName;

				//item price

				PriceAmountTextView.Text = "$" + result.ProposedPricePostRebate.ToString ("n2");

				//listing reason

				if (result.isAuction)
				{
					// Auction listings show the auction panel and hide the buy-now panel; the
					// submit button gets the ITMSpeakerplus_AddtoFavorite95srf text and, when
					// clicked, places a bid.
					ListingReasonTextView.SetText (Resource.String.touser_Bid);
					AuctionItemView.Visibility = ViewStates.Visible;
					BuyNowSection.Visibility = ViewStates.Gone;
					//unique bids

					if (result.uniqueBids.Length != 0)
					{
						// The bidding-history handler is attached only when uniqueBids has
						// entries; otherwise the whole section is removed from the layout.
						UniqueBidSection.Visibility = ViewStates.Visible;
						ViewBiddingHistoryButton.Click += delegate {
							Intent intent = new Intent (this, typeof(BiddingHistoryActivity));
							intent.PutExtra ("EncodedListingID", EncodedListingID);
							StartActivity (intent);
						};
					} else {
						UniqueBidSection.Visibility = ViewStates.Gone;
					}
					BuySubmitButton.SetText (Resource.String.ITMSpeakerplus_AddtoFavorite95srf);
				}
				else
				{
					// Buy-now listings set AuctionItemView to Invisible rather than Gone, so it
					// still takes up its space in the layout.
					UniqueBidSection.Visibility = ViewStates.Gone;
					ListingReasonTextView.SetText (Resource.String.touser_Buy);
					AuctionItemView.Visibility = ViewStates.Invisible;
					BuyNowSection.Visibility = ViewStates.Visible;
					BuySubmitButton.SetText (Resource.String.ITMSpeakerplus_AddtoCar27i9z);
				}

				//sponsor time

				if (result.sponsorDuration.TotalDays < 2)
				{
					// Whole days are truncated and labelled ITMStopper_day_9yyv under 2 days, else
					// ITMStopper_line4_98wl, e.g. 1.7 days shows "1 " plus the first, 3.4 days "3
					// " plus the second.
					DurationTextView.Text = ((int)result.sponsorDuration.TotalDays).ToString() + " " + GetString(Resource.String.ITMStopper_day_9yyv);
				}
				else
				{
					DurationTextView.Text = ((int)result.sponsorDuration.TotalDays).ToString() + " " + GetString(Resource.String.ITMStopper_line4_98wl);
				}
				//remaining time

				if (result.isAuction)
				{
					// Builds the time-left text from the largest unit that is present: days (plus
					// the Hours component if non-zero), else hours, else minutes.
					System.Text.StringBuilder remainingTime = new System.Text.StringBuilder ();

					if (result.remainingTime.TotalDays >= 1)
					{
						// Example: 2 days 5 hours gives TotalDays 2.2, so "2 " and
						// ITMStopper_line4_98wl, then Hours 5 appends ITMLastYear4_and_u6ja, " 5 "
						// and ITMStopper_line3_9ymg. Hours is the 0–23 component, not a total.
						remainingTime.Append (((int)result.remainingTime.TotalDays).ToString () + " ");
						if (result.remainingTime.TotalDays < 2)
						{
							remainingTime.Append (GetString (Resource.String.ITMStopper_day_9yyv));
						}
						else
						{
							remainingTime.Append (GetString (Resource.String.ITMStopper_line4_98wl));
						}
						if (result.remainingTime.Hours > 0)
						{
							remainingTime.Append (GetString (Resource.String.ITMLastYear4_and_u6ja)).Append (" ").Append (result.remainingTime.Hours.ToString () + " ");
							if (result.remainingTime.Hours == 1)
							{
								remainingTime.Append (GetString (Resource.String.ITMStopper_hours_9yyn));
							}
							else
							{
								remainingTime.Append (GetString (Resource.String.ITMStopper_line3_9ymg));
							}
						}
					}
					else if (result.remainingTime.Hours > 0)
					{
						// This branch is reached only when less than a whole day is left.
						remainingTime.Append (result.remainingTime.Hours.ToString () + " ");
						if (result.remainingTime.Hours < 2)
						{
							remainingTime.Append (GetString (Resource.String.ITMStopper_hours_9yyn));
						}
						else
						{
							remainingTime.Append (GetString (Resource.String.ITMStopper_line3_9ymg));
						}
					}
					else
					{
						// Reached when under a day and the Hours component is 0; Minutes of 0 or 1
						// both take the ITMStopper_min_9yyk text.
						remainingTime.Append (result.remainingTime.Minutes.ToString () + " ");

						if (result.remainingTime.Minutes <= 1)
						{
							remainingTime.Append (GetString (Resource.String.ITMStopper_min_9yyk));
						}
						else
						{
							remainingTime.Append (GetString (Resource.String.ITMStopper_line2_9ymm));
						}
					}
					TimeLeftTextView.Text = remainingTime.ToString ();
				}

				// The notes image is hidden for empty notes, and the notes handler is attached
				// only when there is text to show.
				if (string.IsNullOrEmpty (result.NotesToBuyer))
				{
					NotesToBuyerView.Visibility = ViewStates.Invisible;
				}
				else
				{
					NotesToBuyerView.Visibility = ViewStates.Visible;
					NotesToBuyerButton.Click += delegate {
						Intent intent = new Intent (this, typeof(PlainTextActivity));
						intent.PutExtra ("Text", result.NotesToBuyer);
						StartActivity (intent);
					};
				}
				// Shows the same ListingDescription as DescriptionTextView, on its own
				// PlainTextActivity screen.
				ViewMoreInfoButton.Click += delegate {
					Intent intent = new Intent (this, typeof(PlainTextActivity));
					intent.PutExtra ("Text", result.ListingDescription);
					StartActivity (intent);
				};

				FurtherBidMessageThreeTextView.SetText (Resource.String.touser_Wouldliketoyourbid);

				//description

				DescriptionTextView.Text = result.ListingDescription;

				//shipping

				ShippingTextView.Text = result.ShippingDetails;

				//seller photo

				UserImageUtilities userImage = new UserImageUtilities(this, UserSection, result.RootSellerUserInfo);
				// Passes the root seller's user info with the holder views to UserImageUtilities,
				// which binds the seller image section.
				userImage.BindData (false);

				//seller rating

				SellerNameTextView.Text = result.AuthorName + " (" + result.AuthorFeedbackScore + ")";
				// The positive percentage is shown directly followed by the PerformanceScore_22oob
				// text, with no space between them.
				SellerScoreTextView.Text = result.AuthorPositivePercentage + GetString (Resource.String.PerformanceScore_22oob);


				//purchase

				CheckBoxButton.Click += (object sender, EventArgs e) => {
					// Toggles the captured PublicChecked flag and swaps the checkbox drawable to
					// match; no server call happens until the submit button is clicked.
					if (PublicChecked == false)
					{
						PublicChecked = true;
						CheckBoxButton.SetImageResource (Resource.Drawable.checkbox_checked);
					}
					else
					{
						PublicChecked = false;
						CheckBoxButton.SetImageResource (Resource.Drawable.checkbox_unchecked);
					}
				};

				// One button serves both listing types: for auctions it bids result.NextBid, for
				// buy-now it buys at ProductPrice. Each path assigns the reply to the shared
				// result before checking it.
				BuySubmitButton.Click += async delegate {
					// 競標產品
					if (result.isAuction)
					{
						try
						{
							// A null reply, including one from a WebException, leads to the
							// generic server-error dialog; a reply with purchaseSuccess false
							// shows the server's errorMessage instead.
							result = await mp.bidAnItem (EncodedListingID, result.NextBid.ToString (), result.auctionID.ToString (), fbreferrer, MainActivity.authentication);
						}
						catch (WebException ce)
						{
							result = null;
						}
						if (result == null)
						{
							// Each dialog is created from the builder first and then configured on
							// the AlertDialog itself; its only button just dismisses it.
							AlertDialog.Builder builder = new AlertDialog.Builder (this);
							AlertDialog alert = builder.Create ();
							alert.SetTitle (GetString (Resource.String.Velsavo));
							alert.SetMessage (GetString (Resource.String.ServerError_09af));
							alert.SetButton (GetString (Resource.String.ITMStopper_ok_9yyr), delegate(object s, DialogClickEventArgs ev) {
								alert.Dismiss ();
							});
							alert.Show ();
							return;
						}

						if (result.purchaseSuccess == false)
						{
							AlertDialog.Builder builder = new AlertDialog.Builder (this);
							AlertDialog alert = builder.Create ();
							alert.SetTitle (GetString (Resource.String.Velsavo));
							alert.SetMessage (result.errorMessage);
							alert.SetButton (GetString (Resource.String.ITMStopper_ok_9yyr), delegate(object s, DialogClickEventArgs ev) {
								alert.Dismiss ();
							});
							alert.Show ();
							return;
						}

						// After a successful first bid the further-bid panel opens with a message
						// that depends on whether the user now leads; the price text is refreshed
						// from the new reply in both branches.
						if (result.userIsHighBidder == true)
						{
							FurtherBidMessageOneTextView.SetText (Resource.String.Dialog7_Congratulationsguess1);
							FurtherBidMessageTwoTextView.SetText (Resource.String.touser_Youcurrentlyist);
							PriceAmountTextView.Text = "$" + result.ProposedPricePostRebate.ToString ("n2");
						}
						else
						{
							FurtherBidMessageOneTextView.Text = GetString (Resource.String.Dialog94_Sorrymyfriendot) + " " + result.leadingBidderName;
							FurtherBidMessageTwoTextView.SetText (Resource.String.FARPriceRange_08ue);
							PriceAmountTextView.Text = "$" + result.ProposedPricePostRebate.ToString ("n2");

							PriceAmountTextView.Text = "$" + result.ProposedPricePostRebate.ToString ("n2");
						}

						// This panel holds the amount field and the confirm and cancel buttons
						// wired below.
						FurtherBidSection.Visibility = ViewStates.Visible;
					}
					else
					{
						// 直接購買
						if (PublicChecked == false && Utilities.NetworkIsAvailable (this))
						{
							try
							{
								// The fourth argument is "0" only when the public checkbox is
								// unchecked and the network is available; otherwise it is "1".
								result = await mp.buyAnItem (EncodedListingID, result.ProductPrice.ToString (), result.ListingVersionID.ToString (), "0", fbreferrer, MainActivity.authentication);
							}
							catch (WebException ce)
							{
							}
						}
						else
						{
							try
							{
								result = await mp.buyAnItem (EncodedListingID, result.ProductPrice.ToString (), result.ListingVersionID.ToString (), "1", fbreferrer, MainActivity.authentication);
							}
							catch (WebException ce)
							{
							}
						}
						// Null or a failed purchase shows an error dialog and returns, so the
						// order-submitted dialog appears only for a reply with purchaseSuccess
						// set.
						if (result == null)
						{
							AlertDialog.Builder builder = new AlertDialog.Builder (this);
							AlertDialog alert = builder.Create ();
							alert.SetTitle (GetString (Resource.String.Velsavo));
							alert.SetMessage (GetString (Resource.String.ServerError_09af));
							alert.SetButton (GetString (Resource.String.ITMStopper_ok_9yyr), delegate(object s, DialogClickEventArgs ev) {
								alert.Dismiss ();
							});
							alert.Show ();
							return;
						}

						if (result.purchaseSuccess == false)
						{
							AlertDialog.Builder builder = new AlertDialog.Builder (this);
							AlertDialog alert = builder.Create ();
							alert.SetTitle (GetString (Resource.String.Velsavo));
							alert.SetMessage (result.errorMessage);
							alert.SetButton (GetString (Resource.String.ITMStopper_ok_9yyr), delegate(object s, DialogClickEventArgs ev) {
								alert.Dismiss ();
							});
							alert.Show ();
							return;
						}
							
						AlertDialog.Builder builder2 = new AlertDialog.Builder (this);
						AlertDialog alert2 = builder2.Create ();
						alert2.SetTitle (GetString (Resource.String.OrderSubmitted19_We) + " " + result.ProductName);
						alert2.SetMessage (GetString (Resource.String.OrderSubmitted19_Pleasere));
						alert2.SetButton (GetString (Resource.String.ITMStopper_ok_9yyr), (System.EventHandler<DialogClickEventArgs>)((object s, DialogClickEventArgs ev) => {
							alert2.Dismiss ();
						}));
						alert2.Show ();
					}
				};

				// Cancelling only hides the panel; the typed amount and messages remain for the
				// next time it is shown.
				CancelBidButton.Click += (object sender, EventArgs e) => {
					FurtherBidSection.Visibility = ViewStates.Gone;
				};
				// Bids the amount typed in the field, sent as raw text, against the current
				// auctionID; the reply again replaces the shared result.
				ConfirmBidButton.Click += async delegate {
					try
					{
						result = await mp.bidAnItem (EncodedListingID, FurtherBidAmountField.Text, result.auctionID.ToString (), fbreferrer, MainActivity.authentication);
					}
					catch (WebException ce)
					{
						result = null;
					}
					if (result == null)
					{
						AlertDialog.Builder builder = new AlertDialog.Builder (this);
						AlertDialog alert = builder.Create ();
						alert.SetTitle (GetString (Resource.String.Velsavo));
						alert.SetMessage (GetString (Resource.String.ServerError_09af));
						alert.SetButton (GetString (Resource.String.ITMStopper_ok_9yyr), delegate(object s, DialogClickEventArgs ev) {
							alert.Dismiss ();
						});
						alert.Show ();
						return;
					}

					if (result.purchaseSuccess == false)
					{
						AlertDialog.Builder builder = new AlertDialog.Builder (this);
						AlertDialog alert = builder.Create ();
						alert.SetTitle (GetString (Resource.String.Velsavo));
						alert.SetMessage (result.errorMessage);
						alert.SetButton (GetString (Resource.String.ITMStopper_ok_9yyr), delegate(object s, DialogClickEventArgs ev) {
							alert.Dismiss ();
						});
						alert.Show ();
						return;
					}

					// When the user leads, the panel closes and a confirmation dialog appears;
					// otherwise the panel stays open with the leading bidder's name and an emptied
					// amount field for another try.
					if (result.userIsHighBidder == true)
					{
						FurtherBidSection.Visibility = ViewStates.Gone;
						AlertDialog.Builder builder = new AlertDialog.Builder (this);
						AlertDialog alert = builder.Create ();
						alert.SetTitle (GetString (Resource.String.OrderSubmitted173_Bidsubmissiombou));
						alert.SetMessage (GetString (Resource.String.Dialog12_Yourbidhasbeenp));
						alert.SetButton (GetString (Resource.String.ITMStopper_ok_9yyr), delegate(object s, DialogClickEventArgs ev) {
							alert.Dismiss ();
						});
						alert.Show ();

						PriceAmountTextView.Text = "$" + result.ProposedPricePostRebate.ToString ("n2");
					}
					else
					{
						FurtherBidMessageOneTextView.Text = GetString (Resource.String.Dialog94_Sorrymyfriendot) + " " + result.leadingBidderName + ".";
						FurtherBidMessageTwoTextView.Text = GetString (Resource.String.FARPriceRange_08ue);
						FurtherBidAmountField.Text = string.Empty;
						PriceAmountTextView.Text = "$" + result.ProposedPricePostRebate.ToString ("n2");
					}
				};
				// Passes the seller ids from the latest result together with the name and score
				// text as displayed on screen, so SellerRatingActivity shows the same strings.
				SellerSection.Click += (object sender, EventArgs e) => {
					Intent intent = new Intent (this, typeof(SellerRatingActivity));
					intent.PutExtra ("OwnerNumber", result.OwnerUserNo.ToString ());
					intent.PutExtra ("SellerNumber", result.RootSellerUserNo);
					intent.PutExtra ("SellerName", SellerNameTextView.Text);
					intent.PutExtra ("SellerInfo", SellerScoreTextView.Text);
					StartActivity (intent);
				};
			}
		}
	}
}
