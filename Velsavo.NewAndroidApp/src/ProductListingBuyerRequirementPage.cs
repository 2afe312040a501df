/*
 * Shows and edits a listing's buyer requirements. OnCreate fills three spinners, five checkboxes
 * and a score box from the launching intent's extras, and falls back to fixed defaults for any
 * extra that is missing. The custom action bar's Back button packs every control's current value
 * into a result intent under the same keys it was read from. It adds a SettingsChanged flag
 * computed by BuyerRequirementChanged and finishes with Result.Ok. Restore resets the controls to
 * the defaults without leaving the page.
 */
using System;
using System.Collections.Generic;
using Android.Util;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "ProductListingBuyerRequirementPage",ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProductListingBuyerRequirementPage : Activity
    {
        private Spinner spinnerResell;
        private Spinner spinnerUnpaidItem;
        private Spinner spinnerMonth;
        private EditText editBuyerScore;
        private CheckBox chkBoxEarnMore;
        private CheckBox chkBoxAllowBuyers;
        private CheckBox chkBoxUnpaidItem;
        private CheckBox chkBoxBuyerLocation;
        private CheckBox chkBoxBuyerScore;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The Back handler set up here reads fields that are only assigned further down in
            // OnCreate; that works because a click can only arrive after OnCreate has returned.
            this.loadCustomizeActionbar ();
            // Create your application here
            SetContentView(Resource.Layout.ProductListingBuyerRequirementPageView);
            chkBoxEarnMore = FindViewById<CheckBox>(Resource.Id.chkBoxEarnMore);
            // ResellChecked travels as a string, not a boolean, so any value except the literal
            // "false" checks the box, and so does a missing extra (null). The Back handler writes
            // "true" or "false" to match.
            if (Intent.GetStringExtra("ResellChecked") != "false"){
                chkBoxEarnMore.Checked = true;
            }
			else{
				chkBoxEarnMore.Checked = false;
			}
            spinnerResell = FindViewById<Spinner>(Resource.Id.spinnerResell);
            var resellDurationList = CreateResellDurationList();
            var dataResell = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, resellDurationList);
            dataResell.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinnerResell.Adapter = dataResell;
            if (string.IsNullOrEmpty(Intent.GetStringExtra("ResellDuration")))
            {
                // The selection is found by exact text match against CreateResellDurationList, so
                // "15 days" lands on index 14, and an incoming "30 days" would land on index 29.
                spinnerResell.SetSelection(resellDurationList.IndexOf("15 days"));
            }
            else
            {
                spinnerResell.SetSelection(resellDurationList.IndexOf(Intent.GetStringExtra("ResellDuration")));
            }
            
            chkBoxAllowBuyers = FindViewById<CheckBox>(Resource.Id.chkBoxAllowBuyers);
            chkBoxAllowBuyers.Checked = Intent.GetBooleanExtra("AllowBuyersChecked", false);

            chkBoxUnpaidItem = FindViewById<CheckBox>(Resource.Id.chkBoxUnpaidItem);
			chkBoxUnpaidItem.Checked = Intent.GetBooleanExtra("UnpaidItemChecked", true);
            spinnerUnpaidItem = FindViewById<Spinner>(Resource.Id.spinnerUnpaidItem);
            // The selection below is found by looking up the incoming string in this list, so the
            // extra must match an item's text exactly.
            var unpaidItemDropDownList = Utilities.CreateIntegerList(1, 50);
            var dataUnpaidItem = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, unpaidItemDropDownList);
            dataUnpaidItem.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinnerUnpaidItem.Adapter = dataUnpaidItem;
            // A missing extra becomes "5", so the IsNullOrEmpty check only skips selection when
            // the extra is present but empty.
            var selectedUnpaidItem = Intent.GetStringExtra("UnpaidItemNum") ?? "5";
            if (!string.IsNullOrEmpty(selectedUnpaidItem))
            {
                spinnerUnpaidItem.SetSelection(unpaidItemDropDownList.IndexOf(selectedUnpaidItem));
            }

            spinnerMonth = FindViewById<Spinner>(Resource.Id.spinnerMonth);
            var monthList = Utilities.CreateIntegerList(1, 12);
            var dataMonth = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, monthList);
            dataMonth.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinnerMonth.Adapter = dataMonth;
            // The same fallback pattern as the unpaid-item spinner, with month "10" as the
            // default.
            var selectedMonth = Intent.GetStringExtra("Month") ?? "10";
            if (!string.IsNullOrEmpty(selectedMonth))
            {
                spinnerMonth.SetSelection(monthList.IndexOf(selectedMonth));
            }
                
                
            chkBoxBuyerLocation = FindViewById<CheckBox>(Resource.Id.chkBoxBuyerLocation);
            chkBoxBuyerLocation.Checked = Intent.GetBooleanExtra("BuyerLocationChecked", false);

            chkBoxBuyerScore = FindViewById<CheckBox>(Resource.Id.chkBoxBuyerScore);
			chkBoxBuyerScore.Checked = Intent.GetBooleanExtra("BuyerScoreChecked", true);
            editBuyerScore = FindViewById<EditText>(Resource.Id.editBuyerScore);
            // The score is kept and returned as raw text; nothing here parses or range-checks it.
            editBuyerScore.Text = Intent.GetStringExtra("BuyerScore") ?? "499";

            var btnRestore = FindViewById<Button>(Resource.Id.btnRestore);
            // Resets every control to the same values OnCreate uses when no extras are given.
            // Nothing is returned to the caller until Back is pressed.
            btnRestore.Click += (sender, e) => {
                chkBoxEarnMore.Checked = true;
                spinnerResell.SetSelection(resellDurationList.IndexOf("15 days"));
                chkBoxAllowBuyers.Checked = false;
                chkBoxUnpaidItem.Checked = true;
                spinnerUnpaidItem.SetSelection(unpaidItemDropDownList.IndexOf("5"));
                spinnerMonth.SetSelection(monthList.IndexOf("10"));
                chkBoxBuyerLocation.Checked = false;
                chkBoxBuyerScore.Checked = true;
                editBuyerScore.Text = "499";

            };
        }


        /// <summary>
        /// Called before SetContentView. It inflates the shared action bar layout, hides its Save
        /// button and turns the menu button into Back.
        /// </summary>
        private void loadCustomizeActionbar()
        {
            ActionBar.SetDisplayShowCustomEnabled (true);
            ActionBar.SetDisplayShowHomeEnabled (false);
            ActionBar.SetDisplayShowTitleEnabled (false);

            var inflator = (LayoutInflater)this.ApplicationContext.GetSystemService (Context.LayoutInflaterService);
            var view = inflator.Inflate (Resource.Layout.VelsavoActionbar, null);
            var lp = new ActionBar.LayoutParams (ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            this.ActionBar.SetCustomView (view, lp);

			view.FindViewById<TextView>(Resource.Id.titleName).Text = "Buyer Requirments";
            view.FindViewById<Button>(Resource.Id.btnSave).Visibility = ViewStates.Invisible;
            Button btnBack = view.FindViewById<Button> (Resource.Id.btnMenu);
            btnBack.Text = "Back";
            btnBack.Visibility = ViewStates.Visible;

            btnBack.Click += (object sender, EventArgs e) => {
                // Spinner values are returned as their displayed text, for example "15 days" or
                // "5", which is the form OnCreate looks up again when the page is reopened with
                // these extras.
                var resultIntent = new Intent().PutExtra("SettingsChanged", BuyerRequirementChanged())
                    .PutExtra("ResellDuration", spinnerResell.SelectedItem.ToString())
                    .PutExtra("UnpaidItemNum", spinnerUnpaidItem.SelectedItem.ToString())
                    .PutExtra("Month", spinnerMonth.SelectedItem.ToString())
                    .PutExtra("BuyerScore", editBuyerScore.Text).PutExtra("ResellChecked", chkBoxEarnMore.Checked ? "true" : "false")
                    .PutExtra("AllowBuyersChecked", chkBoxAllowBuyers.Checked)
                    .PutExtra("UnpaidItemChecked", chkBoxUnpaidItem.Checked).PutExtra("BuyerLocationChecked", chkBoxBuyerLocation.Checked)
                    .PutExtra("BuyerScoreChecked", chkBoxBuyerScore.Checked);
                // The result is always Ok, even when nothing was edited; the caller can tell from
                // the SettingsChanged flag.
                SetResult(Result.Ok, resultIntent);
                Finish();
             
            };
                
        }

        /// <summary>
        /// Looks the controls up again by id, which yields the same views held in the fields. It
        /// returns true as soon as any control differs from one fixed baseline: earn-more checked,
        /// the other four boxes unchecked, resell "60 days", month "1", unpaid items "1" and score
        /// text "500". It returns false only when all nine match.
        /// </summary>
        private bool BuyerRequirementChanged()
        {
            var earnMoreChk = FindViewById<CheckBox>(Resource.Id.chkBoxEarnMore);
            var allowBuyerChk = FindViewById<CheckBox>(Resource.Id.chkBoxAllowBuyers);
            var unpaidItemChk = FindViewById<CheckBox>(Resource.Id.chkBoxUnpaidItem);
            var buyerLocationChk = FindViewById<CheckBox>(Resource.Id.chkBoxBuyerLocation);
            var scoreChk = FindViewById<CheckBox>(Resource.Id.chkBoxBuyerScore);

            var resellSpinner = FindViewById<Spinner>(Resource.Id.spinnerResell);
            var monthSpinner = FindViewById<Spinner>(Resource.Id.spinnerMonth);
            var unpainSpinner = FindViewById<Spinner>(Resource.Id.spinnerUnpaidItem);

            var editScore = FindViewById<EditText>(Resource.Id.editBuyerScore);
            if (!earnMoreChk.Checked || allowBuyerChk.Checked || unpaidItemChk.Checked ||
                buyerLocationChk.Checked || scoreChk.Checked || resellSpinner.SelectedItem.ToString() != "60 days" ||
                monthSpinner.SelectedItem.ToString() != "1" || unpainSpinner.SelectedItem.ToString() != "1"
                    || editScore.Text != "500")
                return true;
            
            return false;   
        }

        /// <summary>
        /// Builds 60 labels with the singular only for the first: "1 day", "2 days", ..., "60
        /// days". A label's index is therefore its day count minus one.
        /// </summary>
        private static List<string> CreateResellDurationList()
        {
            var results = new List<string>();
            for (int i = 1; i <= 60; i++)
            {
                if (i == 1)
                {
                    results.Add(i + " day");
                }
                else
                {
                    results.Add(i + " days");
                }
            }
            return results;
        }
    }
}
