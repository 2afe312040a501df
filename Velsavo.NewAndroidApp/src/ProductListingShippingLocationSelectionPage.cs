/*
 * Lets the seller choose where a product ships: worldwide, or a set of specific countries. When
 * United States is the only country chosen, the seller also picks a region type (everywhere,
 * state, city or postal code) and individual regions. Earlier choices arrive as intent extras, and
 * the names and their ids are kept in parallel lists. Typing in the country or region search box
 * sends an autocomplete request through WebDataRequestHandler and fills a suggestion list. A
 * tapped suggestion is appended and redrawn as a row-wrapped chip whose "X" removes it again. Save
 * sends every list and type back under the keys OnCreate reads, and the menu button cancels.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.PM;


namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "Sell",ScreenOrientation = ScreenOrientation.Portrait,WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ProductListingShippingLocationSelectionPage: Activity
    {
        private static readonly string TAG = "ProductListingShippingLocationSelectionPage";
        /// <summary>
        /// Passed as the country id on every region search, so regions are always looked up within
        /// this one country.
        /// </summary>
        private static readonly int UNITED_STATES_COUNTRY_ID = 199;

        /// <summary>
        /// Holds the latest country suggestions. countryIdList holds their ids at the same indexes;
        /// both are replaced together on each accepted reply.
        /// </summary>
        private List<string> countryList = new List<string>();
        /// <summary>
        /// The same pairing for region suggestions, filled by LoadSubShippingLocation.
        /// </summary>
        private List<string> subregionList = new List<string>();
        private List<string> countryIdList = new List<string>();
        private List<string> subregionIdList = new List<string>();
        /// <summary>
        /// selectedCountryIdList must stay index-aligned with selectedCountryList, because removal
        /// uses one index for both lists. It is restored from the intent with the names.
        /// </summary>
        private List<string> selectedCountryIdList = new List<string>();
        /// <summary>
        /// Index-aligned with selectedRegionList; region chips remove from both lists at the same
        /// position.
        /// </summary>
        private List<string> selectedRegionIdList = new List<string>();
        private IList<string> selectedCountryList;
        private IList<string> selectedRegionList;
            
        /// <summary>
        /// Set by the top radio group to "worldwide" or "country"; otherwise it keeps the value
        /// passed in.
        /// </summary>
        private string targetLocation = "";
        /// <summary>
        /// One of "everywhere", "state", "city" or "postalcode", set by the region radio group.
        /// </summary>
        private string targetLocationType = "everywhere";
        private EditText editCountry;
		private EditText editRegion;
		private RadioGroup regionContainer;
		/// <summary>
		/// Resource id of the checked region radio button, or 0 when none has been checked; used to
		/// re-check it when the page is reopened.
		/// </summary>
		private int selectedRegionTypeId;
		/// <summary>
		/// Counter of country searches; only the reply whose number is still current is shown.
		/// </summary>
		private int locationRequestId;
		/// <summary>
		/// Holds the region search handler now attached, so it can be detached before a new one for
		/// another type is attached.
		/// </summary>
		private EventHandler<TextChangedEventArgs> regionTextChanged;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActionBar.SetDisplayShowCustomEnabled(true);
            ActionBar.SetDisplayShowHomeEnabled(false);
            ActionBar.SetDisplayShowTitleEnabled(false);

            var inflator = (LayoutInflater)this.ApplicationContext.GetSystemService(Context.LayoutInflaterService);
            var view = inflator.Inflate(Resource.Layout.AddProductWithoutPostButton, null);
            var lp = new ActionBar.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            ActionBar.SetCustomView(view, lp);
            // Create your application here
            SetContentView(Resource.Layout.ProductLisitingShippingLocationSelectionPageView);

            // Null extras become empty lists, so the rest of the page can rely on these lists
            // existing.
            selectedCountryList = Intent.GetStringArrayListExtra("SelectedCountryList") ?? new List<string>();
            selectedRegionList = Intent.GetStringArrayListExtra("SelectedRegionList") ?? new List<string>();
			selectedRegionTypeId = Intent.GetIntExtra ("SelectedRegionTypeId", 0);
            // The incoming id arrays are copied into Lists so entries can be added and removed in
            // step with the name lists.
            selectedCountryIdList = new List<string>(Intent.GetStringArrayExtra("SelectedCountryIdArray") ?? new string[0]);
            selectedRegionIdList = new List<string>(Intent.GetStringArrayExtra("SelectedRegionIdArray") ?? new string[0]);
            targetLocation = Intent.GetStringExtra("TargetLocation") ?? "";
            targetLocationType = Intent.GetStringExtra("TargetLocationType") ?? "everywhere";
            var radioGroupWorld = FindViewById<RadioGroup>(Resource.Id.shippingLocationGroup);
            regionContainer = FindViewById<RadioGroup>(Resource.Id.shippingSubLocationContainer);
            editCountry = FindViewById<EditText>(Resource.Id.countrySearchEdit);
            editRegion = FindViewById<EditText>(Resource.Id.subLocationSearchEdit);

           

            // Switching to worldwide only hides the country box; it does not clear the selected
            // countries or ids. Each time the specific-countries case runs, it subscribes another
            // TextChanged handler to the country box.
            radioGroupWorld.CheckedChange += (sender, e) =>
            {
                switch (radioGroupWorld.CheckedRadioButtonId)
                {
                    case Resource.Id.shipping_location_everywhere:
                        targetLocation = "worldwide";
                        editCountry.Visibility = ViewStates.Gone;
                        break;
                    case Resource.Id.shipping_location_specific_countries:
                        targetLocation = "country";
                        editCountry.Visibility = ViewStates.Visible;
                        editCountry.TextChanged += (object c, Android.Text.TextChangedEventArgs h) =>
                        {
                            LoadShippingLocation(editCountry.Text,"Country","");
                        };
                        break;
                }
            };

            // Restoring a saved state: Check fires the CheckedChange handler above, which sets
            // targetLocation to "country" and hooks up the country search.
            if(selectedCountryList.Count != 0)
            {
                radioGroupWorld.Check(Resource.Id.shipping_location_specific_countries);
                editCountry.Visibility = ViewStates.Visible;
                UpdateCountryContainer();
				if (selectedRegionTypeId != 0) {
					regionContainer.Visibility = ViewStates.Visible;
					// Must run before regionContainer.Check. The CheckedChange handler that shows
					// the region box and attaches the region search is only subscribed here, so
					// checking first would fire no handler.
					TriggerRegionContainer();
					regionContainer.Check (selectedRegionTypeId);
				}
                // Region chips are only restored inside the country branch, because regions only
                // exist when countries were chosen.
                if(selectedRegionList.Count != 0)
                {
                    editRegion.Visibility = ViewStates.Visible;
                    UpdateLocationContainer();
                }
            }

            var btnSave = view.FindViewById<Button>(Resource.Id.btnSave);
            btnSave.Text = "Save";
      
            // Id lists go out as string arrays and name lists as string array lists, matching the
            // extras OnCreate reads, so the caller can reopen this page with the same state.
            btnSave.Click += (object c, EventArgs e) => {
				var resultIntent = new Intent ().PutStringArrayListExtra ("SelectedCountryList", selectedCountryList)
			        .PutStringArrayListExtra ("SelectedRegionList", selectedRegionList)
			        .PutExtra ("SelectedCountryIdArray", selectedCountryIdList.ToArray ())
			        .PutExtra ("SelectedRegionIdArray", selectedRegionIdList.ToArray ())
			        .PutExtra ("TargetLocation", targetLocation)
			        .PutExtra("TargetLocationType",targetLocationType)
			        .PutExtra ("SelectedRegionTypeId",selectedRegionTypeId);
                SetResult (Result.Ok, resultIntent);
		        Finish ();
            };

            Button btnCancel = view.FindViewById<Button> (Resource.Id.btnMenu);
            // Returns Canceled with no data, so the caller keeps whatever it had before.
            btnCancel.Click += (object c, EventArgs e) => {
                SetResult(Android.App.Result.Canceled);
                Finish();
            };
            
        }

        /// <summary>
        /// Joins entries with commas, for example ["Canada", "Mexico"] becomes "Canada,Mexico", and
        /// null or empty input gives "". Whether to add a comma is decided by IndexOf, so this
        /// relies on the entries being distinct, which the add paths keep through their Contains
        /// checks.
        /// </summary>
        private string ListToString(List<string> selectedList)
        {
            if (selectedList == null || selectedList.Count == 0)
                return "";
            var results = new StringBuilder();
            foreach (var country in selectedList)
            {
                if (selectedList.IndexOf(country) != selectedList.Count - 1)
                {
                    results.Append(country + ",");
                }else
                {
                    results.Append(country);
                }
            }
            return results.ToString();
        }

		private async void LoadShippingLocation(string query,string type,string countryId)
		{
            // Numbering happens before the empty check, so clearing the box still supersedes older
            // requests. For example, with request 3 in flight, an empty query raises the counter
            // to 4 and reply 3 then fails the equality test.
            int requestId = ++locationRequestId;
            if (string.IsNullOrEmpty (query))
				return;

			// Hides the region choices while country suggestions are on screen.
			FindViewById<RadioGroup> (Resource.Id.shippingSubLocationContainer).Visibility = ViewStates.Invisible;
			var listViewCountry = FindViewById<ListView> (Resource.Id.allCountryListView);
			listViewCountry.Visibility = ViewStates.Visible;
            // A new ItemClick subscription is added on each search, so one tap runs several
            // handlers. After the first one adds the country, the Contains check turns the rest
            // into no-ops.
            listViewCountry.ItemClick += (sender, e) =>
            {
                if (countryList == null || countryList.Count == 0) return;
                var listSelectedCountry = countryList[e.Position];
                if (!string.IsNullOrEmpty(listSelectedCountry) && !selectedCountryList.Contains(listSelectedCountry)){           
                    selectedCountryList.Add(listSelectedCountry);
                    // The id is taken from the same position as the name in the suggestion lists,
                    // so selectedCountryIdList grows in step with selectedCountryList.
                    selectedCountryIdList.Add(countryIdList[countryList.IndexOf(listSelectedCountry)]);
                    UpdateCountryContainer();
                    editCountry.Text = "";
                    listViewCountry.Visibility = ViewStates.Gone;
                    // Contains plus Count < 2 means United States is the only country selected.
                    // Any other selection hides the region choices and drops every chosen region
                    // and its id.
                    if (selectedCountryList.Contains("United States") && selectedCountryList.Count < 2)
                    {
                        TriggerRegionContainer();
                    }
                    else
                    {
                        regionContainer.Visibility = ViewStates.Gone;
                        selectedRegionList.Clear();
                        selectedRegionIdList.Clear();
                        UpdateLocationContainer();
                    }
                }
            };

			ProductListingShippingLocationAutoCompleteHandlerResult result;
			try {
                var handler = new WebDataRequestHandler();
                result = await handler.GetAutoCompleteforShippingLocation(query,type,countryId, MainActivity.authentication);
			}catch(Exception e){
				result = new ProductListingShippingLocationAutoCompleteHandlerResult();
				Android.Util.Log.Debug(TAG, e.Message);
			}
            // A reply for older text, answered after a newer request or a cleared box, is dropped.
            if (requestId == locationRequestId && result.success && result.suggestions != null)
            {
                var countries = result.suggestions;
                var count = countries.Count;
				// Both lists are cleared and refilled together, keeping name i and id i paired;
				// country ids come from CountryLocationID.
				countryList.Clear ();
				countryIdList.Clear ();
				for (int i = 0; i < count; i++) {
                    countryList.Add (countries[i].LocationName);
                    countryIdList.Add(countries[i].CountryLocationID.ToString());
				}
				var adapter = new ProductListingShippingLocationAdapter (this, countryList);
				listViewCountry.Adapter = adapter;
				adapter.NotifyDataSetChanged ();
			}
		}

        /// <summary>
        /// Rebuilds all country chips from scratch after every change. Each row has a budget of 400
        /// width units, and each chip costs its estimated text width plus a 20 margin. For example,
        /// "Canada X " is 9 characters, costing 9*7+20 = 83 and leaving 317. A later chip goes to
        /// the right of the previous one if its cost is below what is left; otherwise it starts a
        /// new row below the previous row's first chip, and the budget resets to 400 before its
        /// cost is subtracted.
        /// </summary>
        private void UpdateCountryContainer()
        {
            var container = FindViewById<RelativeLayout>(Resource.Id.shippingCountryContainer);
            var lastId = 0;
            var lastRowId = 0;
            var lines = 0;
			var lastLineViewId = 0;
			var width = 400;
            container.RemoveAllViews();
            if (selectedCountryList == null || selectedCountryList.Count == 0)
            {
                if (container != null)
                {
                    container.Visibility = ViewStates.Gone;
                }
                return;
            }
            container.Visibility = ViewStates.Visible;
            foreach (var country in selectedCountryList)
            {
                // GenerateViewId gives each chip a unique id that the RightOf and Below rules can
                // refer to.
                var countryText = new TextView(this) { Id = View.GenerateViewId()};
               
                var s = country + " X ";
                var sStringSpannable = new SpannableString(s);
                var mClickableSpan = new RegistrationClickableSpan();
                // Finds the chip's current position by name and removes that index from both
                // selected lists together, then redraws the chips and applies the same United
                // States rule as adding.
                mClickableSpan.Click += (v) =>{
                    var index = selectedCountryList.IndexOf(country);
                    selectedCountryList.RemoveAt(index);
                    selectedCountryIdList.RemoveAt(index);
                    UpdateCountryContainer();
                    if(selectedCountryList.Contains("United States") && selectedCountryList.Count < 2){
                        TriggerRegionContainer();
                    }
                    else
                    {
                        regionContainer.Visibility = ViewStates.Gone;
                        selectedRegionList.Clear();
                        selectedRegionIdList.Clear();
                        UpdateLocationContainer();
                    }
                };
               
                // Only the "X" carries the click and the bold style; the whole chip gets the
                // colour.
                sStringSpannable.SetSpan(mClickableSpan, s.IndexOf("X"), s.IndexOf("X") + 1, SpanTypes.ExclusiveExclusive);
                sStringSpannable.SetSpan(new ForegroundColorSpan(Color.ParseColor("#3B5998")), 0, s.Length, SpanTypes.ExclusiveExclusive);
                sStringSpannable.SetSpan(new StyleSpan(TypefaceStyle.Bold), s.IndexOf("X"), s.IndexOf("X") + 1, SpanTypes.ExclusiveExclusive);
                countryText.TextFormatted = sStringSpannable;
                // LinkMovementMethod is what routes taps on the text to the ClickableSpan.
                countryText.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
                var layoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                layoutParameters.LeftMargin = 20;
                var lineWidth = GetEstimatedWidth(countryText)+ 20;
                // The first chip has no neighbour rule; it only becomes the start of the first
                // row.
                if ( selectedCountryList.IndexOf(country) != 0)
                {
                    if (lineWidth < width)
                    {
                        layoutParameters.AddRule(LayoutRules.RightOf, lastId);
                        // From the second row on, a chip placed to the right also needs a Below
                        // rule on the previous row's first chip. Without it the chip would sit on
                        // the top row.
                        if (lines > 0)
                        {
							layoutParameters.TopMargin = 10;
							layoutParameters.AddRule (LayoutRules.Below, lastLineViewId);
                        }      
                    }
                    else
                    {
						// Starting a new row: the chip goes under the previous row's first chip
						// and becomes the new row's start.
						layoutParameters.AddRule (LayoutRules.Below, lastRowId);
						layoutParameters.TopMargin = 10;

                        width = 400;
						lastLineViewId = lastRowId;
                        lastRowId = countryText.Id;
                        lines += 1;
                    }
                }
                else
                {
                    lastRowId = countryText.Id;
                }
                container.AddView(countryText, layoutParameters);
                lastId = countryText.Id;
                // Reduces the current row's remaining budget by this chip's cost.
                width -= lineWidth;
            }
        }

        /// <summary>
        /// Every call adds another CheckedChange handler. Each switch replaces the region search
        /// box's TextChanged handler with one for the type now checked.
        /// </summary>
        private void TriggerRegionContainer()
        {
            regionContainer.Visibility = ViewStates.Visible;
            var listViewRegion = FindViewById<ListView>(Resource.Id.allSubLocationListView);
            regionContainer.CheckedChange += (sender, e) => {
                var type = "";
                // Any open region suggestions are hidden whenever the region type changes.
                listViewRegion.Visibility = ViewStates.Invisible;
                switch (regionContainer.CheckedRadioButtonId)
                {
                    case Resource.Id.everywhere_region:
                        targetLocationType = "everywhere";
                        selectedRegionTypeId = Resource.Id.everywhere_region;
                        // Everywhere leaves type empty and hides the search box, so no region
                        // search handler is attached for it.
                        editRegion.Visibility = ViewStates.Gone;
                        break;
                    case Resource.Id.state_region:
                        type = "State";
                        targetLocationType = "state";
                        selectedRegionTypeId = Resource.Id.state_region;
                        editRegion.Visibility = ViewStates.Visible;
                        break;
                    case Resource.Id.city_region:
                        type = "City";
                        targetLocationType = "city";
                        selectedRegionTypeId = Resource.Id.city_region;
                        editRegion.Visibility = ViewStates.Visible;
                        break;
                    case Resource.Id.zip_code_region:
                        type = "PostalCode";
                        targetLocationType = "postalcode";
                        selectedRegionTypeId = Resource.Id.zip_code_region;
                        editRegion.Visibility = ViewStates.Visible;
                        break;
                }

                // The old handler is detached first, so only the search for the type now checked
                // stays attached.
                editRegion.TextChanged -= regionTextChanged;
                if(editRegion != null && editRegion.Visibility == ViewStates.Visible)
                {
                    // The lambda captures the type chosen in this switch, so typing always
                    // searches with the type that was checked when the handler was created.
                    regionTextChanged = (object c, Android.Text.TextChangedEventArgs h) => {
                        listViewRegion.Visibility = ViewStates.Visible;
                        LoadSubShippingLocation(editRegion.Text, type);
                    };
                    editRegion.TextChanged += regionTextChanged;
                }

            };
        }

        /// <summary>
        /// Searches regions of type State, City or PostalCode inside United States. Unlike the
        /// country search, replies are not numbered, so each successful reply replaces the
        /// suggestions when it arrives.
        /// </summary>
        private async void LoadSubShippingLocation(string query,string type)
        {
            if (string.IsNullOrEmpty(query))
                return;

            var listViewRegion = FindViewById<ListView>(Resource.Id.allSubLocationListView);
            listViewRegion.Visibility = ViewStates.Visible;
            // As with countries, every search adds another ItemClick subscription; the Contains
            // check stops a tapped region from being added twice.
            listViewRegion.ItemClick += (sender, e) =>
            {
                var listSelectedRegion = subregionList[e.Position];
                if (!string.IsNullOrEmpty(listSelectedRegion) && !selectedRegionList.Contains(listSelectedRegion))
                {
                    selectedRegionList.Add(listSelectedRegion);
                    // Region ids come from LocationID, and they are taken at the name's position
                    // so both selected region lists stay aligned.
                    selectedRegionIdList.Add(subregionIdList[subregionList.IndexOf(listSelectedRegion)]);
                    UpdateLocationContainer();
                    editRegion.Text = "";
                    listViewRegion.Visibility = ViewStates.Gone;
                }
            };

            ProductListingShippingLocationAutoCompleteHandlerResult result;
            try{
                var handler = new WebDataRequestHandler();
                result = await handler.GetAutoCompleteforShippingLocation(query, type, UNITED_STATES_COUNTRY_ID.ToString(), MainActivity.authentication);
            }catch(Exception e){
                result = new ProductListingShippingLocationAutoCompleteHandlerResult();
                Android.Util.Log.Debug(TAG, e.Message);
            }
            if(result.success && result.suggestions != null){
                var subLocation = result.suggestions;
                var count = subLocation.Count;
                // Clears and refills names and ids together so index i refers to one suggestion in
                // both lists.
                subregionList.Clear();
                subregionIdList.Clear();
                for (int i = 0; i < count; i++)
                {
                    subregionList.Add(subLocation[i].LocationName);
                    subregionIdList.Add(subLocation[i].LocationID.ToString());
                }
                var adapter = new ProductListingShippingLocationAdapter(this, subregionList);
                listViewRegion.Adapter = adapter;
                }
        }

        /// <summary>
        /// The same chip layout as UpdateCountryContainer, with the same 400-unit rows, but for
        /// regions. Removing a chip only touches the region lists and never changes the country
        /// selection.
        /// </summary>
        private void UpdateLocationContainer()
        {
            var container = FindViewById<RelativeLayout>(Resource.Id.shippingLocationContainer);
            var lastId = 0;
            var lastRowId = 0;
            var lines = 0;
            var lastLineViewId = 0;
            var width = 400;
            container.RemoveAllViews();
            if (selectedRegionList == null || selectedRegionList.Count == 0)
            {
                if (container != null)
                {
                    container.Visibility = ViewStates.Gone;
                }
                return;
            }
            container.Visibility = ViewStates.Visible;
            foreach (var region in selectedRegionList)
            {
                var regionText = new TextView(this) { Id = View.GenerateViewId() };

                var s = region + " X ";
                var sStringSpannable = new SpannableString(s);
                var mClickableSpan = new RegistrationClickableSpan();
                mClickableSpan.Click += (v) => {
                    var index = selectedRegionList.IndexOf(region);
                    selectedRegionList.RemoveAt(index);
                    selectedRegionIdList.RemoveAt(index);
                    UpdateLocationContainer();
                };

                sStringSpannable.SetSpan(mClickableSpan, s.IndexOf("X"), s.IndexOf("X") + 1, SpanTypes.ExclusiveExclusive);
                sStringSpannable.SetSpan(new ForegroundColorSpan(Color.ParseColor("#3B5998")), 0, s.Length, SpanTypes.ExclusiveExclusive);
                sStringSpannable.SetSpan(new StyleSpan(TypefaceStyle.Bold), s.IndexOf("X"), s.IndexOf("X") + 1, SpanTypes.ExclusiveExclusive);
                regionText.TextFormatted = sStringSpannable;
                regionText.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
                var layoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                layoutParameters.LeftMargin = 20;
                var lineWidth = GetEstimatedWidth(regionText) + 20;
                if (selectedRegionList.IndexOf(region) != 0)
                {
                    if (lineWidth < width)
                    {
                        layoutParameters.AddRule(LayoutRules.RightOf, lastId);
                        if (lines > 0)
                        {
                            layoutParameters.TopMargin = 10;
                            layoutParameters.AddRule(LayoutRules.Below, lastLineViewId);
                        }
                    }
                    else
                    {
                        layoutParameters.AddRule(LayoutRules.Below, lastRowId);
                        layoutParameters.TopMargin = 10;

                        width = 400;
                        lastLineViewId = lastRowId;
                        lastRowId = regionText.Id;
                        lines += 1;
                    }
                }
                else
                {
                    lastRowId = regionText.Id;
                }
                container.AddView(regionText, layoutParameters);
                lastId = regionText.Id;
                width -= lineWidth;
            }
        }

        /// <summary>
        /// A rough estimate rather than a measured width, at 7 units per character: "Ohio X " is 7
        /// characters, giving 49.
        /// </summary>
        private int GetEstimatedWidth(TextView textView)
        {
            return textView.Text.Length * 7;
        }

       
    }
}
