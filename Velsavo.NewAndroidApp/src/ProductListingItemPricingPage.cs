/*
 * Edits the price, auction settings, shipping cost and target location of a listing, then returns
 * them as result extras. Initial values come from the launching intent, then from
 * ProductListingSellProductActivity.defaultValueResult, then "". TextChanged handlers keep the
 * string fields in step with the edit boxes. Auction durations are loaded from the server into two
 * parallel lists that back the spinner. The target location is picked in a child activity, and
 * OnActivityResult copies its answer into the fields. Save checks the fields required by the
 * current mode and returns every value, including those of the hidden mode.
 */
namespace Velsavo.NewAndroidApp
{
	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.Graphics.Drawables;
	using Android.OS;
	using Android.Text;
	using Android.Text.Style;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	[Activity(Label = "Sell", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ProductListingItemPricingPage : Activity
	{
		static readonly string TAG = "ProductListingItemPricingPage";
		/// <summary>
		/// OnActivityResult uses this code to recognise the shipping location page's answer.
		/// </summary>
		static readonly int SHIPPING_LOCATION_SELECTION_PAGE_REQUEST_CODE = 1000;

		string price;
		string duration;
		string durationId;
		string startBid;
		string reservePrice;
		string shippingPrice;
		/// <summary>
		/// These are parallel lists: the label at index i has the ID at index i in durationIdList.
		/// </summary>
		List<string> durationValueList = new List<string>();
		List<int> durationIdList = new List<int>();
		string targetLocation;
		string targetLocationType;

		bool isAuctionType;

		IList<string> selectedCountryList;
		IList<string> selectedRegionList;
		int selectedRegionTypeId;
		string[] selectedCountryIdArray;
		string[] selectedRegionIdArray;

		protected override async void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			ActionBar.SetDisplayShowCustomEnabled(true);
			ActionBar.SetDisplayShowHomeEnabled(false);
			ActionBar.SetDisplayShowTitleEnabled(false);
			LayoutInflater mInflater = (LayoutInflater)ApplicationContext.GetSystemService(Context.LayoutInflaterService);
			View actionBarView = mInflater.Inflate(Resource.Layout.ActionBarLayout, null);
			ActionBar.LayoutParams layoutParams = new ActionBar.LayoutParams(ActionBar.LayoutParams.MatchParent, ActionBar.LayoutParams.MatchParent);
			ActionBar.SetCustomView(actionBarView, layoutParams);

			// Create your application here
			SetContentView(Resource.Layout.ProductListingItemPricingPage);

			var editStartBid = FindViewById<EditText>(Resource.Id.editStartBid);
			var editReservePrice = FindViewById<EditText>(Resource.Id.editReservePrice);
			var editShippingPrice = FindViewById<EditText>(Resource.Id.editShippingPrice);
			var editPrice = FindViewById<EditText>(Resource.Id.editPrice);

			// Any PricingType other than "FixedPrice", including a missing one, opens the page in
			// auction mode.
			if (Intent != null && Intent.GetStringExtra("PricingType") == "FixedPrice")
			{
				isAuctionType = false;
				FindViewById<RelativeLayout>(Resource.Id.layoutDuration).Visibility = ViewStates.Gone;
				FindViewById<RelativeLayout>(Resource.Id.layoutStartBid).Visibility = ViewStates.Gone;
				FindViewById<RelativeLayout>(Resource.Id.layoutReservePrice).Visibility = ViewStates.Gone;
				FindViewById<RelativeLayout>(Resource.Id.layoutPrice).Visibility = ViewStates.Visible;
				// The intent value wins, then the default, then "". For example, a missing "Price"
				// extra with a default of "25" fills the box with "25".
				editPrice.Text = Intent.GetStringExtra("Price") ?? ProductListingSellProductActivity.defaultValueResult.priceFixed ?? "";
				price = editPrice.Text;
			}
			else
			{
				isAuctionType = true;
				FindViewById<RelativeLayout>(Resource.Id.layoutDuration).Visibility = ViewStates.Visible;
				FindViewById<RelativeLayout>(Resource.Id.layoutStartBid).Visibility = ViewStates.Visible;
				FindViewById<RelativeLayout>(Resource.Id.layoutReservePrice).Visibility = ViewStates.Visible;
				FindViewById<RelativeLayout>(Resource.Id.layoutPrice).Visibility = ViewStates.Gone;
				editReservePrice.Text = Intent.GetStringExtra("ReservePrice") ?? ProductListingSellProductActivity.defaultValueResult.reservePrice ?? "";
				editStartBid.Text = Intent.GetStringExtra("StartBid") ?? ProductListingSellProductActivity.defaultValueResult.priceAuction ?? "";
				// This label later picks the spinner entry. durationId is recomputed from the
				// loaded list whenever that list is non-empty.
				duration = Intent.GetStringExtra("Duration") ?? ProductListingSellProductActivity.defaultValueResult.durationLabel ?? "";
				durationId = Intent.GetStringExtra("DurationId") ?? ProductListingSellProductActivity.defaultValueResult.durationID ?? "";
				reservePrice = editReservePrice.Text;
				startBid = editStartBid.Text;
			}

			// Shipping cost is shown and returned in both modes.
			editShippingPrice.Text = Intent.GetStringExtra("ShippingPrice") ?? ProductListingSellProductActivity.defaultValueResult.shippingCost ?? "";
			shippingPrice = editShippingPrice.Text;

			// Missing lists become empty, but the ID arrays and the target location strings may
			// stay null until a location is chosen.
			selectedCountryList = Intent.GetStringArrayListExtra("SelectedCountryList") ?? new List<string>();
			selectedRegionList = Intent.GetStringArrayListExtra("SelectedRegionList") ?? new List<string>();
			selectedRegionTypeId = Intent.GetIntExtra("SelectedRegionTypeId", 0);
			selectedCountryIdArray = Intent.GetStringArrayExtra("SelectedCountryIdArray");
			selectedRegionIdArray = Intent.GetStringArrayExtra("SelectedRegionIdArray");
			targetLocation = Intent.GetStringExtra("TargetLocation");
			targetLocationType = Intent.GetStringExtra("TargetLocationType");

			// At launch the label is a truncated list of all countries. After a new selection,
			// OnActivityResult shows one name or "Custom".
			if (selectedCountryList.Count != 0)
			{
				FindViewById<TextView>(Resource.Id.txtTargetLocation).Text = Utilities.Truncate(Utilities.ListToString(selectedCountryList), 8);
			}

			var txtCurrentPricingType = FindViewById<TextView>(Resource.Id.txtCurrentPricingType);
			var txtNextPricingType = FindViewById<TextView>(Resource.Id.txtNextPricingType);
			// Toggling changes only the mode and which fields are visible. Values typed into
			// hidden fields are kept and still returned by Save.
			txtNextPricingType.Click += delegate
			{
				if (isAuctionType)
				{
					txtCurrentPricingType.Text = "FIXED PRICE";
					txtNextPricingType.Text = "Auction?";
					isAuctionType = false;
					FindViewById<RelativeLayout>(Resource.Id.layoutDuration).Visibility = ViewStates.Gone;
					FindViewById<RelativeLayout>(Resource.Id.layoutStartBid).Visibility = ViewStates.Gone;
					FindViewById<RelativeLayout>(Resource.Id.layoutReservePrice).Visibility = ViewStates.Gone;
					FindViewById<RelativeLayout>(Resource.Id.layoutPrice).Visibility = ViewStates.Visible;
				}
				else
				{
					txtCurrentPricingType.Text = "AUCTION";
					txtNextPricingType.Text = "Fixed Price?";
					isAuctionType = true;
					FindViewById<RelativeLayout>(Resource.Id.layoutDuration).Visibility = ViewStates.Visible;
					FindViewById<RelativeLayout>(Resource.Id.layoutStartBid).Visibility = ViewStates.Visible;
					FindViewById<RelativeLayout>(Resource.Id.layoutReservePrice).Visibility = ViewStates.Visible;
					FindViewById<RelativeLayout>(Resource.Id.layoutPrice).Visibility = ViewStates.Gone;
				}
			};

			var spinnerDuration = FindViewById<Spinner>(Resource.Id.spinnerDuration);
			// The label is mapped back to its ID through its index. With duplicate labels, the
			// first index is used.
			spinnerDuration.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e)
			{
				duration = spinnerDuration.SelectedItem.ToString();
				durationId = durationIdList[durationValueList.IndexOf(duration)].ToString();

			};
			editStartBid.TextChanged += delegate
			{
				startBid = editStartBid.Text;
			};

			editReservePrice.TextChanged += delegate
			{
				reservePrice = editReservePrice.Text;
			};

			editShippingPrice.TextChanged += delegate
			{
				shippingPrice = editShippingPrice.Text;
			};

			editPrice.TextChanged += delegate
			{
				price = editPrice.Text;
			};

			// The spinner gets its adapter only after this returns, and Save and Cancel are wired
			// only after that.
			await LoadDurationValue();
			var spinnerAdapter = new ArrayAdapter(this, Resource.Layout.SpinnerTextView, durationValueList);
			spinnerAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
			spinnerDuration.Adapter = spinnerAdapter;

			// If the load failed, the lists are empty and duration and durationId stay as taken
			// from the intent or the defaults.
			if (durationValueList.Count != 0)
			{
				if (string.IsNullOrEmpty(duration))
				{
					// With no prior choice the default is the "7 Days" entry. If the server sends
					// no entry with exactly that label, the first entry is used instead.
					duration = durationValueList.Contains("7 Days") ? "7 Days" : durationValueList[0];
					spinnerDuration.SetSelection(durationValueList.IndexOf(duration));
				}
				else
				{
					spinnerDuration.SetSelection(durationValueList.IndexOf(duration));
				}

				// For example, with labels ["3 Days", "7 Days"] and IDs [3, 7] and the duration "7
				// Days", durationId becomes "7". This replaces any DurationId from the intent.
				durationId = durationIdList[durationValueList.IndexOf(duration)].ToString();
			}

			FindViewById<LinearLayout>(Resource.Id.layoutTargetLocation).Click += delegate
			{
				// The current location state is passed along so the child page opens with it. The
				// answer comes back in OnActivityResult.
				StartActivityForResult(
					new Intent(this, typeof(ProductListingShippingLocationSelectionPage))
						.PutStringArrayListExtra("SelectedCountryList", selectedCountryList)
						.PutStringArrayListExtra("SelectedRegionList", selectedRegionList)
						.PutExtra("SelectedRegionTypeId", selectedRegionTypeId)
						.PutExtra("SelectedCountryIdArray", selectedCountryIdArray)
						.PutExtra("SelectedRegionIdArray", selectedRegionIdArray)
						.PutExtra("TargetLocation", targetLocation)
						.PutExtra("TargetLocationType", targetLocationType),
					SHIPPING_LOCATION_SELECTION_PAGE_REQUEST_CODE);
			};

			Button saveBtn = actionBarView.FindViewById<Button>(Resource.Id.menu_save_btn);
			saveBtn.Text = "Save";
			saveBtn.Click += delegate(object c, EventArgs e)
			{
				// HasAllRequiredInfo shows its own toast, so the page simply stays open when a
				// field is missing.
				if (!HasAllRequiredInfo())
				{
                    return;
				}
				Intent returnIntent = new Intent();
				returnIntent.PutExtra("Price", this.price);
				returnIntent.PutExtra("Duration", this.duration);
				returnIntent.PutExtra("DurationId", this.durationId);
				returnIntent.PutExtra("StartBid", this.startBid);
				returnIntent.PutExtra("ReservePrice", this.reservePrice);
				returnIntent.PutExtra("ShippingPrice", this.shippingPrice);
				// "FixedPrice" matches the value OnCreate checks, so reopening the page with this
				// result restores the same mode.
				returnIntent.PutExtra("PricingType", isAuctionType ? "Auction" : "FixedPrice");
				returnIntent.PutExtra("TargetLocation", this.targetLocation);
				returnIntent.PutExtra("TargetLocationType", this.targetLocationType);
				// The id arrays and targetLocation values come from the intent or the last location
				// selection; with neither they go out as null.
				returnIntent.PutExtra("SelectedCountryIdArray", this.selectedCountryIdArray);
				returnIntent.PutExtra("SelectedRegionIdArray", this.selectedRegionIdArray);
				returnIntent.PutStringArrayListExtra("SelectedCountryList", this.selectedCountryList);
				returnIntent.PutStringArrayListExtra("SelectedRegionList", this.selectedRegionList);
				returnIntent.PutExtra("SelectedRegionTypeId", selectedRegionTypeId);
				SetResult(Result.Ok, returnIntent);
				this.Finish();
			};
			Button cancelBtn = actionBarView.FindViewById<Button>(Resource.Id.menu_cancel_btn);
			cancelBtn.Click += delegate(object c, EventArgs e)
			{
				SetResult(Result.Canceled);
				this.Finish();
			};
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Only an Ok result with data for this request code changes anything. Cancelling the
			// location page keeps the current values.
			if (resultCode == Result.Ok && data != null)
			{
				if (requestCode == SHIPPING_LOCATION_SELECTION_PAGE_REQUEST_CODE)
				{
					// Every location field is replaced. Missing values become an empty list, an
					// empty array, "", or "everywhere" for the type.
					this.selectedCountryList = data.GetStringArrayListExtra("SelectedCountryList") ?? new List<string>();
					this.selectedRegionList = data.GetStringArrayListExtra("SelectedRegionList") ?? new List<string>();
					selectedRegionTypeId = data.GetIntExtra("SelectedRegionTypeId", 0);
					this.selectedCountryIdArray = data.GetStringArrayExtra("SelectedCountryIdArray") ?? new string[0];
					this.selectedRegionIdArray = data.GetStringArrayExtra("SelectedRegionIdArray") ?? new string[0];
					this.targetLocation = data.GetStringExtra("TargetLocation") ?? "";
					this.targetLocationType = data.GetStringExtra("TargetLocationType") ?? "everywhere";
					// An empty country list leaves the label as it was, even though the stored
					// lists are now empty.
					if (selectedCountryList.Count != 0)
					{
						if (selectedCountryList.Count == 1)
						{
							FindViewById<TextView>(Resource.Id.txtTargetLocation).Text = selectedCountryList[0];
						}
						else
						{
							FindViewById<TextView>(Resource.Id.txtTargetLocation).Text = "Custom";
						}
					}
				}
			}
		}

		/// <summary>
		/// Only the fields of the current mode are required. Shipping cost is optional, and values
		/// are checked for emptiness only, never parsed as numbers.
		/// </summary>
		private bool HasAllRequiredInfo()
		{
			if (isAuctionType)
			{
				if (string.IsNullOrEmpty(startBid) || string.IsNullOrEmpty(reservePrice))
				{
					Toast.MakeText(this, "Please fill in all required fields.", ToastLength.Short).Show();
					return false;
				}

			}
			else
			{
				if (string.IsNullOrEmpty(price))
				{
					Toast.MakeText(this, "Please fill in all required fields.", ToastLength.Short).Show();
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The durations come back with the "Product" category request. A failure is logged only;
		/// no dialog or alert is shown, and the lists stay empty.
		/// </summary>
		async Task LoadDurationValue()
		{
			ProductListingCategoriesHandlerResult listingResult = new ProductListingCategoriesHandlerResult();
			try
			{
				listingResult = await new WebDataRequestHandler().GetListingCategories("Product", MainActivity.authentication);
			}
			catch (Exception e)
			{
				Log.Debug(TAG, e.Message);
			}
			if (listingResult.success)
			{
				foreach (var item in listingResult.durations)
				{
					// Key and value go in at the same position in the two lists, which keeps them
					// aligned for the index lookups above.
					durationIdList.Add(item.Key);
					durationValueList.Add(item.Value);
				}
			}
		}
	}
}
