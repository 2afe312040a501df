using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class SellWizardTests
	{

		/// <summary>Signs in and follows the push link that opens the wizard.</summary>
		static string Wizard (string email, string password, string user)
		{
			Home (email, password);
			return Do (() => Phone.Open ("PushNotificationWebViewActivity", new Dictionary<string, object> { ["initialURL"] = "velsavo.com://home/?Redirecting=productListing", ["UserNumber"] = user }));
		}

		static string AddPhoto ()
		{
			Tap ("product_listing_sellproduct_image1");
			return Tap ("sellproduct_photooption_addphoto");
		}

		/// <summary>Names and describes the item and puts it in the first category.</summary>
		static void NameAndCategory (string name, string description)
		{
			Tap ("product_listing_sellproduct_itemnamerow");
			Type ("ET_ItemHeadline", name);
			Type ("ET_ItemDescription", description);
			Tap ("btn");
			Tap ("product_listing_sellproduct_categoryrow");
			Do (() => Phone.Pick ("categoryList", 1));
			Tap ("menu_save_btn");
		}

		[Fact]
		public void AProductListedWithTheWizardIsOnTheServerAndInTheMarketplace ()
		{
			Wizard ("elena@velsavo.example", "Coach#2016", "1005");
			Assert.Contains ("product_listing_sellproduct_image1: ImageView image", AddPhoto ());
			Tap ("product_listing_sellproduct_itemnamerow");
			Type ("ET_ItemHeadline", "Blue ceramic vase");
			Type ("ET_ItemDescription", "Hand thrown, 30 cm tall.");
			Tap ("btn");
			var categories = Tap ("product_listing_sellproduct_categoryrow");
			Assert.Contains ("\"*Home & Garden\"", categories);
			Do (() => Phone.Pick ("categoryList", int.Parse (Regex.Match (categories, @"\[(\d+)\] LinearLayout\n.*""Decor""").Groups [1].Value)));
			Assert.Contains ("product_listing_sellproduct_category: TextView \"Decor\"", Tap ("menu_save_btn"));
			var pricing = Tap ("product_listing_sellproduct_pricingrow");
			Assert.Contains ("editStartBid: EditText \"1.00\"", pricing);
			Assert.Contains ("spinnerDuration: Spinner 4 rows, selected 2", pricing);
			Tap ("txtNextPricingType");
			Type ("editPrice", "42");
			Tap ("layoutTargetLocation");
			Tap ("shipping_location_specific_countries");
			Type ("countrySearchEdit", "Portu");
			Assert.Contains ("TextView \"Portugal X \"", Do (() => Phone.Pick ("allCountryListView", 0)));
			Assert.Contains ("txtTargetLocation: TextView \"Portugal\"", Tap ("btnSave"));
			Tap ("menu_save_btn");
			Assert.Contains ("txt_listing_type: TextView \"Product - fixed price\"", Tap ("product_listing_sellproduct_continue"));
			Tap ("terms_of_service");
			Assert.Contains ("== ProductListingChangeSettingPage", Tap ("btn_continue"));
			Tap ("buyer_requirement_setting");
			Tap ("chkBoxAllowBuyers");
			Assert.Contains ("\"Buyer requirements: Custom\"", Tap ("btnMenu"));
			Type ("edit_notes", "Ships in bubble wrap.");
			Assert.Contains ("btnSaveSettings: Button \"Saved!\"", Tap ("btnSaveSettings"));
			var l = TestPhone.Server.Api.S.listings.Last (x => x.seller == 1005);
			Assert.Equal (("Blue ceramic vase", 42m, "Decor", "Ships in bubble wrap.", 1), (l.name, l.price, l.category, l.notes, l.photos.Count));
			SignIn (Anna, AnnasPassword);
			Assert.Contains ("\"Blue ceramic vase\"", Do (() => Phone.Open ("MarketplaceListActivity", new Dictionary<string, object> { ["category"] = "promoting", ["usernumber"] = "1001" })));
			Assert.Contains ("ShippingTextView: TextView \"Shipping 5.00 to Portugal\"", Do (() => Phone.Pick ("marketproductgrid", 0)));
		}

		[Fact]
		public void AListingKeepsTheFramedCoverItsShippingTargetsAfterATripBackToPricingAndItsSigns ()
		{
			Wizard ("david@velsavo.example", "Seoul#2016", "1004");
			AddPhoto ();
			Tap ("product_listing_sellproduct_image2");
			Tap ("sellproduct_photooption_addphoto");
			NameAndCategory ("Guitar lessons + theory & ear training", "Scales & chords + songs");
			Tap ("product_listing_sellproduct_categoryrow");
			Do (() => Phone.Pick ("categoryList", 2));
			Tap ("menu_cancel_btn");
			Tap ("product_listing_sellproduct_categoryrow");
			Tap ("menu_save_btn");
			Tap ("product_listing_sellproduct_pricingrow");
			Tap ("layoutTargetLocation");
			Tap ("shipping_location_specific_countries");
			Type ("countrySearchEdit", "United");
			Do (() => Phone.Pick ("allCountryListView", 0));
			Tap ("city_region");
			Type ("subLocationSearchEdit", "San");
			Do (() => Phone.Pick ("allSubLocationListView", 0));
			Tap ("btnSave");
			// The page reopens with its city search set up; a second country drops the regions.
			Tap ("layoutTargetLocation");
			Assert.Contains ("\"Seattle, Washington\"", Type ("subLocationSearchEdit", "Seattle"));
			Type ("countrySearchEdit", "Portu");
			Assert.DoesNotContain ("San Francisco, California X", Do (() => Phone.Pick ("allCountryListView", 0)));
			Tap ("btnSave");
			Tap ("menu_save_btn");
			Tap ("product_listing_sellproduct_pricingrow");
			Tap ("menu_save_btn");
			Tap ("product_listing_sellproduct_continue");
			var sent = Phone.Current.Intent;
			Assert.Equal ((0, "country", 2, 0), (sent.GetIntExtra ("PhotoCoverIndex", -1), sent.GetStringExtra ("TargetLocation"), sent.GetStringArrayExtra ("SelectedCountryIdArray").Length, sent.GetStringArrayExtra ("SelectedRegionIdArray").Length));
			Tap ("terms_of_service");
			Tap ("btn_continue");
			Type ("edit_notes", "Bring a pick & a tuner + notebook");
			Tap ("btnSaveSettings");
			var l = TestPhone.Server.Api.S.listings.Last (x => x.seller == 1004);
			Assert.Equal (("Guitar lessons + theory & ear training", "Scales & chords + songs", "Bring a pick & a tuner + notebook", "Cameras"), (l.name, l.description, l.notes, l.category));
		}

		[Fact]
		public void APhotoTakenWithTheCameraIsPostedWithTheListing ()
		{
			Wizard ("ben@velsavo.example", "Harbor#2016", "1002");
			var path = PictureWithThumbnail (); // the camera's shot carries an EXIF thumbnail
			try {
				Tap ("product_listing_sellproduct_image1");
				Assert.Contains ("product_listing_sellproduct_image1: ImageView image", Tap ("sellproduct_photooption_takephoto"));
				NameAndCategory ("Old tripod", "Steady legs.");
				Tap ("product_listing_sellproduct_pricingrow");
				Tap ("menu_save_btn");
				Tap ("product_listing_sellproduct_continue");
				Tap ("terms_of_service");
				Tap ("btn_continue");
				var l = TestPhone.Server.Api.S.listings.Last (x => x.seller == 1002);
				Assert.Equal ("Old tripod", l.name);
				var upload = TestPhone.Server.Api.S.Uploads [l.photos.Single ()];
				Assert.Equal (64, Android.Graphics.BitmapFactory.DecodeByteArray (upload, 0, upload.Length).Width);
			} finally {
				System.IO.File.Delete (path);
			}
		}

		[Fact]
		public void TheWizardRefusesMissingFields ()
		{
			Wizard ("carla@velsavo.example", "Lisbon#2016", "1003");
			Assert.Contains ("-- toast: You have to upload at least one photo", Tap ("product_listing_sellproduct_continue"));
			AddPhoto ();
			Assert.Contains ("-- dialog \"Missing Listing Info\"", Tap ("product_listing_sellproduct_continue"));
			Do (() => Phone.PressDialogButton ("positive"));
			Tap ("product_listing_sellproduct_itemnamerow");
			Type ("ET_ItemHeadline", "Lamp");
			Assert.Contains ("-- toast: Please fill out both item name and description", Tap ("btn"));
			Tap ("btnClose");
			Tap ("product_listing_sellproduct_pricingrow");
			Type ("editStartBid", "");
			Assert.Contains ("-- toast: Please fill in all required fields.", Tap ("menu_save_btn"));
		}
	}
}
