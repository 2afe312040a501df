using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Shows the user's stored location and sets a new one from an address picked from the
	/// autocomplete list. Opened from the More page it returns there; otherwise (after
	/// registration, or from a link) it goes on to the home page.
	/// </summary>
	[Activity(Label = "Location", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class TrustFlowGeoLocationPageActivity : Activity
	{
		TextView txtLocationShown;
		EditText editAddress;
		ListView lvAddresses;
		List<string> addresses = new List<string>();
		int addressRequestId;
		readonly WebDataRequestHandler handler = new WebDataRequestHandler();

		protected override async void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.activity_trust_flow_geo_location_page);
			txtLocationShown = FindViewById<TextView>(Resource.Id.txt_location_shown);
			editAddress = FindViewById<EditText>(Resource.Id.edit_address);
			lvAddresses = FindViewById<ListView>(Resource.Id.lv_addresses);

			editAddress.TextChanged += async (sender, e) =>
			{
				int requestId = ++addressRequestId;
				var result = await handler.GetAutoCompleteAddressList(editAddress.Text);
				// A reply for older text, answered after a newer request, is dropped.
				if (requestId != addressRequestId || result.predictions == null)
					return;
				addresses = result.predictions.Select(p => p.description).ToList();
				lvAddresses.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, addresses);
			};
			lvAddresses.ItemClick += (sender, e) => editAddress.Text = addresses[e.Position];
			FindViewById<Button>(Resource.Id.btn_set_location).Click += async (sender, e) => await SetLocation(editAddress.Text);
			FindViewById<Button>(Resource.Id.btn_no_thanks).Click += (sender, e) => GoOn();

			var location = await handler.GetGeoLocation();
			if (location.Success)
				txtLocationShown.Text = location.Address;
		}

		/// <summary>
		/// The country is the address's last part, as the autocomplete gives it; others see only
		/// the part before it and the country. Coordinates come from the device's geocoder, 0 when
		/// it finds none.
		/// </summary>
		async System.Threading.Tasks.Task SetLocation(string address)
		{
			if (string.IsNullOrWhiteSpace(address))
				return;
			var parts = address.Split(',').Select(p => p.Trim()).ToArray();
			string country = parts[parts.Length - 1];
			string publicAddress = parts.Length > 1 ? parts[parts.Length - 2] + ", " + country : country;
			var place = (await new Geocoder(this).GetFromLocationNameAsync(address, 1)).FirstOrDefault();
			var result = await handler.UploadGeoLocation(place == null ? 0 : place.Latitude, place == null ? 0 : place.Longitude, address, country, publicAddress);
			if (!result.Success)
			{
				Utilities.ShowAlertDialog(this, "Network Error", "Please check your network connection, and try again.", null);
				return;
			}
			txtLocationShown.Text = address;
			GoOn();
		}

		void GoOn()
		{
			if (Intent.GetBooleanExtra("FromMorePage", false))
				Finish();
			else
				StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
		}
	}
}
