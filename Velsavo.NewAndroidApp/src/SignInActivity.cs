/*
 * Signs the user in with email and password. On success it stores the account state, registers for
 * push messages and opens the profile web view. SignIn validates the credentials through
 * SignInValidation with MainActivity.authentication. On success it writes the user data to the
 * "MyApp" and default shared preferences and refreshes cookies. It then starts
 * RetrieveRegistrationTask, fetches web view links and an auto-login URL, and loads user info
 * before starting MobileProfileWebViewActivity in a cleared task. Failures show an alert.
 * RetrieveRegistrationTask obtains a GCM token off the UI thread, then uploads and saves it using
 * the user number stored during sign-in.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Util;
using Android.Preferences;
using Android.Graphics;
using Android.Text.Style;
using Android.Text;
using Android.Views.InputMethods;
using Android.Views;
using System.Net;
using Xamarin.Auth;
using Android.Provider;
using System.Text;
using System.Net.Http;
using Android.Database;
using Android.Text.Method;
using Android.Graphics.Drawables;
using Com.Squareup.Picasso;
using System.IO;
using Android.Media;
using Android.Locations;
using Java.Lang;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Newtonsoft.Json;
using Android.Gms.Gcm.Iid;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "SignInActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SignInActivity : Activity
    {
        EditText PasswordField;
        EditText EmailField;
        Button SignInButton;

        Button SignUpButton;
        Button ForgotYourPassword;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "";
			RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
			// Fullscreen hides the status bar on the sign-in screen.
			Window.SetFlags(Android.Views.WindowManagerFlags.Fullscreen, Android.Views.WindowManagerFlags.Fullscreen);
            SetContentView(Resource.Layout.signin_layout);
            EmailField = FindViewById<EditText>(Resource.Id.emailInput);
            PasswordField = FindViewById<EditText>(Resource.Id.passwordInput);
            SignInButton = FindViewById<Button>(Resource.Id.button_signIn);
            SignUpButton = FindViewById<Button>(Resource.Id.button_signUp_Back);

            ForgotYourPassword = FindViewById<Button>(Resource.Id.forgotPassword);

			PasswordField.TransformationMethod = new PasswordTransformationMethod();



			// Pressing Enter in the password field signs in like the button does. Other keys and
			// key-up events are marked unhandled so the field still receives typing.
			PasswordField.KeyPress += (object sender, View.KeyEventArgs _event) =>
			{
				if (_event.Event.Action == KeyEventActions.Down && _event.KeyCode == Keycode.Enter)
				{
					SignInButton.Enabled = false;
					// SignIn is async void and returns at its first await. The button is therefore
					// re-enabled before the sign-in has finished.
					SignIn();
					SignInButton.Enabled = true;
				}
				else
				{
					_event.Handled = false;
				}

			};
            ForgotYourPassword.Click += (object sender, EventArgs e) =>
            {
                Intent intent = new Intent(this, typeof(ForgotPW));

                // Request code 0 is what OnActivityResult checks to show the reset-email
                // confirmation.
                StartActivityForResult(intent, 0);
            };
            SignUpButton.Click += (object sender, EventArgs e) =>
            {
                StartActivity(new Intent(this, typeof(ShowRegistrationWebViewActivity)));
            };
            SignInButton.Click += (object sender, EventArgs e) =>
            {
				var button = (sender as Button);
				button.Enabled = false;
				SignIn();
				button.Enabled = true;
            };

            // Records that the sign-in page was shown.
            Utilities.RecordRegistration(this, Utilities.VelsavoMobileBrowserActionCode.MicroSignInPageLand);
        }

        private  void ShowLoginFailureResult(string errorMessage)
        {
            var alert = new AlertDialog.Builder(this).Create();
            alert.SetTitle(Resources.GetString(Resource.String.Login_failure));
            // Only this exact message from the server gets the specific text. Any other message,
            // including an empty one, gets the generic failure tip.
            if (errorMessage.Equals("Please sign in with velsavo account."))
            {
                alert.SetMessage(Resources.GetString(Resource.String.Pls_login_velsavo));
            }
            else {
                alert.SetMessage(Resources.GetString(Resource.String.Login_Failure_Tip));
            }

            alert.SetButton(Resources.GetString(Resource.String.Login_failure_tip_ok), (s, ev) => {
            });

            alert.Show();
        }

        async void SignIn()
        {
            // These buttons stay disabled while sign-in is in flight and are re-enabled once
            // SignIn reaches its end.
            SignUpButton.Enabled = false;
            ForgotYourPassword.Enabled = false;

            // startTime is compared with DateTime.Now to report how long the sign-in request took.
            DateTime startTime = DateTime.Now;

            // The user number stored by an earlier sign-in, or 0 when none exists, is used only
            // for performance tracking.
            int visitorUserNumber = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);
			LoginHandlerResult loginResult;

			try
			{
				// A WebException turns into a null result, which later shows the generic failure
				// alert. Other exceptions are not caught here.
				loginResult =
				await new SignInValidation().validate(EmailField.Text, PasswordField.Text, MainActivity.authentication);
			}
			catch (WebException e)
			{
				System.Console.WriteLine("SignInActivity: " + e.Message);
				StatsTracker.TrackAppPerformance(visitorUserNumber, StatsTracker.LoadingActivityType.MobileSigningInFailure, startTime, DateTime.Now);
				loginResult = null;
			}

            StatsTracker.TrackAppPerformance(visitorUserNumber, StatsTracker.LoadingActivityType.MobileSigningInSuccess, startTime, DateTime.Now);

            // There are three outcomes: a successful validation, a rejection carrying a server
            // error message, and a null result after a network failure.
            if (loginResult != null && loginResult.success)
            {
                // Account state is written to the "MyApp" preferences. WELCOMEPAGE holds the
                // influencer flag, and FirstTimeLaunch is cleared.
                ISharedPreferencesEditor editor = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).Edit();
                editor.PutBoolean("SignedIn", true);
                editor.PutInt("UserNumber", loginResult.status.user);
                editor.PutString("FormCode", loginResult.status.formCode);
                editor.PutString("Email", EmailField.Text);
				editor.PutBoolean("WELCOMEPAGE", loginResult.isInfluencer);
                editor.PutBoolean("AccountInfoMissing", loginResult.accountInfoMissing);
                editor.PutBoolean("FirstTimeLaunch", false);
                // Apply updates the in-memory preferences at once. RetrieveRegistrationTask,
                // started below, therefore reads the new UserNumber.
                editor.Apply();

                MainActivity.UpdateCookie();
                // This runs after UpdateCookie so that WebDataRequest shares the cookie container
                // of the signed-in authentication object.
                WebDataRequest.cookies = MainActivity.authentication.Cookies;

                PreferenceManager.GetDefaultSharedPreferences(this).Edit().PutInt("UserNumber", loginResult.status.user).Apply();

                // Token registration runs in the background and is not awaited.
                new RetrieveRegistrationTask(this).Execute();

                //WebView
                MobileProfileWebViewActivity.linkResult = await WebDataRequest.GetWebviewLinks();
                MobileCOTHandlerResponse mobileCOTHandlerResponse = new MobileCOTHandlerResponse();
                // The empty MobileCOTHandlerResponse is immediately replaced by the awaited
                // result.
                mobileCOTHandlerResponse = await WebDataRequest.GetMobileCOTAutoLoginURL("");

                // A returned auto-login URL is used as is. Otherwise the fixed default URL below
                // is used, with the same remaining steps.
                if (!string.IsNullOrEmpty(mobileCOTHandlerResponse.autoLoginCOTURL))
                {
                    MainActivity.FirstWebViewLoad = true;
                    MainActivity.AutoLoginCOTURL = mobileCOTHandlerResponse.autoLoginCOTURL;
                    PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().PutBoolean("SignedIn", true).Apply();
                    // GetUserInfo is awaited first so that UserID and the stored user number are
                    // in place before the web view opens.
                    await GetUserInfo();
                    // NewTask plus ClearTask replaces the whole task, so Back from the web view
                    // cannot return to sign-in.
                    StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                }
                else
                {
                    try
                    {
                        //in case the url is wrong or in case the webservice is unavailable, use the default link
                        string autoLoginCOTURL = "https://profile.example/Profile/TrustFlowInitialization.aspx";
                        MainActivity.FirstWebViewLoad = true;
                        MainActivity.AutoLoginCOTURL = autoLoginCOTURL;
                        PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().PutBoolean("SignedIn", true).Apply();
                        await GetUserInfo();
                        StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error("Velsavo.Android", ex.Message);
                        // Any exception while loading user info or opening the web view on the
                        // default URL ends in the generic failure alert.
                        ShowLoginFailureResult(string.Empty);
                    }
                }
            }
            else if (loginResult != null)
            {
                // The server rejected the credentials, so its error message decides which text the
                // alert shows.
                ShowLoginFailureResult(loginResult.errorMessage);
            }
            else
            {
                // A null result means the request failed with a WebException.
                ShowLoginFailureResult(string.Empty);
            }
            SignUpButton.Enabled = true;
            ForgotYourPassword.Enabled = true;
        }

        private async Task GetUserInfo()
        {
            // Fetches the profile news feed to learn the signed-in user's identifiers and saves
            // them to the default preferences when the call succeeds.
            FanFeedStoryListHandlerResult feedStories = await new WebDataRequestHandler().GetProfileNewsFeed();

            if (feedStories.success)
            {
                MobileProfileWebViewActivity.UserID = feedStories.profileUserInfo.userID;
                PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().PutInt("UserNumber", feedStories.profileUserInfo.userNumber).Apply();
                PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().PutString("UserID", feedStories.profileUserInfo.userID).Apply();
            }

            // The web view links are fetched again whether or not the feed call succeeded,
            // replacing the value SignIn stored earlier.
            MobileProfileWebViewActivity.linkResult = await WebDataRequest.GetWebviewLinks();
        }

        //after resetting password, go back to login
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Check which request we're responding to
            if (requestCode == 0)
            {
                // Make sure the request was successful
                if (resultCode == Result.Ok)
                {
                    var alert = new AlertDialog.Builder(this).Create();
                    alert.SetMessage(Resources.GetString(Resource.String.forgot_password_email_sent));
                    alert.SetButton(Resources.GetString(Resource.String.Login_failure_tip_ok), (s, ev) => {
                    });

                    alert.Show();
                }
            }
        }

        //used to hide keyboard
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Activity.OnTouchEvent receives only touches that no view consumed, so tapping empty
            // space hides the keyboard.
            InputMethodManager imm = (InputMethodManager)GetSystemService(Activity.InputMethodService);
            if (CurrentFocus != null)
                imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
            return base.OnTouchEvent(e);
        }

        public override void OnBackPressed()
        {
            Intent intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryHome);
            StartActivity(intent);
        }

        public async void CheckWebViewRedirect()
        {
            // Nothing happens unless the profile web view is marked open. The cached auto-login
            // URL is reused when present, otherwise a new one is requested.
            if (MobileProfileWebViewActivity.MobileCOTWebviewOpen)
            {
                if (!string.IsNullOrEmpty(MainActivity.AutoLoginCOTURL))
                {
                    StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                }
                else
                {
                    MobileCOTHandlerResponse mobileCOTHandlerResponse = new MobileCOTHandlerResponse();
                    mobileCOTHandlerResponse = await WebDataRequest.GetMobileCOTAutoLoginURL("");

                    // If the request returns no URL, the web view is not started and nothing is
                    // shown.
                    if (!string.IsNullOrEmpty(mobileCOTHandlerResponse.autoLoginCOTURL))
                    {
                        MainActivity.AutoLoginCOTURL = mobileCOTHandlerResponse.autoLoginCOTURL;
                        StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gets a GCM registration token off the UI thread, then uploads it for the signed-in user and
    /// stores it locally.
    /// </summary>
    public class RetrieveRegistrationTask : AsyncTask
    {
        readonly Activity context;
        readonly object locker = new object();
        string token = "";

        public RetrieveRegistrationTask(Activity context)
        {
            this.context = context;
        }

        override protected Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            try
            {
                lock (locker)
                {
                    //Register to GCM
                    var instanceID = InstanceID.GetInstance(context);
                    // GetToken makes a blocking network call, which is why it runs in
                    // DoInBackground. On failure the exception is only printed, token keeps its
                    // empty initial value, and OnPostExecute still runs with it.
                    token = instanceID.GetToken(Utilities.SENDER_ID, Android.Gms.Gcm.GoogleCloudMessaging.InstanceIdScope, null);


                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
            return true;
        }

        override protected void OnPostExecute(Java.Lang.Object result)
        {

            // This runs on the UI thread after DoInBackground, reading the token it set.
            ISharedPreferences preferences = context.Application.GetSharedPreferences("MyApp", FileCreationMode.Private);

            // SignIn writes UserNumber to "MyApp" before starting this task. With no stored number
            // the default 0 is sent.
            int userNumber = preferences.GetInt("UserNumber", 0);
            Utilities.UploadDeviceToken(Utilities.UploadDeviceTokenAction.Create, token, "", userNumber);

            preferences.Edit().PutString("DeviceToken", token).Apply();

            var versionName = PreferenceManager.GetDefaultSharedPreferences(context).GetString("AppVersion", "");
            // The device serial, the stored AppVersion (empty when unset) and the token are
            // reported together.
            WebDataRequest.SendPushNotificationStatusRecord(Build.Serial, versionName, token);
        }
    }
}
