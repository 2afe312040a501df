/*
 * Twitter sign-in screen: tapping the Twitter image reads a consumer key and secret from the
 * "MyApp" shared preferences and runs an OAuth 1 login through Xamarin.Auth, while the text button
 * switches to SignInActivity. AuthHelper wraps the authenticator's Completed event in a Task so
 * DoMyTwitterAuth can await it. A returned account's token and secret are checked by
 * SignInValidation.checkInfluencerQualification; on success they are stored in the same
 * preferences and the activity closes, otherwise an alert is shown. Both controls are disabled
 * while the check runs and enabled again afterwards.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin.Auth;
using System.Threading.Tasks;
using Android.Webkit;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "TwitterAuthActivity")]
    public class TwitterAuthActivity : Activity
    {
        TextView SignInButton;
        ImageView useTwitter;

        protected override void OnCreate(Bundle bundle)
        {
            // RequestWindowFeature has to run before SetContentView adds content.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.TwitterAuth);

            useTwitter = FindViewById<ImageView>(Resource.Id.useTwitter);
            useTwitter.Click += delegate
            {
                ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);

                // Each value falls back to an empty string when it was never stored.
                var TwitterAppId = prefs.GetString("TwitterAppId", "");
                var TwitterAppSecret = prefs.GetString("TwitterAppSecret", "");
                var TwitterAppUrl = prefs.GetString("TwitterAppUrl", "");

                DoMyTwitterAuth (TwitterAppId, TwitterAppSecret);

            };

            SignInButton = FindViewById<TextView>(Resource.Id.signupButtonNew);
            SignInButton.Click += delegate
            {
                Intent i = new Intent (this, typeof(SignInActivity));
                StartActivity(i);
                this.Finish();
            };
        }

        /// <summary>
        /// Runs on the UI thread and resumes there after each await, so it updates views directly;
        /// being async void, its errors reach only its own catch blocks.
        /// </summary>
        async void DoMyTwitterAuth(string TwitterAppId, string TwitterAppSecret)
        {
            try
            {
                var account = await AuthHelper.OAuth1(this,
                    TwitterAppId,
                    TwitterAppSecret,
                    new Uri("https://api.twitter.com/oauth/request_token"),
                    new Uri("https://api.twitter.com/oauth/authorize"),
                    new Uri("https://api.twitter.com/oauth/access_token"),
                    new Uri("http://mobile.twitter.com"));
                
                // AuthHelper gives null when the user cancels or authentication fails; then only
                // the controls are enabled again.
                if (account != null)
                {
                    RelativeLayout pb = FindViewById<RelativeLayout>(Resource.Id.notificationPB);
                    pb.Visibility = ViewStates.Visible;
                    SignInButton.Enabled = false;
                    useTwitter.Enabled = false;

                    SignInValidation validationService = new SignInValidation();
                    try
                    {
                        var result = await validationService.checkInfluencerQualification(account.Properties["oauth_token"], account.Properties["oauth_token_secret"], MainActivity.authentication);
                        if (result.success == true)
                        {
                            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
                            var prefEditor = prefs.Edit();
                            prefEditor.PutString("TWITTERTOKEN", account.Properties["oauth_token"]);
                            prefEditor.PutString("SECRET", account.Properties["oauth_token_secret"]);
                            // Apply writes in the background; the token is kept under TWITTERTOKEN
                            // and the secret under SECRET.
                            prefEditor.Apply();
                            
                            Finish();
                        }
                        else
                        {
                            var dlgalert = new AlertDialog.Builder(this);
                            AlertDialog alert = dlgalert.Create();
                            alert.SetTitle(this.GetString(Resource.String.velsavo));
                            alert.SetMessage(this.GetString(Resource.String.loginErrors));
                            alert.SetCancelable(false);
                            alert.SetButton(this.GetString(Resource.String.signIn_close), (c, ev) =>
                                {
                                    // Ok button click task  
                                    alert.Cancel();
                                });
                            alert.Show();
                        }
                    }
                    catch (System.Net.WebException exception)
                    {
                        
                    }
                    // Reached after success, refusal or a WebException from the check; an
                    // exception caught by the outer catch skips it.
                    pb.Visibility = ViewStates.Invisible;
                }
                SignInButton.Enabled = true;
                useTwitter.Enabled = true;
            }
            catch (Exception ex)
            {

            }
        }

    }

    /// <summary>
    /// Turns Xamarin.Auth's event-based OAuth1Authenticator into an awaitable Task: the login UI is
    /// started as an activity and the task completes only when Completed fires.
    /// </summary>
    static class AuthHelper
    {
        public static Task<Account> OAuth1(Activity ac, string consumerKey, string consumerSecret,
            Uri requestTokenUrl, Uri authorizeUrl, Uri accessTokenUrl, Uri callbackUrl)
        {
            var tcs = new TaskCompletionSource<Account>();

            var auth = new OAuth1Authenticator(
                consumerKey,
                consumerSecret,
                requestTokenUrl,
                authorizeUrl,
                accessTokenUrl,
                callbackUrl);
            // With cancelling allowed, backing out raises Completed with IsAuthenticated false,
            // which yields null.
            auth.AllowCancel = true;

            auth.Completed += (sender, e) => {
                tcs.SetResult(e.IsAuthenticated ? e.Account : null);
            };

            var intent = auth.GetUI(ac);
            ac.StartActivity(intent);
            return tcs.Task;
        }
    }
}
