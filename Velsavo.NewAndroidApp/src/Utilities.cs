/*
 * Static helpers for an Android app: clearing WebView cookies, converting units, building relative
 * timestamps, styling TextView text with spans, resolving image paths through the content
 * resolver, loading and matching contacts, managing progress indicators, and handling deep links.
 * Several helpers share the private "MyApp" shared preferences. AutoSignIn writes "SignedIn",
 * "UserNumber" and related keys there, and UserIsSignedIn and UploadDeviceToken(int) read them
 * back. Deep-link data goes through ParseDataQuery, which turns a query string into a
 * NameValueCollection, and then into LoadHomeScheme. LoadHomeScheme may call AutoSignIn first,
 * then starts an activity chosen by the "Redirecting" value. Network calls pass
 * MainActivity.authentication, and most of them catch their exceptions and log or swallow them.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.Util;
using Newtonsoft.Json;
using System.Net;
using Android.Preferences;
using Android.Text;
using Android.Text.Style;
using Android.Graphics;
using Java.Interop;
using System.Text;
using Android.Database;
using System.Collections.Specialized;
using Android.Text.Method;
using Android.Webkit;
using System.Linq;
using Xamarin.Contacts;
using ActionCode = Velsavo.NewAndroidApp.Utilities.VelsavoMobileBrowserActionCode;
using System.Threading;
using Xamarin.Auth;

namespace Velsavo.NewAndroidApp
{
	public static class Utilities
	{
		/// <summary>
		/// Log tag shared by several methods below; other methods pass their own literal tags
		/// instead.
		/// </summary>
		static readonly string TAG = "Utilities";
		public static string SENDER_ID = "xxx";
		/// <summary>
		/// Parsed once when the class is first used, then reused as a static value.
		/// </summary>
		public static Android.Graphics.Color VelsavoBlue = Android.Graphics.Color.ParseColor("#3B5998");

		/// <summary>
		/// On API 22 and later, CookieManager removes all cookies without a completion callback
		/// (null) and Flush persists the change. Older versions instead wrap removal in a
		/// CookieSyncManager created from the context and force a Sync afterwards.
		/// </summary>
		public static void ClearCookies (Context context)
		{
			if ((int)Android.OS.Build.VERSION.SdkInt >= 22) {
				Android.Webkit.CookieManager.Instance.RemoveAllCookies (null);
				Android.Webkit.CookieManager.Instance.Flush();
			}
			else {
				CookieSyncManager cookMan = CookieSyncManager.CreateInstance (context);
				cookMan.StartSync ();
				CookieManager cookieManager = CookieManager.Instance;
				cookieManager.RemoveAllCookie ();
				cookieManager.RemoveSessionCookie ();
				cookMan.StopSync ();
				cookMan.Sync ();      
			}
		}

		/// <summary>
		/// Multiplies by the screen density and truncates toward zero. For example, density 2.75
		/// and 10 dp gives 27.5, which is returned as 27.
		/// </summary>
		public static int DpToPx(int dpValue)
		{
			return (int)(Android.App.Application.Context.Resources.DisplayMetrics.Density * dpValue);
		}

		/// <summary>
		/// returns the Unique Identifier for the device
		/// </summary>
		/// <returns>The device ID.</returns>
		public static string GetDeviceID(Context context)
		{
			// The context argument is not read; the value comes straight from Build.Serial.
			return Android.OS.Build.Serial;
		}

		/// <summary>
		/// Rejects null or empty tokens, exact matches in the list, and tokens containing any of
		/// the listed substrings; every other string counts as valid.
		/// </summary>
		private static bool TokenIsValid(string token)
		{
			var badTokens = new List<string>() { "0123456789ABCDEF", "123456789ABCDEF", "8DA069CC", "49A92A21", "9774d56d682e549c" };
			if (string.IsNullOrEmpty(token) || badTokens.Contains(token))
			{
				return false;
			}
			if (token.Contains("303030303030303030756E6B6E6F776E") || token.Contains(
				"D41068E99ECF364781C2C051E9B7D21B") || token.Contains(
				"30303030303030303030303030305936") || token.Contains(
				"C8F7369927B8D24F85B81705B9B57C3D") || token.Contains(
				"48333532433830313233343536373839"))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// this creates the timeStamp used when posting a message.
		/// </summary>
		/// <returns>The Date</returns>
		/// <param name="messageDate">Message date.</param>
		public static string CreateTimeStamp(DateTime messageDate)
		{
			string timestamp = "";
			// A messageDate later than now gives a negative span, which satisfies TotalMinutes < 1
			// and so shows the JustNow text.
			var diff = DateTime.UtcNow - messageDate;

			//if user is on a device with a different timezone, they will see this...
			if (diff.TotalMinutes < 1)
			{
				timestamp = Android.App.Application.Context.Resources.GetString(Resource.String.JustNow);
			}
			else if (diff.TotalMinutes >= 1 && diff.TotalHours < 1)
			{ //within an hour, post in minutes
				if (diff.TotalMinutes < 2)
				{ //just 1 minute
					// The int cast truncates, and the singular/plural split at 2 follows that
					// truncation: 1.9 minutes prints "1" with the Minute string.
					timestamp = (int)diff.TotalMinutes + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Minute);
				}
				else
				{
					timestamp = (int)diff.TotalMinutes + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Minutes);
				}
			}
			else if (diff.TotalHours >= 1 && diff.TotalHours < 24)
			{ //below 24  hours, post in hours
				if (diff.TotalHours < 2)
				{ //just 1 hour
					timestamp = (int)diff.TotalHours + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Hour);
				}
				else
				{
					timestamp = (int)diff.TotalHours + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Hours);
				}
			}
			else if (diff.TotalDays >= 1 && diff.TotalDays < 7)
			{ // below a week, post in days
				if (diff.TotalDays < 2)
				{ //just 1 day
					timestamp = (int)diff.TotalDays + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Day);
				}
				else
				{
					timestamp = (int)diff.TotalDays + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Days);
				}
			}
			else if (diff.TotalDays >= 7 && diff.TotalDays < 30)
			{ //below a month, post in weeks
				if (diff.TotalDays < 14)
				{ //just 1 week
					// The cast applies before the division, so this is integer division: 20.5 days
					// becomes 20 / 7 = 2 with the Weeks string.
					timestamp = (int)diff.TotalDays / 7 + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Week);
				}
				else
				{
					timestamp = (int)diff.TotalDays / 7 + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Weeks);
				}
			}
			else if (diff.TotalDays >= 30 && diff.TotalDays < 365)
			{ //below a year, post by months
				if (diff.TotalDays < 60)
				{ //just 1 month
					// 59 days gives 59 / 30 = 1 with Month, and 95 days gives 3 with Months.
					timestamp = (int)diff.TotalDays / 30 + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Month);
				}
				else
				{
					timestamp = (int)diff.TotalDays / 30 + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Months);
				}
			}
			else if (diff.TotalDays >= 365)
			{
				if (diff.TotalDays < 730)
				{ //just 1 year
					// 800 days gives 800 / 365 = 2 with Years. The branches are contiguous, so
					// every span lands in exactly one of them.
					timestamp = (int)diff.TotalDays / 365 + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Year);
				}
				else
				{
					timestamp = (int)diff.TotalDays / 365 + " " + Android.App.Application.Context.Resources.GetString(Resource.String.Years);
				}
			}
			// Because every span matches a branch, the initial empty value is always replaced.
			return timestamp;
		}

		/// <summary>
		/// Colors only the first occurrence of coloredStr in the text currently set on the
		/// TextView, so the text must be set before this call. LinkMovementMethod makes any
		/// clickable spans in the text respond to taps.
		/// </summary>
		public static void SetColorTextView(TextView textView, string coloredStr, Android.Graphics.Color color)
		{
			string str = textView.Text;
			var spannable = new SpannableString(str);
			int coloredStartInd = str.IndexOf(coloredStr);
			spannable.SetSpan(new ForegroundColorSpan(color), coloredStartInd,
				coloredStartInd + coloredStr.Length, SpanTypes.ExclusiveExclusive);
			textView.TextFormatted = spannable;
			textView.MovementMethod = LinkMovementMethod.Instance;
		}

		/// <summary>
		/// Same approach as SetColorTextView, but applies bold to the first occurrence and leaves
		/// the movement method unchanged.
		/// </summary>
		public static void SetBoldTextView(TextView textView, string boldStr)
		{
			string str = textView.Text;
			var spannable = new SpannableString(str);
			int coloredStartInd = str.IndexOf(boldStr);
			spannable.SetSpan(new StyleSpan(TypefaceStyle.Bold), coloredStartInd,
				coloredStartInd + boldStr.Length, SpanTypes.ExclusiveExclusive);
            textView.TextFormatted = spannable;
        }


		/// <summary>
		/// For a documents-provider URI, the document id has the form type:number. The number part
		/// is used as the _id of a row in MediaStore's external images table, whose _data column is
		/// returned. Returns null when the resolver gives no cursor.
		/// </summary>
		public static string GetPhotoPathFromURI_API19(Context context, Android.Net.Uri uri)
		{
			string returnPath = null;

			string wholeID = DocumentsContract.GetDocumentId(uri);
			// Split at colon, use second item in the array
			string id = wholeID.Split(':')[1];

			string[] column = { "_data" };     

		using (ICursor cursor = context.ContentResolver.Query(Android.Provider.MediaStore.Images.Media.ExternalContentUri, column, "_id=?", new String[] { id }, null))
			{
				if (cursor != null)
				{
					int columnIndex = cursor.GetColumnIndexOrThrow("_data");
					// Only the first matching row is read.
					cursor.MoveToFirst();
					returnPath = cursor.GetString(columnIndex);
				}
			}
			return returnPath;
		}

		/// <summary>
		/// Queries the _data column of the given content URI directly; returns null when the
		/// resolver returns no cursor.
		/// </summary>
		public static string GetPhotoPathFromURI(Context context, Android.Net.Uri contentUri)
		{
			string path = null;
			string[] proj = { "_data" };

		using (ICursor cursor = context.ContentResolver.Query(contentUri, proj, null, null, null))
		{
			if (cursor != null)
			{
				int columnIndex = cursor.GetColumnIndexOrThrow("_data");
				cursor.MoveToFirst();
				path = cursor.GetString(columnIndex);
			}
		}
		return path;
	}

		/// <summary>
		/// Collects the first email address of each contact that has one and sends those addresses
		/// to contactMatching. The result is the full contact count, including contacts without
		/// email, minus the number of matched users: 10 contacts with 3 matches gives 7. Returns 0
		/// for a null or empty list, or when the request fails.
		/// </summary>
		public async static Task<int> GetContactNum(List<Contact> contactList)
		{
			if (contactList == null || contactList.Count == 0)
			{
				return 0;
			}

			List<string> convertedResult = new List<string>();

			foreach (var con in contactList)
			{
				if (con.Emails.Any())
				{
					if (!contactList.Contains(con))
					{
						contactList.Add(con);
					}
					convertedResult.Add(con.Emails.FirstOrDefault().Address);
				}
			}

			//POST for Contacts
			EmailAddressUserFinderHandlerResult returnStatus;
			try
			{
		returnStatus = await new UserInfoGetter().contactMatching (convertedResult, MainActivity.authentication);
			}
			catch (System.Net.WebException ex)
			{
				// Only WebException is caught here; the null status makes the method return 0.
				// Other exception types propagate to the awaiting caller.
				Log.Debug(TAG, ex.Message);
				returnStatus = null;
			}

			if (returnStatus != null)
			{
				return contactList.Count - returnStatus.users.Count;
			}
			return 0;
		}


		/// <summary>
		/// Returns an empty list when contact permission is refused; otherwise it enumerates the
		/// whole address book.
		/// </summary>
		public static async Task<List<Contact>> LoadContacts(Context context)
		{
			AddressBook book = new AddressBook(context);

			if (!await book.RequestPermission())
			{
				return new List<Contact>();
			}
			return book.ToList<Contact>();

		}

		/// <summary>
		/// The dialog is already showing when returned. If any setup step or Show throws, the
		/// method returns null, so callers must check for null before dismissing.
		/// </summary>
		public static ProgressDialog BuildProgressDialog(Context context, String loadingText)
		{
			ProgressDialog dialog = new ProgressDialog(context);
			try
			{
				dialog.Indeterminate = true;
				dialog.SetProgressStyle(ProgressDialogStyle.Spinner);
				dialog.SetMessage(loadingText);
				dialog.SetCancelable(true);
				dialog.Show();
			}
			catch (System.Exception e)
			{
				return null;
			}
			return dialog;
		}

		/// <summary>
		/// Assumes a non-null dialog, which BuildProgressDialog does not guarantee.
		/// </summary>
		public static void DismissProgressDialog(ProgressDialog dialog)
		{
			dialog.Dismiss();
		}

		/// <summary>
		/// identifier must be "header" or "footer"; any other value does nothing. A bar is added
		/// only when the list is enabled and has no header (or footer) yet, so repeated calls never
		/// stack bars.
		/// </summary>
		public static void AddProgressBar(ListView listView, ProgressBar progressBar, String identifier)
		{
			switch (identifier)
			{
				case "header":
					if (listView.Enabled && listView.HeaderViewsCount == 0)
					{
						listView.AddHeaderView(progressBar); break;
					}
					break;
				case "footer":
					if (listView.Enabled && listView.FooterViewsCount == 0)
					{
						listView.AddFooterView(progressBar); break;
					}
					break;
			}
		}

		/// <summary>
		/// Returns early on any null argument. Removal happens only when the list is enabled and
		/// has at least one header or footer, and any exception is logged rather than thrown.
		/// </summary>
		public static void RemoveProgressBar(ListView listView, ProgressBar progressBar, String identifier)
		{
			try
			{

				if (progressBar == null || listView == null || identifier == null)
				{ return; }
				switch (identifier)
				{
					case "header":
						if (listView.Enabled && listView.HeaderViewsCount > 0)
						{ listView.RemoveHeaderView(progressBar); }
						break;
					case "footer":
						if (listView.Enabled && listView.FooterViewsCount > 0)
						{ listView.RemoveFooterView(progressBar); }
						break;
				}
			}
			catch (System.Exception e)
			{
				Log.Error("Velsavo.Android", e.Message);
			}
		}

		/// <summary>
		/// A network that is still connecting also counts as available.
		/// </summary>
		public static bool NetworkIsAvailable(Context context)
		{
			ConnectivityManager connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
			NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
			return activeNetworkInfo != null && activeNetworkInfo.IsConnectedOrConnecting;
		}

		/// <summary>
		/// Uses the runtime class's simple name of obj as the log tag.
		/// </summary>
		public static void LogTrackInfo(Java.Lang.Object obj, String location, String message)
		{
			Log.Debug(obj.Class.SimpleName, location + " " + message);
		}

		/// <summary>
		/// Reads the flag that AutoSignIn writes; returns false when the key has never been set.
		/// </summary>
		public static bool UserIsSignedIn()
		{
			ISharedPreferences appSharedPrefs = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
			return appSharedPrefs.GetBoolean("SignedIn", false);
		}

		public enum FragmentIndex
		{
			NewFeedFragment = 0,
			MessengerFragment = 1,
			InviteFragment = 2,
			BalanceFrament = 3,
			MoreFragment = 4
		}

		/// <summary>
		/// UploadDeviceToken maps these values to action strings; numbering starts at 1.
		/// </summary>
		public enum UploadDeviceTokenAction
		{
			Create = 1,
			Change = 2,
			SignUp = 3,
			Logout = 4,
		}


		/// <summary>
		/// Page-landing codes run 1 to 16 in declaration order. Click codes start new blocks at the
		/// hundreds, and each unnumbered member is the previous value plus one:
		/// MicroSiteIntroductionAndroidApplicationButtonClick is 102. RecordRegistration sends
		/// these as ints.
		/// </summary>
		public enum VelsavoMobileBrowserActionCode
		{
			FrontPageLand = 1,
			ProfilePageLand,
			MicroProfilePageLand,
			MicroRegistrationPageLand,
			MicroEmailVerificationPageLand,
			MicroPolicyPageLand,
			MicroAccountRegistration,
			MicroSecurityPasswordLand,
			MicroSecurityQuestionsLand,
			MicroSecurityPaymentSourceLand,
			MicroMobileApplicationOfferLand,
			MicroSiteIntroductionLand,
			MicroFacebookMissingDataLand,
			MicroSISUPageLand,
			MicroSignInPageLand,
			MicroRegistrationUserInfoPageLand,

			// Clicks
			MicroSiteIntroductionContinueButtonClick = 101,
			MicroSiteIntroductionAndroidApplicationButtonClick,
			MicroSiteIntroductionIOSApplicationButtonClick,
			MicroRegistrationFacebookButtonClick = 201,
			MicroRegistrationManualSignUpButtonClick,
			MicroFacebookMissingDataSignUpButtonClick = 301,
			MicroPolicyAcceptButtonClick = 501,
			MicroPolicyDeclineButtonClick,
			/// <summary>
			/// Continues from 501, so this value is 503.
			/// </summary>
			MicroPolicyAccountCreationUserDeviceLink,
			MicroSecurityPaymentSourceBankCheckOptionClick = 801,
			MicroSecurityPaymentSourceCreditCardOptionClick,
			MicroSecurityPaymentSourcePayPalOptionClick,
			MicroSecurityPaymentSourceBankCheckSaveClick = 811,
			MicroSecurityPaymentSourceCreditCardSaveClick,
			/// <summary>
			/// Continues from 811, so this value is 813.
			/// </summary>
			MicroSecurityPaymentSourcePayPalSaveClick,
			MicroMobileApplicationOfferContinueButtonClick = 901,
			MicroMobileApplicationOfferAndroidApplicationButtonClick,
			MicroMobileApplicationOfferIOSApplicationButtonClick,

			// Social Network Product Usage Base
			SocNetProductUsageBase = 20000
		}

		/// <summary>
		/// async void, so callers cannot await it or observe failures. Referrer and story id come
		/// from the default shared preferences, not "MyApp", and are empty strings when absent.
		/// Every exception from the recorder is swallowed.
		/// </summary>
		public static async void RecordRegistration(Context context, Utilities.VelsavoMobileBrowserActionCode actionCode)
		{
			var reg = new SignInValidation();
			var pref = PreferenceManager.GetDefaultSharedPreferences(context);
			var referrer = pref.GetString("Referrer", "");
			var referrerStoryID = pref.GetString("StoryID", "");
			try
			{
				await reg.RegistrationFlowRecorder(referrer, referrerStoryID, (int)actionCode, MainActivity.authentication);
			}
			catch (System.Exception e)
			{
			}
		}

		/// <summary>
		/// The IsInitialized check makes repeated calls harmless. The key is read from string
		/// resources and initialization uses the application context.
		/// </summary>
		public static void InitializeXamarin(Android.Content.Context context)
		{
			if (!(Xamarin.Insights.IsInitialized))
			{
				{
					Xamarin.Insights.Initialize(context.GetString(Resource.String.xamarin_api_key), context.ApplicationContext, false);
				}
			}
		}

		public static void ShowAlertDialog(Context context, string title, string msg, string buttonText = null)
		{
			// The positive button's handler is empty, so tapping it only dismisses the dialog.
			// With the default null buttonText, the button label is null.
			new AlertDialog.Builder(context).SetTitle(title).SetMessage(msg).SetPositiveButton(buttonText, (sender, eventArgs) =>
			{
			})
				.Show();
		}


		/// <summary>
		/// Any unlisted enum value maps to an empty action string. The request is skipped when
		/// userNumber is 0 or the token is null or empty, and errors are only logged. As async void
		/// it runs fire-and-forget.
		/// </summary>
		public static async void UploadDeviceToken(UploadDeviceTokenAction actionCode, string deviceToken, string oldDeviceToken, int userNumber)
		{
			string action;
			switch (actionCode)
			{
				case UploadDeviceTokenAction.Create:
					action = "create";
					break;
				case UploadDeviceTokenAction.Change:
					action = "change";
					break;
				case UploadDeviceTokenAction.Logout:
					action = "logout";
					break;
				case UploadDeviceTokenAction.SignUp:
					action = "signup";
					break;
				default:
					action = "";
					break;
			}

			if (userNumber != 0 && !string.IsNullOrEmpty(deviceToken))
			{
				try
				{
					await new SignInValidation().recordDeviceToken(action, deviceToken, oldDeviceToken, userNumber.ToString());
				}
				catch (System.Exception e)
				{
					Log.Debug (TAG, e.Message); 
				}
			}
		}

		/// <summary>
		/// Returns null for null or empty input. Each &amp;-separated piece splits on '=': the key
		/// is kept as-is, and only the second piece is URL-decoded as the value.
		/// "a=1&amp;b=x%20y&amp;c" gives a="1", b="x y", c="", and "a=b=c" gives a="b".
		/// </summary>
		public static NameValueCollection ParseDataQuery(string query)
		{
			if (string.IsNullOrEmpty(query))
			{
				return null;
			}

			var parameters = new NameValueCollection();
			string[] pairs = query.Split('&');
			foreach (string s in pairs)
			{
				if (!string.IsNullOrEmpty(s))
				{
					string[] pair = s.Split('=');
					// NameValueCollection.Add appends to an existing key, so a repeated key is
					// read back through the indexer as its values joined by commas.
					parameters.Add(pair[0], pair.Length > 1 ? System.Net.WebUtility.UrlDecode(pair[1]) : "");
				}
			}
			return parameters;
		}

		/// <summary>
		/// parameters must be non-null, since its indexer is read directly. A non-signed-in user
		/// with a "me" value is logged out and then auto-signed-in. After that, a signed-in user is
		/// routed by "Redirecting", or sent to the profile web view when it is absent. A user who
		/// is still not signed in is sent nowhere.
		/// </summary>
		public static async Task LoadHomeScheme(NameValueCollection parameters, Activity context)
		{
			// check if unsigned in user wants to use auto signin
			if (!string.IsNullOrEmpty(parameters["me"]) && !Utilities.UserIsSignedIn())
			{
				MoreActivity.LogOutAccount();
				await Utilities.AutoSignIn(parameters["me"]);
			}

			// UserIsSignedIn is called again here, so a successful AutoSignIn above, whose Apply
			// updates the in-memory preferences at once, already counts as signed in.
			if (Utilities.UserIsSignedIn() && !string.IsNullOrEmpty(parameters["Redirecting"]))
			{
				switch (parameters["Redirecting"])
				{
					case "sc"://see cash button
						Intent intent = new Intent(context, typeof(MoreActivity));
						intent.PutExtra("SurgeEarnings", true);
						context.StartActivity(intent);
						break;
					case "AAP":
						Intent intentAAP = new Intent(context, typeof(SecurityFlowValidateIdentityActivity));
						context.StartActivity(intentAAP);
						break;
					case "ProtectYourAccount":
						Intent intentSF = new Intent(context, typeof(ProtectYourAccountActivity));
						context.StartActivity(intentSF);
						break;
					case "NPS":
						Intent intentNPS = new Intent(context, typeof(FeedbackActivity));
						context.StartActivity(intentNPS);
						break;
					case "video":
						Intent intentVideo = new Intent(context, typeof(VideoPlayerActivity));
						// Without a videoURL, the player still starts, just without the URL and
						// notification extras.
						if (!string.IsNullOrEmpty(parameters["videoURL"]))
						{
							intentVideo = new Intent(context, typeof(VideoPlayerActivity));
							intentVideo.PutExtra("VideoURL", parameters["videoURL"]);
							intentVideo.PutExtra("isNotification", true);
						}
						context.StartActivity(intentVideo);
						break;
					case "invite":
						Intent intentInvite = new Intent(context, typeof(InviteCoverPageActivity));
						context.StartActivity(intentInvite);
						break;
					case "balance":
						Intent intentBalance = new Intent(context, typeof(BalanceActivity));
						context.StartActivity(intentBalance);
						break;
					case "inbox":
						if (!string.IsNullOrEmpty(parameters["messageid"]))
						{
							Intent intentInboxMessage = new Intent(context, typeof(InboxMessageDetailActivity));
							long convoId = 0;
							// An unparsable or non-positive messageid leaves out the
							// ConversationID extra, but the detail activity is still opened.
							long.TryParse(parameters["messageid"], out convoId);
							if (convoId > 0)
							{
								intentInboxMessage.PutExtra("ConversationID", convoId);
							}
							// These extras are copied from static fields on
							// PushNotificationWebViewActivity at the moment of the call.
							intentInboxMessage.PutExtra("SettingType", PushNotificationWebViewActivity.settingType);
							intentInboxMessage.PutExtra("SettingText", PushNotificationWebViewActivity.settingText);
							intentInboxMessage.PutExtra("IsNotification", true);
							context.StartActivity(intentInboxMessage);
						}
						else
						{
							Intent intentInboxMessage = new Intent(context, typeof(InboxMessageActivity));
							context.StartActivity(intentInboxMessage);
						}
						break;
					case "search":
						Intent intentSearch = new Intent(context, typeof(SearchActivity));
						context.StartActivity(intentSearch);
						break;
					case "FeedFilterFans":
						// All three feed-filter values open the same web view URL. ClearTask with
						// NewTask replaces the existing task stack.
						context.StartActivity(new Intent(context, typeof(MobileProfileWebViewActivity))
																.PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask));
						break;
					case "FeedFilterInfluencers":
						context.StartActivity(new Intent(context, typeof(MobileProfileWebViewActivity))
																.PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask));
						break;
					case "FeedFilterFriends":
						context.StartActivity(new Intent(context, typeof(MobileProfileWebViewActivity))
																.PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask));
						break;
					case "productListing":
						Intent intentProductListing = new Intent(context, typeof(ProductListingSellProductActivity));
						context.StartActivity(intentProductListing);
						break;
					case "SaveTestimonial":
						Intent intentTestimonial = new Intent(context, typeof(PostCashOutStoryActivity));
						// Either extra is null when its key is missing from the query.
						intentTestimonial.PutExtra("TestimonialFormCode", parameters["TestimonialFormCode"]);
						intentTestimonial.PutExtra("CashOutStoryId", parameters["CashOutStoryId"]);
						context.StartActivity(intentTestimonial);
						break;
					default: //redirect to application
						// Any unrecognized Redirecting value falls back to SISUActivity.
						Intent intentHome = new Intent(context, typeof(SISUActivity));
						context.StartActivity(intentHome);
						break;
				}
			}
			else
			{
				if (Utilities.UserIsSignedIn())
				{
					context.StartActivity(new Intent(context, typeof(MobileProfileWebViewActivity))
																.PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask));

				}
			}
		}

		public static async Task AutoSignIn(string token)
		{
			LoginHandlerResult returnStatus = new LoginHandlerResult();
			try
			{
				// The empty second argument is passed as-is. When validation throws, a fresh
				// LoginHandlerResult is used instead, and nothing is stored unless its success
				// flag is true.
				returnStatus = await new SignInValidation().validate(token, "", MainActivity.authentication);
			}
			catch (System.Exception e)
			{
				Android.Util.Log.Debug("MainAcitivity", e.Message);
				returnStatus = new LoginHandlerResult();
			}
			if (returnStatus.success)
			{
				// This overload is async void, so the preferences below are written without
				// waiting for the token upload.
				Utilities.UploadDeviceToken(returnStatus.status.user);
				ISharedPreferences appSharedPrefs = Android.App.Application.Context.GetSharedPreferences(
					"MyApp",
					FileCreationMode.Private);
				ISharedPreferencesEditor editor = appSharedPrefs.Edit();

				editor.PutBoolean("SignedIn", true);
				editor.PutInt("UserNumber", returnStatus.status.user);
				editor.PutString("FormCode", returnStatus.status.formCode);
				editor.PutString("Email", returnStatus.emailAddress);
				editor.PutBoolean("isInfluencer", returnStatus.isInfluencer);
				editor.PutBoolean("AccountInfoMissing", returnStatus.accountInfoMissing);
				editor.PutBoolean("FirstTimeLaunch", false);

				// Apply updates the in-memory preferences immediately and writes to disk in the
				// background, so UserIsSignedIn sees the new state right away.
				editor.Apply();

				// The cookie update must come first, because WebDataRequest copies the
				// authentication cookies right after it.
				MainActivity.UpdateCookie();
				//re-assign cookies for Chat Server
				WebDataRequest.cookies = MainActivity.authentication.Cookies;
			}
		}

		/// <summary>
		/// Sends the stored "DeviceToken" with the "login" action and an empty old token. Nothing
		/// is sent when no token is stored, and any error, including a preferences failure, is
		/// logged.
		/// </summary>
		public static async void UploadDeviceToken(int userNo)
		{
			try
			{
				ISharedPreferences appSharedPrefs = Application.Context.GetSharedPreferences(
					"MyApp",
					FileCreationMode.Private);
				var deviceToken = appSharedPrefs.GetString("DeviceToken", "");
				if (!string.IsNullOrEmpty(deviceToken))
				{
					await new SignInValidation().recordDeviceToken("login", deviceToken, "", userNo.ToString());
				}
			}
			catch (System.Exception e)
			{
				Log.Debug ("MainAcitivity", e.Message);
			}
		}

		/// <summary>
		/// Shows the notification switch already checked, with settingText in bold before "
		/// Notification". Toggling sends "on" or "off" for settingType. A background wait then
		/// hides the switch if it is still checked after ten seconds; one wait starts now and
		/// another starts each time the switch is turned back on.
		/// </summary>
		public static void LoadNotificationArea(Activity activity, View parentView, String settingType, String settingText)
		{
			var switchNotification = parentView.FindViewById<Android.Widget.Switch>(Resource.Id.notifications_switch);

			switchNotification.Visibility = ViewStates.Visible;
			switchNotification.Checked = true;

			Android.Text.SpannableString str = new Android.Text.SpannableString(settingText + " Notification");
			// The bold range covers only settingText, not the appended " Notification" suffix.
			str.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, settingText.Length, SpanTypes.ExclusiveExclusive);
			switchNotification.TextFormatted = str;
			switchNotification.MovementMethod = LinkMovementMethod.Instance;

			switchNotification.CheckedChange += async delegate(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
			{
				var notificationPreference = e.IsChecked ? "on" : "off";
				try
				{
					// This runs whenever the switch changes, including when the user turns it off;
					// a failed update is only logged and does not revert the switch.
					await new WebDataRequestHandler().UpdateCommunicationPreference("android", settingType
								, notificationPreference, MainActivity.authentication);
				}
				catch (System.Exception ex)
				{
					Log.Debug(TAG, ex.Message);
				}

				if (e.IsChecked)
				{
					ThreadPool.QueueUserWorkItem(new WaitCallback((object o) =>
					{
						WaitForNotificationAction(switchNotification, activity);
					}));
				}
			};
			ThreadPool.QueueUserWorkItem(new WaitCallback((object o) =>
			{
				WaitForNotificationAction(switchNotification, activity);
			}));
		}

		/// <summary>
		/// Sleeps the pool thread for ten seconds, then moves to the UI thread because views may
		/// only be changed there. A switch that is unchecked at that point stays visible.
		/// </summary>
		private static void WaitForNotificationAction(Android.Widget.Switch switchNotification, Activity activity)
		{
			System.Threading.Thread.Sleep(10000);

			activity.RunOnUiThread(() =>
			{
				if (switchNotification.Checked)
				{
					switchNotification.Visibility = ViewStates.Gone;
				}
			});
		}

		public static string Truncate(string str, int maxLength)
		{
			if (string.IsNullOrEmpty(str)) return str;
			// "abcdef" with maxLength 3 becomes "abc...", so the result can be longer than
			// maxLength by three characters. Null or empty input is returned unchanged.
			return str.Length <= maxLength ? str : str.Substring(0, maxLength) + "...";
		}

		/// <summary>
		/// Joins elements with ", " and leaves no separator after the element IndexOf finds at the
		/// last position: ["a","b","c"] gives "a, b, c". Null or empty lists give "".
		/// </summary>
		public static string ListToString(IList<string> sourceList)
		{
			if (sourceList == null || sourceList.Count == 0)
				return "";

			var stringBuilder = new StringBuilder();
			foreach (string element in sourceList)
			{
				if (sourceList.IndexOf(element) != sourceList.Count - 1)
				{
					stringBuilder.Append(element + ", ");
				}
				else
				{
					stringBuilder.Append(element);
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Both ends are inclusive, so (1, 3) gives "1", "2", "3". A startIndex greater than
		/// endIndex gives an empty list.
		/// </summary>
		public static List<string> CreateIntegerList(int startIndex, int endIndex)
		{
			var result = new List<string>();
			for (int i = startIndex; i <= endIndex; i++)
			{
				result.Add(i + "");
			}
			return result;
		}




	}
}
