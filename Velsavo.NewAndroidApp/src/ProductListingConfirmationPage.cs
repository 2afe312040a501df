/*
 * Shows a review of the new listing taken from intent extras and submits it once the Terms of
 * Service box is checked. On Continue, the photos are uploaded first and their results written
 * into the static productListing, then BuildListingObject fills in the remaining fields and
 * SubmitProductListingRequest posts it. On success the listing ID is passed to
 * ProductListingChangeSettingPage, which reuses the same static listing for later updates. The
 * static is created in OnCreate and set to null in OnDestroy, and the upload code checks it after
 * each await.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	[Activity(Label = "Sell", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ProductListingConfirmationPage : Activity
	{
		/// <summary>
		/// Tag used for Android log entries from this page.
		/// </summary>
		private static readonly string TAG = "ProductListingConfirmationPage";
		private static readonly string TERMS_OF_SERVICE_URL = "http://www.velsavo.example/socnet/policy/Tos.html";

		/// <summary>
		/// Shared with ProductListingChangeSettingPage, which edits and posts it again; it lives
		/// from OnCreate until OnDestroy.
		/// </summary>
		public static ProductListing productListing;
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.ProductListingConfirmationLayout);

			// A new object on each creation, so values from an earlier listing don't carry over.
			productListing = new ProductListing();

			var itemName = Intent.GetStringExtra("ItemName") ?? "";
			var itemDescription = Intent.GetStringExtra("ItemDescription") ?? "";
			var selectedCategoryName = Intent.GetStringExtra("SelectedCategory") ?? "";
			var shippingCost = Intent.GetStringExtra("ShippingPrice") ?? "";
			var pricingType = Intent.GetStringExtra("PricingType") ?? "";
			var targetLocation = Intent.GetStringExtra("TargetLocation") ?? "";
			var targetLocationType = Intent.GetStringExtra("TargetLocationType") ?? "";
			var listingType = Intent.GetStringExtra("CategoryGroup") ?? "";
			var photoPathArray = Intent.GetStringArrayExtra("PhotoPathArray") ?? new string[] { };
			var selectedCountryIdArray = Intent.GetStringArrayExtra("SelectedCountryIdArray") ?? new string[] { };
			var selectedRegionIdArray = Intent.GetStringArrayExtra("SelectedRegionIdArray") ?? new string[] { };

			// Auctions send the start bid as the price; every other pricing type sends Price.
			var price = pricingType == "Auction" ? Intent.GetStringExtra("StartBid") ?? "" : Intent.GetStringExtra("Price") ?? "";
			var reserverPrice = Intent.GetStringExtra("ReservePrice") ?? "";
			var selectedCategoryId = Intent.GetIntExtra("SelectedCategoryId", 0);
			var photoCoverIndex = Intent.GetIntExtra("PhotoCoverIndex", 0);

			var duration = "";
			var durationId = "";

			FindViewById<TextView>(Resource.Id.txt_item_name).Text = Intent.GetStringExtra("ItemName") ?? "";
			FindViewById<TextView>(Resource.Id.txt_item_description).Text = Intent.GetStringExtra("ItemDescription") ?? "";
			FindViewById<TextView>(Resource.Id.txt_item_category).Text = Intent.GetStringExtra("SelectedCategory") ?? "";

			FindViewById<TextView>(Resource.Id.txt_shipping_cost).Text = Intent.GetStringExtra("ShippingPrice") ?? "";
			FindViewById<TextView>(Resource.Id.txt_listing_location).Text = Intent.GetStringExtra("ShippingLocation") ?? "";


			// Only the auction branch shows the bid and reserve fields and reads a duration, so
			// fixed-price listings send an empty duration.
			if (pricingType == "Auction")
			{
				FindViewById<LinearLayout>(Resource.Id.review_start_bid_container).Visibility = ViewStates.Gone;
				FindViewById<TextView>(Resource.Id.txt_starting_bid).Text = Intent.GetStringExtra("StartBid") ?? "";
				FindViewById<TextView>(Resource.Id.txt_reserve_price).Text = Intent.GetStringExtra("ReservePrice") ?? "";
				duration = Intent.GetStringExtra("Duration") ?? "";
				durationId = Intent.GetStringExtra("DurationId") ?? "";
				// Example label: group "Goods" with duration "7 days" gives "Goods - 7 days
				// auction".
				FindViewById<TextView>(Resource.Id.txt_listing_type).Text = $"{Intent.GetStringExtra("CategoryGroup")} - {duration} auction";
			}
			else
			{
				FindViewById<LinearLayout>(Resource.Id.review_starting_bid_container).Visibility = ViewStates.Gone;
				FindViewById<LinearLayout>(Resource.Id.review_reserve_price_container).Visibility = ViewStates.Gone;
				FindViewById<TextView>(Resource.Id.txt_price).Text = Intent.GetStringExtra("Price") ?? "";
				FindViewById<TextView>(Resource.Id.txt_listing_type).Text = $"{Intent.GetStringExtra("CategoryGroup")} - fixed price";
			}

			FindViewById<Button>(Resource.Id.btn_continue).Click += async (sender, e) =>
			{
				if (FindViewById<CheckBox>(Resource.Id.terms_of_service).Checked)
				{
					// Disabled while uploading to block a second submission.
					FindViewById<Button>(Resource.Id.btn_continue).Enabled = false;
					var dialog = Utilities.BuildProgressDialog(this, "Submitting listing request...");

					await UploadProductListingPhotos(photoPathArray);
					// Null here means OnDestroy ran during the uploads, so nothing more is built
					// or posted.
					if (productListing == null)
						return;
					BuildListingObject(itemName, itemDescription, listingType, pricingType, selectedCategoryId, price, reserverPrice, shippingCost, targetLocation, targetLocationType, selectedCountryIdArray, selectedRegionIdArray, duration, durationId, photoCoverIndex);
					// SubmitProductListingRequest is async void and not awaited, so the dialog
					// closes and the button is enabled again before the post finishes.
					SubmitProductListingRequest();
					dialog.Dismiss();
					FindViewById<Button>(Resource.Id.btn_continue).Enabled = true;
				}
				else
				{
					Toast.MakeText(this, "Please check the Terms of Service first.", ToastLength.Short).Show();
				}
			};

			var termsOfService = FindViewById<CheckBox>(Resource.Id.terms_of_service);
			var termsOfServiceText = termsOfService.Text;
			var spannable = new SpannableString(termsOfServiceText);
			var clickableSpan = new RegistrationClickableSpan();
			clickableSpan.Click += delegate
			{
				var intent = new Intent(this, typeof(GeneralWebViewActivity));
				intent.PutExtra("URL", TERMS_OF_SERVICE_URL);
				StartActivity(intent);
			};
			var startIndexOfLink = termsOfServiceText.IndexOf("Terms");
			var endIndexOfLink = startIndexOfLink + "Terms & Conditions".Length;
			spannable.SetSpan(clickableSpan, startIndexOfLink, endIndexOfLink, SpanTypes.ExclusiveExclusive);
			spannable.SetSpan(new ForegroundColorSpan(Color.ParseColor("#3B5998")), startIndexOfLink, endIndexOfLink,
				SpanTypes.ExclusiveExclusive);
			termsOfService.SetTypeface(termsOfService.Typeface, TypefaceStyle.Bold);
			termsOfService.TextFormatted = spannable;
			// LinkMovementMethod is what sends taps to the clickable span.
			termsOfService.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
		}

		/// <summary>
		/// Each non-empty path is decoded at full size, re-encoded as PNG and uploaded from a fresh
		/// stream positioned at its start. Empty entries are skipped but keep their index, so every
		/// upload fills the slot for its position; only indexes 0 to 3 are stored, and a failed
		/// upload leaves its slot unset.
		/// </summary>
		private async Task UploadProductListingPhotos(string[] photoPathList)
		{
			for (int i = 0; i < photoPathList.Length; i++)
			{
				var photoPath = photoPathList[i];
				if (!string.IsNullOrEmpty(photoPath))
				{
					BitmapFactory.Options options;
					options = new BitmapFactory.Options();
					options.InJustDecodeBounds = false;

					Bitmap bitmap = BitmapFactory.DecodeFile(photoPath, options);

					var stream = new MemoryStream();
					bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
					var photostream = new MemoryStream(stream.ToArray());

					ProductListingPhotoUploadHandlerResult uploadResult =
						new ProductListingPhotoUploadHandlerResult();
					try {
						uploadResult = await new WebDataRequestHandler().postListingPhotos(
						MainActivity.authentication,
						photostream);
					} catch (Exception ex) {
						// A failed upload is only printed, and the default result leaves that
						// photo slot empty.
						System.Console.WriteLine (ex.Message);
					}
					// Frees the bitmap's pixel memory once the upload attempt is finished.
					bitmap.Recycle();

					// productListing can become null while the upload is awaited, if the activity
					// is destroyed.
					if (uploadResult.success && productListing != null)
					{
						switch (i)
						{
							case 0:
								productListing.photoTemplate0 = uploadResult.urlTemplate;
								productListing.photoWidth0 = uploadResult.widthTemplate;
								productListing.photoHeight0 = uploadResult.heightTemplate;
								productListing.photoStorageLocation0 = uploadResult.storageLocation;
								break;
							case 1:
								productListing.photoTemplate1 = uploadResult.urlTemplate;
								productListing.photoWidth1 = uploadResult.widthTemplate;
								productListing.photoHeight1 = uploadResult.heightTemplate;
								productListing.photoStorageLocation1 = uploadResult.storageLocation;
								break;
							case 2:
								productListing.photoTemplate2 = uploadResult.urlTemplate;
								productListing.photoWidth2 = uploadResult.widthTemplate;
								productListing.photoHeight2 = uploadResult.heightTemplate;
								productListing.photoStorageLocation2 = uploadResult.storageLocation;
								break;
							case 3:
								productListing.photoTemplate3 = uploadResult.urlTemplate;
								productListing.photoWidth3 = uploadResult.widthTemplate;
								productListing.photoHeight3 = uploadResult.heightTemplate;
								productListing.photoStorageLocation3 = uploadResult.storageLocation;
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Posts the listing built earlier, using the user number from app-level preferences; a
		/// number of 0 skips the post. Success counts the action and opens the settings page;
		/// otherwise a toast shows the server's error message, or a generic network message when
		/// there is none.
		/// </summary>
		private async void SubmitProductListingRequest()
		{
			ProductListingHandlerResult listingResult = new ProductListingHandlerResult ();
			int userNumber = Android.App.Application.Context.GetSharedPreferences ("MyApp", FileCreationMode.Private).GetInt ("UserNumber", 0);
			if (userNumber != 0) {
				try {
					listingResult = await new WebDataRequestHandler ().PostListing (
						userNumber.ToString (),
						productListing, MainActivity.authentication
					);
				} catch (Exception e) {
					Log.Error (TAG, e.Message);
				}
			}

			if (listingResult.success)
			{
				TrustFlowUserInfoDownloader.ListActionsTaken++;
				// The ID returned by the server becomes the ListingID that the settings page sends
				// back with each update.
				StartActivity(new Intent(this, typeof(ProductListingChangeSettingPage)).PutExtra("ListingID", listingResult.listingID));
			}
			else if (!string.IsNullOrEmpty(listingResult.errorMessage))
			{
				Log.Error(TAG, listingResult.errorMessage);
				Toast.MakeText(this, listingResult.errorMessage, ToastLength.Short).Show();
			}
			else
			{
				Toast.MakeText(this, "Network Error, please try again.", ToastLength.Short).Show();
			}
		}

		/// <summary>
		/// Writes into the existing static object rather than a new one, so the photo fields set
		/// during upload are kept.
		/// </summary>
		private ProductListing BuildListingObject(string itemName, string itemDescription, string listingType, string pricingType, int selectedCategoryId,
			string price, string reservePrice, string shippingCost, string targetLocation, string targetLocationType,
			string[] selectedCountryIdArray, string[] selectedRegionIdArray, string duration, string durationId, int photoCoverIndex)
		{
			productListing.photoCoverIndex = photoCoverIndex.ToString();

			productListing.itemName = itemName;
			productListing.itemDescription = itemDescription;
			productListing.listingType = listingType;
			productListing.saleType = pricingType;
			productListing.category = selectedCategoryId.ToString();
			productListing.price = price;
			productListing.reservePrice = reservePrice;

			productListing.shippingCost = shippingCost;
			productListing.targetLocation = targetLocation;
			productListing.targetLocationType = targetLocationType;
			productListing.targetCountry = selectedCountryIdArray;


			productListing.duration = durationId;
			productListing.durationLabel = duration;
			// Always "True" here, because this is reached only from the checked branch of the
			// Continue handler.
			productListing.terms = FindViewById<CheckBox>(Resource.Id.terms_of_service).Checked.ToString();

			// Region IDs go to just the field that matches the location type; any other type
			// leaves all three unset.
			switch (targetLocationType)
			{
				case "state":
					productListing.targetState = selectedRegionIdArray;
					break;
				case "city":
					productListing.targetCity = selectedRegionIdArray;
					break;
				case "postalcode":
					productListing.targetPostalCode = selectedRegionIdArray;
					break;
			}

			return productListing;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Clearing the static lets uploads still in progress see that the page is gone and
			// stop.
			productListing = null;
		}
	}
}
