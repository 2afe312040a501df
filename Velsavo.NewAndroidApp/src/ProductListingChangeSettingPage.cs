/*
 * Shows the follow-up screen after a listing is posted, where the seller can change quantity,
 * notes to buyers, purchase type and buyer requirements and then post the listing again. The
 * settingChanged flag and the live field values decide together whether the Save and Cancel
 * buttons are shown. Buyer requirement values go to ProductListingBuyerRequirementPage as intent
 * extras and come back through OnActivityResult, where they are stored in fields. SaveSettings
 * writes everything into the static listing kept by ProductListingConfirmationPage, so the details
 * filled in there at submission are sent again with the update.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Portrait only; AdjustResize shrinks the layout when the keyboard opens, so the notes field
	/// and buttons stay reachable.
	/// </summary>
	[Activity(Label = "Sell", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
	public class ProductListingChangeSettingPage : Activity
	{
		//UI Elements
		private Button btnSaveSettings;
		private Button btnCancel;
		/// <summary>
		/// True while there are unsaved edits; TurnOnSettingChange and TurnOffSettingChange set it
		/// together with the button visibility, and the buyer requirement result can also overwrite
		/// it.
		/// </summary>
		private bool settingChanged = false;
		/// <summary>
		/// Set only by the purchase type dialog: true after choosing Monthly and false after
		/// choosing one-time.
		/// </summary>
		private bool purchaseTypeChanged = false;

		//Data
		private string buyerRequirementsTemplate = "Default";
		private string purchaseType = "One-Time";

		//Buyer Requirements
		private bool allowBuyersChecked = false;
		private bool unpaidItemChecked = false;
		private bool buyerLocationChecked = false;
		private bool buyerScoreChecked = false;
		/// <summary>
		/// Passed unchanged to the requirement page and read back from it; these stay null until
		/// the first OK result arrives.
		/// </summary>
		private string resellChecked;
		private string resellDuration;
		private string unpaidItemNum;
		private string month;
		private string buyerScore;

		//Constant
		public static readonly int BUYER_REQUIREMENT_REQUEST_CODE = 1000;
		/// <summary>
		/// The counter turns red from NOTES_LIMIT - 10 characters on, for example at 990.
		/// </summary>
		private static readonly int NOTES_LIMIT = 1000;

		//UI Component
		private EditText editQuantity;
		private EditText editNotesToBuyer;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Replaces the title and home icon with a custom action bar view that fills the whole
			// bar.
			ActionBar.SetDisplayShowCustomEnabled(true);
			ActionBar.SetDisplayShowHomeEnabled(false);
			ActionBar.SetDisplayShowTitleEnabled(false);
			var inflater = (LayoutInflater)this.ApplicationContext.GetSystemService(Context.LayoutInflaterService);
			View actionBarView = inflater.Inflate(Resource.Layout.ViewAndBuyListingActionBarLayout, null);
			ActionBar.LayoutParams p = new ActionBar.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			ActionBar.SetCustomView(actionBarView, p);

			SetContentView(Resource.Layout.ProductListingChangeSettingLayout);
			btnSaveSettings = FindViewById<Button>(Resource.Id.btnSaveSettings);
			btnCancel = FindViewById<Button>(Resource.Id.btnCancel);

			var purchaseTypeSetting = FindViewById<LinearLayout>(Resource.Id.purchase_type_setting);
			purchaseTypeSetting.Click += delegate
			{
				ShowPurchaseTypePopUpDialog();
			};

			var buyerRequirementSetting = FindViewById<LinearLayout>(Resource.Id.buyer_requirement_setting);
			// Sends the current requirement values so the page opens showing them; the answer is
			// handled in OnActivityResult.
			buyerRequirementSetting.Click += delegate
			{
				var buyerRequirementIntent = new Intent(this, typeof(ProductListingBuyerRequirementPage));
				buyerRequirementIntent.PutExtra("ResellChecked", resellChecked);
				buyerRequirementIntent.PutExtra("AllowBuyersChecked", allowBuyersChecked);
				buyerRequirementIntent.PutExtra("UnpaidItemChecked", unpaidItemChecked);
				buyerRequirementIntent.PutExtra("BuyerLocationChecked", buyerLocationChecked);
				buyerRequirementIntent.PutExtra("BuyerScoreChecked", buyerScoreChecked);
				buyerRequirementIntent.PutExtra("ResellDuration", resellDuration);
				buyerRequirementIntent.PutExtra("UnpaidItemNum", unpaidItemNum);
				buyerRequirementIntent.PutExtra("Month", month);
				buyerRequirementIntent.PutExtra("BuyerScore", buyerScore);
				StartActivityForResult(buyerRequirementIntent, BUYER_REQUIREMENT_REQUEST_CODE);
			};
			// Save and Cancel start hidden until the user edits something.
			TurnOffSettingChange();

			editNotesToBuyer = FindViewById<EditText>(Resource.Id.edit_notes);
			var txtNotesCharacterCounter = FindViewById<TextView>(Resource.Id.txt_notes_character_counter);
			editNotesToBuyer.TextChanged += (sender, e) =>
			{
				// Clearing the notes when nothing else has changed hides the buttons again and
				// leaves the counter as it was.
				if (!SettingChanged() && string.IsNullOrEmpty(editNotesToBuyer.Text))
				{
					TurnOffSettingChange();
					return;
				}

				// Example: 990 characters shows red and 989 shows the default blue.
				if (editNotesToBuyer.Text.Length >= NOTES_LIMIT - 10)
				{
					txtNotesCharacterCounter.SetTextColor(Color.Red);
				}
				else
				{
					txtNotesCharacterCounter.SetTextColor(Color.ParseColor("#3B5998"));
				}
				txtNotesCharacterCounter.Text = $"{editNotesToBuyer.Text.Length}/1000";
				TurnOnSettingChange();
			};

			editQuantity = FindViewById<EditText>(Resource.Id.edit_quantity);
			editQuantity.TextChanged += (sender, e) =>
			{
				// Checks every field rather than only the quantity, so setting the quantity back
				// to "1" with no other edits hides the buttons again.
				if (SettingChanged())
				{
					TurnOnSettingChange();
				}
				else
				{
					TurnOffSettingChange();
				}
			};

			// Back is hidden and Done opens the profile web view; NewTask together with ClearTask
			// empties the task, so the listing pages are no longer on the back stack.
			actionBarView.FindViewById<Button>(Resource.Id.back_button).Visibility = ViewStates.Invisible;
			var doneButton = actionBarView.FindViewById<Button>(Resource.Id.forward_button);
			doneButton.Text = "Done";
			doneButton.Click += (c, e) =>
			{
				StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
				Finish();
			};

			btnSaveSettings.Click += async (sender, e) =>
			{
				// The dialog covers the awaited post and is dismissed whatever the outcome.
				var dialog = Utilities.BuildProgressDialog(this, "Submitting setting changes...");
				await SaveSettings();
				// Runs only when the post succeeded, which SaveSettings marks by disabling the
				// Save button. On failure SaveSettings has already reset the label and background.
				if (!btnSaveSettings.Enabled)
				{
					settingChanged = false;
					btnSaveSettings.Background = ContextCompat.GetDrawable(this, Resource.Drawable.updated_button_background);
					btnSaveSettings.Text = "Saved!";
					btnCancel.Visibility = ViewStates.Gone;
				}
				dialog.Dismiss();
			};
			btnCancel.Click += (sender, e) =>
			{
				// Restores the defaults. Each assignment fires a TextChanged handler that can turn
				// the buttons back on while settingChanged is still true, so TurnOffSettingChange
				// has to run last.
				editQuantity.Text = "1";
				editNotesToBuyer.Text = "";
				FindViewById<TextView>(Resource.Id.txt_purchase_type).Text = "One-time purchase";
				this.purchaseType = "One-time";
				TurnOffSettingChange();
			};
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Only an OK result from the requirement page counts; a cancelled page leaves the
			// stored values as they were.
			if (resultCode == Result.Ok && data != null && requestCode == BUYER_REQUIREMENT_REQUEST_CODE)
			{
				// The label and template change to Custom only when the page reports a change.
				settingChanged = data.GetBooleanExtra("SettingsChanged", false); ;
				if (settingChanged)
				{
					FindViewById<TextView>(Resource.Id.txt_buyer_requirements).Text = "Buyer requirements: Custom";
					buyerRequirementsTemplate = "Custom";
					TurnOnSettingChange();
				}

				// When an extra is missing, resell falls back to "true" and the other text values
				// to empty strings.
				resellChecked = data.GetStringExtra("ResellChecked") ?? "true";
				allowBuyersChecked = data.GetBooleanExtra("AllowBuyersChecked", false);
				unpaidItemChecked = data.GetBooleanExtra("UnpaidItemChecked", false);
				buyerLocationChecked = data.GetBooleanExtra("BuyerLocationChecked", false);
				buyerScoreChecked = data.GetBooleanExtra("BuyerScoreChecked", false);
				resellDuration = data.GetStringExtra("ResellDuration") ?? "";
				unpaidItemNum = data.GetStringExtra("UnpaidItemNum") ?? "";
				month = data.GetStringExtra("Month") ?? "";
				buyerScore = data.GetStringExtra("BuyerScore") ?? "";
			}
		}

		/// <summary>
		/// Copies the screen state into the shared listing together with the ListingID extra (0
		/// when it is missing) and marks it as submitted with "True". Success disables the Save
		/// button and the inputs, and the click handler reads that as its success signal; on
		/// failure the button goes back to "Save".
		/// </summary>
		private async Task SaveSettings()
		{
			var productListing = ProductListingConfirmationPage.productListing;
			productListing.listingID = Intent.GetIntExtra("ListingID", 0).ToString();
			productListing.afterSubmitted = true.ToString();

			productListing.buyerRequirementsTemplate = buyerRequirementsTemplate;
			productListing.sponsoringAllowed = resellChecked;
			productListing.sponsorDurationDays = resellDuration;
			productListing.accountProtetionRequired = allowBuyersChecked.ToString();
			productListing.unpaidItemLimitRequired = unpaidItemChecked.ToString();
			productListing.unpaidItemPeriodMonth = month;
			productListing.unpaidItemQuantity = unpaidItemNum;
			productListing.countryShippingMatchRequired = buyerLocationChecked.ToString();
			productListing.feedbackScoreRequired = buyerScoreChecked.ToString();
			productListing.feedbackScoreLowerBound = buyerScore;

			productListing.quantity = editQuantity.Text;
			productListing.sellerNotes = editNotesToBuyer.Text;

			productListing.purchaseType = purchaseType;

			ProductListingHandlerResult listingResult = new ProductListingHandlerResult ();
			// A user number of 0 means none is stored, so no post is made and the newly
			// constructed result is checked as it is.
			int userNum = GetSharedPreferences ("MyApp", FileCreationMode.Private).GetInt ("UserNumber", 0);
			if (userNum != 0) {
				try {
					listingResult = await new WebDataRequestHandler ().PostListing (
						userNum.ToString (),
						productListing, MainActivity.authentication
					);
				} catch (Exception e) {
					// An exception is only printed, and the default result then takes the failure
					// branch.
					System.Console.WriteLine (e.Message);
				}
			}

			if (listingResult.success)
			{
				btnSaveSettings.Enabled = false;
				editQuantity.Enabled = false;
				editNotesToBuyer.Enabled = false;
				FindViewById<LinearLayout>(Resource.Id.purchase_type_setting).Enabled = false;
				FindViewById<LinearLayout>(Resource.Id.buyer_requirement_setting).Enabled = false;
			}
			else
			{
				btnSaveSettings.Text = "Save";
				btnSaveSettings.Background = ContextCompat.GetDrawable(this, Resource.Drawable.button_background);
			}
		}

		/// <summary>
		/// Builds and shows a new dialog with two options on each call; the click handlers are
		/// attached to that dialog's own views.
		/// </summary>
		internal void ShowPurchaseTypePopUpDialog()
		{
			var builder = new AlertDialog.Builder(this);
			var purchaseTypePopUp = LayoutInflater.Inflate(Resource.Layout.PurchaseTypePopUpLayout, null);
			builder.SetView(purchaseTypePopUp);
			AlertDialog purchaseTypePopUpDialog = builder.Create();
			purchaseTypePopUpDialog.Show();

			var txtPurchaseType = FindViewById<TextView>(Resource.Id.txt_purchase_type);
			var txtOnetime = purchaseTypePopUp.FindViewById<TextView>(Resource.Id.onetime_type_text_view);
			var txtRecurring = purchaseTypePopUp.FindViewById<TextView>(Resource.Id.recurring_type_text_view);

			txtOnetime.Click += delegate
			{
				purchaseType = "One-Time";
				txtPurchaseType.Text = txtOnetime.Text;
				purchaseTypePopUpDialog.Cancel();
				// Picking one-time clears only the purchase type part, then checks the remaining
				// fields to decide whether the buttons stay visible.
				purchaseTypeChanged = false;
				if (SettingChanged())
				{
					TurnOnSettingChange();
				}
				else
				{
					TurnOffSettingChange();
				}
			};
			txtRecurring.Click += delegate
			{
				purchaseType = "Monthly";
				txtPurchaseType.Text = txtRecurring.Text;
				purchaseTypePopUpDialog.Cancel();
				// Monthly always counts as a change, so the buttons appear.
				purchaseTypeChanged = true;
				TurnOnSettingChange();
			};
		}

		public override void OnBackPressed()
		{
			// Back is blocked; the user leaves this screen only through Done.
			Toast.MakeText(this, "Unable to go back to pervious page", ToastLength.Short).Show();
		}

		private void TurnOnSettingChange()
		{
			settingChanged = true;
			btnSaveSettings.Visibility = ViewStates.Visible;
			btnCancel.Visibility = ViewStates.Visible;
		}

		private void TurnOffSettingChange()
		{
			settingChanged = false;
			btnSaveSettings.Visibility = ViewStates.Gone;
			btnCancel.Visibility = ViewStates.Gone;
		}

		private bool SettingChanged()
		{
			// True if any edit remains: the flag, a quantity other than "1", Monthly chosen, or
			// notes that are not empty. Example: quantity "2" with the flag false still gives
			// true.
			return settingChanged || editQuantity.Text != "1" || purchaseTypeChanged || !string.IsNullOrEmpty(editNotesToBuyer.Text);
		}
	}
}
