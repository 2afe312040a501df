/*
 * Launcher activity that sets up shared app state and then routes the user to the first screen.
 * OnCreate records the installed version code and shows a notice when it has changed. It restores
 * the cookie container from a private file, stores Twitter app settings, and starts the push
 * notification service when Google Play services is usable. It then awaits a server version check
 * that can block the app. First-launch and signed-out users go to SignInActivity. Signed-in users
 * have a background service bound and started, then open the profile web view at an auto-login URL
 * or a fixed fallback.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using Net = System.Net;
using Auth = Xamarin.Auth;

namespace Velsavo.NewAndroidApp
{
		[Activity (Label = "@string/app_name", 
						MainLauncher = true, 
						Theme = "@style/Theme.AppStartLoad", 
						ConfigurationChanges=Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
						ScreenOrientation = ScreenOrientation.Portrait)]
		[IntentFilter (new[]{Intent.ActionView}, 
						Categories=new[]{Intent.CategoryDefault,Intent.CategoryBrowsable},
						DataScheme="velsavo.com")]
		[IntentFilter (new[]{Intent.ActionView},
						Categories=new[]{Intent.CategoryDefault,Intent.CategoryBrowsable},
						DataScheme="velsavo.com",
						DataMimeType="text/plain")]
		[IntentFilter (new string[]{ "OPEN_MAIN_ACTIVITY" }, Categories=new string[]{ Intent.CategoryDefault })]
		public class MainActivity : Activity
		{
				readonly string TAG = "Velsavo.Android";
				public static UserAuthentication authentication;
				public static bool FirstWebViewLoad = true;
				public static int currentPhotoID, currentCommentNum;
				public static string AutoLoginCOTURL;
				public static WebView MobileCOTWebView;
				ISharedPreferences sharedPreference;
				public BackgroundServiceBinder binder;
				public bool isBound;

				public static readonly string
					BaseVelsavoURL = "velsavo.com",
					BaseDraroLixURL = "drarolix.com",
				    BasePayPalURL = "paypal.com",
					VelsavoNameString = "velsavo",
					DraroLixNameString = "drarolix";

        // Because this is async void, Android sees OnCreate return at the first await. The steps
        // after each await run later, when that task completes.
        protected override async void OnCreate(Bundle savedInstanceState)
        {
			base.OnCreate(savedInstanceState);

			RequestWindowFeature(WindowFeatures.NoTitle);

			SetContentView(Resource.Layout.Main);

			Xamarin.Insights.Initialize(GetString(Resource.String.insightsAPIKey), ApplicationContext);

			Xamarin.Facebook.FacebookSdk.SdkInitialize(ApplicationContext);

			sharedPreference = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);

			int Version = Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0).VersionCode;

			int previousVersionCode = sharedPreference.GetInt("AppVersion", -1);

			// -1 means no version has been stored yet. A first install stores the version
			// silently; a different stored code shows a one-button notice and is overwritten, so
			// the notice appears once per update.
			if (previousVersionCode == -1)
			{
				ISharedPreferencesEditor editor = sharedPreference.Edit();
				editor.PutInt("AppVersion", Version);
				editor.Commit();
			}
			else
			{
				if (previousVersionCode != Version)
				{
					var alert = new AlertDialog.Builder(this).Create();
					alert.SetTitle("Update Status");
					alert.SetMessage("Application was updated Automatically to Version " + Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0).VersionName);
					alert.SetButton("OK", (c, ev) =>
						{
							// Ok button click task  
						});
					alert.Show();
					//When changes are perfomred update the stored version code also
					ISharedPreferencesEditor editor = sharedPreference.Edit();
					editor.PutInt("AppVersion", Version);
					editor.Commit();
				}
			}
			WebDataRequest.InitializeCookies();
			InitAuthentication();
			TwitterInitialization();

			// Start the service that contains Google Cloud Messaging
			LaunchCloudNotificationService();


			// The base URL is written only when absent, and writing it also re-saves the cookie
			// file.
			if(PreferenceManager.GetDefaultSharedPreferences(this).GetString("ProfileBaseURL", string.Empty) == string.Empty)
			{
				StoreURLPreferences();
			}

			// True means the mandatory-update dialog is showing, so routing stops and only the
			// dialog remains.
			if (await CheckAppVersionStatus())
			{
				return;
			}

			// Logic branch 1 - Determine if user is new (first launch)
			// if first time launch, start activity to sign in or sign up
			if (sharedPreference.GetBoolean("FirstTimeLaunch", true))
			{
              StartActivity(new Intent(this, typeof(SignInActivity)));
				return;
			}
			else // sets push notifications for all registered users
			{
				new RetrieveRegistrationTask(this).Execute();
			}


			Intent intent = new Intent(this, typeof(BackgroundService));
			BackgroundServiceConnection sc = new BackgroundServiceConnection(this);
			// AutoCreate creates the service for the binding; the StartService call below keeps it
			// running even after it is unbound.
			BindService(intent, sc, Android.Content.Bind.AutoCreate);
			StartService(intent);

			// The links are assigned before any web view activity is started below.
			MobileProfileWebViewActivity.linkResult = await WebDataRequest.GetWebviewLinks();

			// If the user is a signed in user, handles the passed in URL and loads profile with the newly authenticated user, otherwise loads preauth profile
			if (Utilities.UserIsSignedIn())
			{
				MobileCOTHandlerResponse AutoLogin = await WebDataRequest.GetMobileCOTAutoLoginURL(string.Empty);

                // A null or empty auto-login URL falls back to a fixed page. Either way the URL
                // goes to the static AutoLoginCOTURL and to the "URL" extra.
                if (!string.IsNullOrEmpty(AutoLogin.autoLoginCOTURL))
                {
					FirstWebViewLoad = true;
                    AutoLoginCOTURL = AutoLogin.autoLoginCOTURL;
                    StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", AutoLoginCOTURL).AddFlags(ActivityFlags.ReorderToFront | ActivityFlags.NewTask));
                }
                else
                {
					const string UrlString = "https://profile.velsavo.com/Profile/TrustFlowInitialization.aspx";

					FirstWebViewLoad = true;
                    AutoLoginCOTURL = UrlString;
                    StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", AutoLoginCOTURL).AddFlags(ActivityFlags.ReorderToFront | ActivityFlags.NewTask));
                }
				

			}
			else
			{
				StartActivity(new Intent(this, typeof(SignInActivity)));
			}
		}

		public void StoreURLPreferences()
		{
			PreferenceManager.GetDefaultSharedPreferences(this).Edit().PutString("ProfileBaseURL", "https://profile.velsavo.com/Profile/NewCustomProfile.aspx?u=").Apply();
			UpdateCookie();
		}

		// Replaces the static authentication object. Cookies are restored from the private file,
		// and a missing file starts an empty container; other exceptions propagate. UpdateCookie
		// then writes the file, which creates it on the first run.
		public static void InitAuthentication()
		{

			authentication = new AndroidUserAuthentication();

			try
			{
				using (Stream stream = Application.Context.OpenFileInput("AppCookie.bin"))
				{
					authentication.Cookies = UserAuthentication.RestoreCookies(stream);
				}
			}
			catch (Java.IO.FileNotFoundException e)
			{
				authentication.Cookies = new Net.CookieContainer();
			}
			UpdateCookie();

		}

		// With no authentication yet, InitAuthentication builds it and calls back here. By then
		// authentication is non-null, so the recursion stops after one write, and the return skips
		// a second write.
		public static void UpdateCookie()
		{
			if (authentication == null)
			{
				InitAuthentication();
				return;
			}

			// A missing FormCode reads as an empty string here, whereas the
			// AndroidUserAuthentication constructor uses null. Through the overriding setter, this
			// assignment also writes the value back to preferences.
			authentication.FormCodeProperty = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetString("FormCode", string.Empty);

			// The serialized cookies overwrite the whole file on every call.
			using (Stream cookieStream = UserAuthentication.SaveCookies(authentication.Cookies))
			using (Stream file = Application.Context.OpenFileOutput("AppCookie.bin", FileCreationMode.Private))
			{			
				cookieStream.CopyTo(file);
			}
		}
                  
		// Copies three Twitter values from resources into preferences; Apply writes them
		// asynchronously.
		void TwitterInitialization(){
		ISharedPreferencesEditor editor = sharedPreference.Edit();
				editor.PutString("TwitterAppId", this.Resources.GetString(Resource.String.TwitterConsumerKey));
				editor.PutString("TwitterAppSecret", this.Resources.GetString(Resource.String.TwitterConsumerSecret));
				editor.PutString("TwitterAppUrl", this.Resources.GetString(Resource.String.TwitterCallbackUrl));
				editor.Apply();
		}

		// Stores the version name under "AppVersion" in the default preferences, which is a
		// separate store from the integer code kept under the same key in "MyApp". Returns true
		// only when the server reports failure and the blocking dialog is shown.
		private async System.Threading.Tasks.Task<bool> CheckAppVersionStatus()
		{
			ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(this).Edit();

			string version = Application.Context.PackageManager.GetPackageInfo(ApplicationContext.PackageName, 0).VersionName;

			editor.PutString("AppVersion", version).Apply();

			GeneralResponseResult lastestVersionCheck = new GeneralResponseResult();

			try
			{
				lastestVersionCheck = await new SecurityFlow().checkAppVersionStatus(version, MainActivity.authentication);
			}
			catch (Net.WebException ex)
			{
				Log.Error(TAG, ex.Message);
				lastestVersionCheck.Success = true;
			}

			// a failed version check sends the user to the store page of the app
			if (!lastestVersionCheck.Success)
			{
				AlertDialog.Builder builder = new AlertDialog.Builder(this);
				var alert = builder.Create();
				alert.SetTitle(GetString(Resource.String.warningTitle));
				alert.SetMessage(GetString(Resource.String.mandatoryUpdate));

				// Not cancelable, so the Back key cannot dismiss the dialog; the user must choose
				// update or exit.
				alert.SetCancelable(false);

				alert.SetButton(GetString(Resource.String.Update_my_App), (c, e) =>
					{
						StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + ApplicationContext.PackageName)));

						Finish();
					});


				alert.SetButton2(GetString(Resource.String.Exit), (c, e) =>
					{
						alert.Cancel();

						// Launch Home screen
						StartActivity(new Intent(Intent.ActionMain).AddCategory(Intent.CategoryHome));
						Finish();
					});

				alert.Show();
				return true;
			}

			return false;
		}

		private void LaunchCloudNotificationService()
		{
			// Determines whether Google Play services is available, then launch background service
			GoogleApiAvailability googleServices = GoogleApiAvailability.Instance;
            int resultCode = googleServices.IsGooglePlayServicesAvailable(this);

			// When services are unavailable, a resolvable error shows the system dialog. In every
			// failure case the notification service is not started.
			if (resultCode != ConnectionResult.Success)
			{
				if (googleServices.IsUserResolvableError(resultCode))
				{
					// user can resolve the error with a Google dialog, display the dialog
					googleServices.GetErrorDialog(this, resultCode, 9000).Show(); 
				}

				return;
			}

			// Launch cloud service
			StartService(new Intent(this, typeof(CloudNotificationService))); 
		}
        }

		/// <summary>
		/// Keeps FormCode in the "MyApp" preferences: every assignment through the setter is saved
		/// right away.
		/// </summary>
		public class AndroidUserAuthentication : UserAuthentication
		{
		public AndroidUserAuthentication()
				{
						// Assigning the base property directly avoids writing the value just read
						// back to preferences.
						base.FormCodeProperty = Application.Context.GetSharedPreferences ("MyApp", FileCreationMode.Private).GetString ("FormCode", null);
				}

				public override string FormCodeProperty {
						get {
								return base.FormCodeProperty;
						}

						set {
								base.FormCodeProperty = value;
								ISharedPreferencesEditor editor = Application.Context.GetSharedPreferences ("MyApp", FileCreationMode.Private).Edit ();
								editor.PutString ("FormCode", value);
								editor.Apply ();
						}
				}
		}


}
