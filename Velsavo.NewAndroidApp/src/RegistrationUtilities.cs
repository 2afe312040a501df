/*
 * Android screens and helpers for account registration and a security flow. The static helpers put
 * a point-balance title in the action bar and wire FAQ rows that show or hide their answers.
 * RegistrationClickableSpan turns a span tap into a callback, and GifWebView shows an image
 * through generated HTML. SecurityFlowValidateIdentityActivity fetches a protection level and
 * sends the user to card entry, PayPal or the profile web view. SecurityFlowCreditCardActivity
 * loads country and state lists, checks the form locally, submits it through SecurityFlow, records
 * timing with StatsTracker and navigates on success. Its shared pick field tells the date callback
 * which field the last picker was opened for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
namespace Velsavo.NewAndroidApp
{
	public static class RegistrationUtilities
	{
		private static readonly int TIMER_INTERVAL = 1000;

		/// <summary>
		/// Replaces the action bar's home icon and title with an inflated custom view. The label
		/// reads the point_balance string resource, a single space, then the balance argument
		/// exactly as passed.
		/// </summary>
		public static void CreateCustomActionBarTitle (Activity activity, string balance)
		{
			activity.ActionBar.SetDisplayShowCustomEnabled (true);
			activity.ActionBar.SetDisplayShowHomeEnabled (false);
			activity.ActionBar.SetDisplayShowTitleEnabled (false);
			// Inflating with a null root discards any layout params in the XML, so the
			// wrap-content, centered params below are what size and place the view.
			View view = LayoutInflater.From (activity).Inflate (Resource.Layout.ActionBarTitle, null);
			TextView point_balance_label = view.FindViewById<TextView> (Resource.Id.point_balance_label);
			point_balance_label.Text = activity.Resources.GetString (Resource.String.point_balance) + " " + balance;
			ActionBar.LayoutParams lp = new ActionBar.LayoutParams (Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent, GravityFlags.Center);
			activity.ActionBar.SetCustomView (view, lp);
		}
		/// <summary>
		/// Wires five FAQ rows, each toggling one target view between Visible and Gone. The state
		/// lives in each row's Tag, so the (bool) casts need every row's Tag to already hold a
		/// boolean before the first tap. The first row opens the whole question-and-answer section
		/// and the other four each open one answer.
		/// </summary>
		public static void SetupFAQSection (Activity activity)
		{
			LinearLayout questionButton1 = activity.FindViewById<LinearLayout> (Resource.Id.question_otp_btn);
			LinearLayout questionSection = activity.FindViewById<LinearLayout> (Resource.Id.registration_otp_question_and_answer_section);
			questionButton1.Click += (object sender, EventArgs e) => 
			{
				LinearLayout linearLayout = (LinearLayout) sender;

				// False means the target is hidden, so this tap shows it and flips the flag; the
				// next tap takes the else branch and hides it again.
				if ((bool) linearLayout.Tag == false)
				{
					linearLayout.Tag = true;

					questionSection.Visibility = ViewStates.Visible;
				}
				else
				{
					linearLayout.Tag = false;

					questionSection.Visibility = ViewStates.Gone;
				}
			};

			LinearLayout questionButton2 = activity.FindViewById<LinearLayout> (Resource.Id.question1_otp_btn);
			TextView txtAnswer1 = activity.FindViewById<TextView> (Resource.Id.txtAnswer1);
			questionButton2.Click += (object sender, EventArgs e) => 
			{
				LinearLayout linearLayout = (LinearLayout) sender;

				if ((bool) linearLayout.Tag == false)
				{
					linearLayout.Tag = true;

					txtAnswer1.Visibility = ViewStates.Visible;
				}
				else
				{
					linearLayout.Tag = false;

					txtAnswer1.Visibility = ViewStates.Gone;
				}
			};

			LinearLayout questionButton3 = activity.FindViewById<LinearLayout> (Resource.Id.question2_otp_btn);
			TextView txtAnswer2 = activity.FindViewById<TextView> (Resource.Id.txtAnswer2);
			questionButton3.Click += (object sender, EventArgs e) =>
			{
				LinearLayout linearLayout = (LinearLayout) sender;

				if ((bool) linearLayout.Tag == false)
				{
					linearLayout.Tag = true;

					txtAnswer2.Visibility = ViewStates.Visible;
				}
				else
				{
					linearLayout.Tag = false;

					txtAnswer2.Visibility = ViewStates.Gone;
				}
			};

			LinearLayout questionButton4 = activity.FindViewById<LinearLayout> (Resource.Id.question3_otp_btn);
			TextView txtAnswer3 = activity.FindViewById<TextView> (Resource.Id.txtAnswer3);
			questionButton4.Click += (object sender, EventArgs e) =>
			{
				LinearLayout linearLayout = (LinearLayout) sender;

				if ((bool) linearLayout.Tag == false)
				{
					linearLayout.Tag = true;

					txtAnswer3.Visibility = ViewStates.Visible;
				}
				else
				{
					linearLayout.Tag = false;

					txtAnswer3.Visibility = ViewStates.Gone;
				}
			};

			LinearLayout questionButton5 = activity.FindViewById<LinearLayout> (Resource.Id.question4_otp_btn);
			TextView txtAnswer4 = activity.FindViewById<TextView> (Resource.Id.txtAnswer4);
			questionButton5.Click += (object sender, EventArgs e) =>
			{
				LinearLayout linearLayout = (LinearLayout) sender;

				if ((bool) linearLayout.Tag == false)
				{
					linearLayout.Tag = true;

					txtAnswer4.Visibility = ViewStates.Visible;
				}
				else
				{
					linearLayout.Tag = false;

					txtAnswer4.Visibility = ViewStates.Gone;
				}
			};
		}
	}

	/// <summary>
	/// Span for tappable text inside a TextView; the tap goes to whatever delegate is stored in
	/// Click.
	/// </summary>
	public class RegistrationClickableSpan : ClickableSpan
	{
		public Action<Android.Views.View> Click;
		public override void OnClick (Android.Views.View widget)
		{
			// A span with no delegate assigned ignores taps instead of throwing.
			Click?.Invoke (widget);
		}

		public override void UpdateDrawState (TextPaint ds)
		{
			// Base is not called, so the link colour and underline that ClickableSpan normally
			// applies are skipped; only underlining is set here, and the text keeps its usual
			// paint colour.
			ds.UnderlineText = false;
		}
	}

	/// <summary>
	/// WebView that displays an image by loading a generated page rather than decoding the image in
	/// an ImageView.
	/// </summary>
	public class GifWebView : Android.Webkit.WebView
	{
		private static readonly string BASE_URL = "file:///android_asset/";
		private static readonly string MIME = "text/html";
		private static readonly string ENCODING = "utf-8";

	
		public GifWebView (Android.Content.Context context) : base (context)
		{
		}

		public GifWebView (Android.Content.Context context, Android.Util.IAttributeSet attrs) : base (context, attrs)
		{
		}

		public GifWebView (Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public void SetGifImage (string imageLink)
		{
				string data = CreateHtmlWith (imageLink);
				// The null last argument is the history URL, so no specific entry is recorded in
				// the back history for this page.
				LoadDataWithBaseURL (BASE_URL, data, MIME, ENCODING, null);
		}

		/// <summary>
		/// Builds a full-size page whose body background is the image. background-size contain
		/// scales it to fit inside the view without cropping or distortion, and it is centered and
		/// not repeated.
		/// </summary>
		private static string CreateHtmlWith (string imageLink)
		{
			return "<!doctype html>\n" +
				"<html style=\"width: 100%; height: 100%;\">\n" +
				"<head>\n" +
				"\t<meta charset=\"UTF-8\">\n" +
				"\t<title></title>\n" +
				"</head>\n" +
				"<body style=\"width: 100%; height: 100%; margin: 0; background-image: url('" + imageLink + 
					"'); background-size: contain; background-repeat: no-repeat; background-position: center;\">\n" +
				"</body>\n" +
				"</html>";
		}
	}

	/// <summary>
	/// First security-flow screen: shows the account's protection level and offers card, PayPal or
	/// skip. Its declared parent is ProtectYourAccountActivity.
	/// </summary>
	[Activity (ParentActivity=typeof (ProtectYourAccountActivity), Label="Back")]
	public class SecurityFlowValidateIdentityActivity : Activity
	{
		/// <summary>
		/// async void lets the layout show at once while the progress request is pending; the level
		/// image is only set once the await returns.
		/// </summary>
		protected override async void OnCreate (Android.OS.Bundle bundle)
		{
			base.OnCreate (bundle);

			Title = "Back";

			SetContentView (Resource.Layout.SecurityFlowValidateIdentity);

			ImageView ProtectionStatusLevel = FindViewById<ImageView> (Resource.Id.ProtectionStatusLevel);
			TextView LevelDescription = FindViewById<TextView> (Resource.Id.LevelDescription);
			Button CreditCardButton = FindViewById<Button> (Resource.Id.CreditCardButton);
			Button PayPalButton = FindViewById<Button> (Resource.Id.PayPalButton);
			Button SkipButton = FindViewById<Button> (Resource.Id.SkipButton);

			SecurityFlow sf = new SecurityFlow ();
			SecurityProgressResult rt = null;
			// A WebException leaves rt null, so the screen falls back to the default
			// ProtectionLevel instead of failing.
			try{
				rt = await sf.getSecurityProgress (MainActivity.authentication);
			}catch(System.Net.WebException){
				rt = null;
			}
			if (rt != null) {
				ProtectionLevel = rt.percentageValueText;
			}

			// Only 5, 20, 50 and 100 select an image and description. Any other value leaves
			// whatever the layout defines; for example 35 changes neither view.
			if (ProtectionLevel == 5) {
				ProtectionStatusLevel.SetImageResource (Resource.Drawable.level_one);
				LevelDescription.SetText (Resource.String.level_one_description);
			} else if (ProtectionLevel == 20) {
				ProtectionStatusLevel.SetImageResource (Resource.Drawable.level_two);
				LevelDescription.SetText (Resource.String.level_one_description);
			} else if (ProtectionLevel == 50) {
				ProtectionStatusLevel.SetImageResource (Resource.Drawable.level_three);
				LevelDescription.SetText (Resource.String.level_two_description);
			} else if (ProtectionLevel == 100) {
				ProtectionStatusLevel.SetImageResource (Resource.Drawable.level_full);
				LevelDescription.SetText (Resource.String.level_full_description);
			}

			SkipButton.Click += (sender, e) => {
				// NewTask plus ClearTask empties the task's back stack, so the profile web view
				// becomes the only screen. It opens with the auto-login URL in the "URL" extra.
				NavUtils.NavigateUpTo (this, new Intent (this, typeof (MobileProfileWebViewActivity))
					.PutExtra ("URL", MainActivity.AutoLoginCOTURL).AddFlags (ActivityFlags.NewTask | ActivityFlags.ClearTask));
			};

			CreditCardButton.Click += (sender, e) => {
				Intent intent = new Intent (this, typeof (SecurityFlowCreditCardActivity));
				StartActivity (intent);
			};

			PayPalButton.Click += (sender, e) => {
				Intent intent = new Intent (this, typeof (SecurityFlowPayPalActivity));
				StartActivity(intent);
			};
		}

		/// <summary>
		/// Not calling base means the back key does nothing here; the user leaves through one of
		/// the three buttons.
		/// </summary>
		public override void OnBackPressed ()
		{
		}

		/// <summary>
		/// Defaults to 5, the lowest level, so a failed or null progress result shows the level-one
		/// image.
		/// </summary>
		private int ProtectionLevel = 5;
	}

	/// <summary>
	/// Billing form for card verification. SingleTop reuses the instance already on top of the
	/// stack instead of stacking a new copy.
	/// </summary>
	[Activity(ParentActivity=typeof (SecurityFlowValidateIdentityActivity), Label="Back", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]
	public class SecurityFlowCreditCardActivity : Activity
	{
		Android.Widget.TextView expirationMonth;
		Android.Widget.TextView expirationYear;
		/// <summary>
		/// 0 means the month field opened the date picker, 1 the year field. -1 is the start value
		/// and makes OnDateSet write nothing.
		/// </summary>
		private int pick = -1;
		TextView ErrorMessage;
		ProgressBar pb;

		/// <summary>
		/// Setup order matters: the country/state request is awaited before the spinners get
		/// adapters, so the lists are empty if it failed and both spinners show nothing.
		/// </summary>
		protected override async void OnCreate (Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetTitle (Resource.String.billing);

			SetContentView (Resource.Layout.SecurityFlowCardInformation);

			TextView FirstNameField = FindViewById<Android.Widget.TextView> (Resource.Id.FirstNameField);
			TextView LastNameField = FindViewById<Android.Widget.TextView> (Resource.Id.LastNameField);
			TextView CardNumberField = FindViewById<Android.Widget.TextView> (Resource.Id.CardNumberField);
			Android.Widget.ImageView SecurityButton = FindViewById<Android.Widget.ImageView> (Resource.Id.validateCreditCardInfoIcon);

			pb = FindViewById<ProgressBar> (Resource.Id.profile_progress);

			// The icon beside the security code opens CSCActivity, which only shows the CSCPopup
			// layout.
			SecurityButton.Click += (object sender, EventArgs e) => {
				Intent i = new Intent (this, typeof(CSCActivity));
				StartActivity(i);
			};


			expirationMonth = FindViewById<Android.Widget.TextView> (Resource.Id.expirationMonth);
			expirationMonth.Click+= delegate
			{
				pick = 0;
				ShowDialog(0);
			};
			expirationYear = FindViewById<Android.Widget.TextView> (Resource.Id.expirationYear);
			expirationYear.Click+= delegate
			{
				pick = 1;
				ShowDialog(1);
			};

			TextView SecurityCodeField = FindViewById<Android.Widget.TextView> (Resource.Id.SecurityCodeField);

			Button ContinueButton = FindViewById<Button> (Resource.Id.ContinueButton);

			ErrorMessage = FindViewById<TextView> (Resource.Id.ErrorMessage);


			CountryStateListHandlerResult cs = null;
			SecurityFlow sf = new SecurityFlow ();
			try{
				cs = await sf.getCountryStateList ();
			}catch(System.Net.WebException wex){
				System.Console.WriteLine ("SercurityFlowCreditCardActivity: " + wex.Message);
				cs = null;
				ErrorMessage.Visibility = Android.Views.ViewStates.Visible;
				ErrorMessage.SetText (Resource.String.error_trouble_communicating);
			}
			List<string> CountryNameList = new List<string> ();
			List<string> CountryIDList = new List<string> ();
			List<string> StateNameList = new List<string> ();

			if (cs != null) {
				// The country name and ID lists are built from the same dictionary in the same
				// order, so a spinner position indexes both; position 2 names the country whose
				// key is CountryIDList[2].
				CountryNameList = cs.countryNames.Select (x => x.Value.ToString ()).ToList ();
				CountryIDList = cs.countryNames.Select (x => x.Key.ToString ()).ToList ();
				StateNameList = cs.stateNames.Select (x => x.Value.ToString ()).ToList ();
			}


			Spinner CountrySpinner = FindViewById<Spinner> (Resource.Id.CountrySpinner);

			TextView BillingAddressLineOneField = FindViewById<Android.Widget.TextView> (Resource.Id.BillingAddressLineOneField);
			TextView BillingAddressLineTwoField = FindViewById<Android.Widget.TextView> (Resource.Id.BillingAddressLineTwoField);

			TextView CityField = FindViewById<Android.Widget.TextView> (Resource.Id.CityField);
			TextView StateField = FindViewById<Android.Widget.TextView> (Resource.Id.StateField);
			Spinner StateSpinner = FindViewById<Spinner> (Resource.Id.StateSpinner);

			TextView ZipcodeField = FindViewById<Android.Widget.TextView> (Resource.Id.ZipcodeField);

			// Each starts as null when its list is empty, which happens when cs was null or returned
			// no entries, including after a WebException above.
			string CountryID = CountryIDList.FirstOrDefault ();
			string StateName = StateNameList.FirstOrDefault ();

			ArrayAdapter<string> assignedSpinnerAdapter = new ArrayAdapter<string> (this, Android.Resource.Layout.SimpleSpinnerItem, StateNameList);
			assignedSpinnerAdapter.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);
			StateSpinner.Adapter = assignedSpinnerAdapter;


			// Captured locals such as StateName and CountryID are changed here and read later by
			// the Continue handler, so the last selection is what gets submitted.
			StateSpinner.ItemSelected += (sender, e) => 
			{
				ErrorMessage.Visibility = Android.Views.ViewStates.Invisible;
				StateName = StateNameList[e.Position];
			};
			ArrayAdapter<string> assignedSpinnerAdapter2 = new ArrayAdapter<string> (this, Android.Resource.Layout.SimpleSpinnerItem, CountryNameList);
			assignedSpinnerAdapter2.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);
			CountrySpinner.Adapter = assignedSpinnerAdapter2;

			CountrySpinner.ItemSelected += (sender, e) => 
			{
				ErrorMessage.Visibility = Android.Views.ViewStates.Invisible;
				CountryID = CountryIDList [e.Position];
				// The state input is chosen by comparing the display name exactly: "United States"
				// shows the state spinner, and any other name shows the free-text StateField.
				if (CountryNameList [e.Position] == "United States") {
					StateField.Visibility = Android.Views.ViewStates.Gone;
					StateSpinner.Visibility = Android.Views.ViewStates.Visible;
				} else {
					StateField.Visibility = Android.Views.ViewStates.Visible;
					StateSpinner.Visibility = Android.Views.ViewStates.Gone;
				}
			};




			// Checks run in order and stop at the first failure: required fields, month range,
			// year not before the current year, then checkCCIsValid. Only after all pass is the
			// card submitted.
			ContinueButton.Click += async (object sender, EventArgs e) => 
			{
				ErrorMessage.Visibility = Android.Views.ViewStates.Invisible;
				if (string.IsNullOrEmpty (CardNumberField.Text) || string.IsNullOrEmpty (expirationMonth.Text) ||
					string.IsNullOrEmpty (expirationYear.Text) || string.IsNullOrEmpty (SecurityCodeField.Text) ||
					string.IsNullOrEmpty (FirstNameField.Text) || string.IsNullOrEmpty (LastNameField.Text) ||
					string.IsNullOrEmpty (BillingAddressLineOneField.Text) || string.IsNullOrEmpty (CityField.Text) || 
					string.IsNullOrEmpty (ZipcodeField.Text)) {

					ErrorMessage.Visibility = Android.Views.ViewStates.Visible;
					ErrorMessage.SetText (Resource.String.error_validation);


				} else if (int.Parse(expirationMonth.Text) > 12 || int.Parse(expirationMonth.Text) < 0) {
					ErrorMessage.Visibility = Android.Views.ViewStates.Visible;
					ErrorMessage.SetText (Resource.String.error_invalid_month);
				} else if (int.Parse(expirationYear.Text) < DateTime.Today.Year) {
					ErrorMessage.Visibility = Android.Views.ViewStates.Visible;
					ErrorMessage.SetText (Resource.String.error_invalid_year);
				} else if (!checkCCIsValid(CardNumberField.Text, SecurityCodeField.Text)) {
					ErrorMessage.Visibility = Android.Views.ViewStates.Visible;
					ErrorMessage.SetText (Resource.String.error_card_number_invalid);
				} else 
				{
					SecurityFlowCreditCardHandlerResult rt = null;
					// A hidden spinner means a non-US country, so the typed state text replaces
					// the spinner selection.
					if(StateSpinner.Visibility == Android.Views.ViewStates.Gone){
						StateName = StateField.Text;
					}
					// Reads the stored user number from the "MyApp" preferences, 0 when none has
					// been saved, for the timing records below.
					int visitorUserNumber = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);
					DateTime startTime = DateTime.Now;
					try{
						pb.Visibility = ViewStates.Visible;
						rt = await sf.submitCreditCard (CardNumberField.Text, FirstNameField.Text, LastNameField.Text, 
							expirationYear.Text, expirationMonth.Text, SecurityCodeField.Text, BillingAddressLineOneField.Text, BillingAddressLineTwoField.Text,
							CityField.Text, StateName, ZipcodeField.Text, CountryID, MainActivity.authentication);
					}catch(System.Net.WebException wex){
						System.Console.Out.WriteLine ("SercurityFlowCreditCardActivity" + wex.Message);
						rt = null;
						// Only a WebException is logged as a failure. A response with success
						// false still counts as a success for timing, since that check only needs
						// rt to be non-null.
						StatsTracker.TrackAppPerformance(
							visitorUserNumber,
							StatsTracker.LoadingActivityType.MobileCreditCardSubmissionFailure,
							startTime,
							DateTime.Now);
					}
					if (rt != null) {
						StatsTracker.TrackAppPerformance(
							visitorUserNumber,
							StatsTracker.LoadingActivityType.MobileCreditCardSubmissionSuccess,
							startTime,
							DateTime.Now);
					}
					pb.Visibility = ViewStates.Gone;
					if (rt == null) {
						ErrorMessage.Visibility = Android.Views.ViewStates.Visible;
						ErrorMessage.SetText (Resource.String.error_trouble_communicating);
					} else if (rt.success) {
						NavUtils.NavigateUpTo (this, new Intent (this, typeof (MobileProfileWebViewActivity))
							.PutExtra ("URL", MainActivity.AutoLoginCOTURL).AddFlags (ActivityFlags.NewTask | ActivityFlags.ClearTask));
					} else {
						ErrorMessage.Visibility = Android.Views.ViewStates.Visible;
						// The server's own error text is shown as given, unlike the local checks,
						// which use string resources.
						ErrorMessage.Text = rt.errorMessage;
					}
				}

			};

			Button SkipButton = FindViewById<Button> (Resource.Id.SkipButton);
			SkipButton.Click += (sender, e) => {
				NavUtils.NavigateUpTo (this, new Intent (this, typeof (MobileProfileWebViewActivity))
				.PutExtra ("URL", MainActivity.AutoLoginCOTURL).AddFlags (ActivityFlags.NewTask | ActivityFlags.ClearTask));
			};
		}

		/// <summary>
		/// Checks, in order: a numeric two-digit prefix, brand from the prefix, brand-specific card
		/// and security-code lengths, then the Luhn checksum. Any failing step returns false right
		/// away.
		/// </summary>
		public bool checkCCIsValid(string cardNumber, string csc){
			bool lengthCorrect = true;
			bool cscLengthCorrect = true;
			int cardNumberPrefix;
			if (cardNumber.Length < 2 || !int.TryParse (cardNumber.Substring (0, 2), out cardNumberPrefix)) {
				return false;
			}

			string cardNumberEnd = cardNumber.Substring (Math.Max (0, cardNumber.Length - 4));

			int cardType = 0;
			// Order decides overlaps: 34/37 are tested first, then a leading 4, then 51 to 55,
			// then 6011 or 64. For example "6011..." parses its prefix as 60, fails the first
			// three tests and matches Discover.
			if (cardNumberPrefix == 37 || cardNumberPrefix == 34) {
				cardType = 1; //"AmericanExpress";
			} else if (cardNumber.StartsWith ("4")) {
				cardType = 2; //"Visa";
			} else if (cardNumberPrefix >= 51 && cardNumberPrefix <= 55) {
				cardType = 3; //"MasterCard";
			} else if (cardNumber.StartsWith ("6011") || cardNumber.StartsWith("64")) {
				cardType = 4; //"Discover";
			} else {
				return false;
			}

			// cardType is always 1 to 4 here, because every other prefix returned false above, so
			// each reaching card gets a length rule.
			switch (cardType) {
			case 3: //"MasterCard":
			case 4://"Discover":
				lengthCorrect = cardNumber.Length == 16;
				cscLengthCorrect = csc.Length == 3;
				break;
			case 2: //"Visa":
				lengthCorrect = (cardNumber.Length == 13 || cardNumber.Length == 16);
				cscLengthCorrect = csc.Length == 3;
				break;
			case 1: //"AmericanExpress":
				lengthCorrect = cardNumber.Length == 15;
				cscLengthCorrect = csc.Length == 4;
				break;
			}
			if (!lengthCorrect || !cscLengthCorrect) {
				return false;
			}

			// Luhn check from the rightmost digit: every second digit is doubled, and 9 is
			// subtracted when the double reaches 10. For "4111111111111111" the eight undoubled 1s
			// give 8, the seven doubled 1s give 14 and the doubled 4 gives 8, for 30, which is
			// divisible by 10.
			int checksum = 0;
			bool alternate = false;
			for (int i = cardNumber.Length - 1; i >= 0; i--) {
				int cur;
				// Any non-digit character, such as a space or dash, makes the number invalid, so
				// the field must hold digits only.
				if (!(int.TryParse (cardNumber[i].ToString (), out cur))) {
					return false;
				}
				if (alternate) {
					cur *= 2;
					if (cur >= 10) {
						cur = cur - 9;
					}
				}
				checksum += cur;
				alternate = !alternate;
			}
			return (checksum % 10 == 0);
		}

		/// <summary>
		/// base finishes this activity, then navigating up brings back the identity screen.
		/// </summary>
		public override void OnBackPressed ()
		{
			base.OnBackPressed ();
			NavUtils.NavigateUpTo (this, new Intent (this, typeof (SecurityFlowValidateIdentityActivity)));
		}

		/// <summary>
		/// This only runs for touches no child view consumed, such as a tap on empty background; it
		/// hides the soft keyboard for the focused field.
		/// </summary>
		public override bool OnTouchEvent (MotionEvent e)
		{
			InputMethodManager imm = (InputMethodManager) GetSystemService ("input_method");
			if (CurrentFocus != null) {
				imm.HideSoftInputFromWindow (CurrentFocus.WindowToken, 0);
			}
			return base.OnTouchEvent (e);
		}

		/// <summary>
		/// Both ids build the same picker starting at today. DatePickerDialog takes a zero-based
		/// month, hence Month - 1; for example March is passed as 2.
		/// </summary>
		protected override Dialog OnCreateDialog (int id) => new DatePickerDialog (this, OnDateSet, DateTime.Today.Year, DateTime.Today.Month - 1, DateTime.Today.Day);

		/// <summary>
		/// One callback serves both fields, so pick picks the target. The month is written as two
		/// digits ("3" becomes "03") and the year in full, which the Continue checks then parse.
		/// </summary>
		private void OnDateSet (object sender, Android.App.DatePickerDialog.DateSetEventArgs e)
		{
			if (pick == 0) {
				expirationMonth.Text = e.Date.Month.ToString ("D2");
			} else if (pick == 1) {
				expirationYear.Text = e.Date.Year.ToString ();
			}
		}
	}

	/// <summary>
	/// Shows the security-code help layout opened from the card form; its declared parent is that
	/// form.
	/// </summary>
	[Activity(ParentActivity=typeof(SecurityFlowCreditCardActivity), Label="Back", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]
	public class CSCActivity : Activity
	{
		protected override void OnCreate (Android.OS.Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.CSCPopup);
		}
	}

}
