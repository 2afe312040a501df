/*
 * Opens the page a push notification points to in a WebView, after checking that the signed-in
 * account matches the notification's user. OnCreate reads the intent extras and may sign out and
 * auto-sign-in. With no URL it routes to a default screen; otherwise LoadNotificationPage sends
 * custom-scheme links to RedirectNotificationURL, adds a server key code to cash-out links, or
 * asks the server for the detail URL and loads it. The nested WebViewClient intercepts every later
 * navigation: it handles profile and home scheme links, sign-out and close links, and stops long
 * redirect chains. settingType and settingText are static, so each launch overwrites them and they
 * outlive the instance.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Webkit;
using Android.Widget;


namespace Velsavo.NewAndroidApp {
    /// <summary>
    /// Exported is false, so other apps cannot launch this activity. Inside the app it can be
    /// started explicitly, or by the OPEN_MAIN_ACTIVITY action with the default category that
    /// implicit start intents need.
    /// </summary>
    [Activity(
        Label = "@string/app_name",
        ScreenOrientation = ScreenOrientation.Portrait,
        Exported = false
    )]
    [IntentFilter(
        new[] { "OPEN_MAIN_ACTIVITY" },
        Categories = new[] { "android.intent.category.DEFAULT" }
    )]
    public class PushNotificationWebViewActivity : Activity {
        private readonly string TAG = "PushNotificationWebViewActivity";

        // Set from the intent on every OnCreate; a missing extra gives an empty string, not null.
        public static string settingType;
        public static string settingText;
        private WebView webView;

        // Because this is async void, Android's lifecycle carries on at the first await, so
        // SetContentView and the page load may happen after OnCreate has returned.
        protected override async void OnCreate(Bundle savedInstanceState) {
            // A window feature must be requested before any content is set, so this comes before
            // base.OnCreate and SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            MainActivity.UpdateCookie();

            // Taken before sign-in and loading, so the quality stat at the end times the whole
            // flow.
            DateTime startTime = DateTime.Now;

            // Each missing extra is turned into an empty string, so later comparisons, the stats
            // call and StartsWith never see null.
            string initialURL = Intent.GetStringExtra("initialURL") ?? "";

            settingText = Intent.GetStringExtra("SettingText") ?? "";
            settingType = Intent.GetStringExtra("SettingType") ?? "";

            string c1 = Intent.GetStringExtra("c1") ?? "";
            string c2 = Intent.GetStringExtra("c2") ?? "";
            string net = Intent.GetStringExtra("net") ?? "";
            string qid = Intent.GetStringExtra("qid") ?? "";
            string userNum = Intent.GetStringExtra("UserNumber") ?? "";
            string me = Intent.GetStringExtra("me") ?? "";

            ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences(
                 "MyApp", FileCreationMode.Private);
            // Gives 0 when no user number has been stored.
            var userNo = sharedPreferences.GetInt("UserNumber", 0);

            // The account check is skipped for pages opened from inside the app. Otherwise, stored
            // 1234 with extra "1234" keeps the session, while a stored 0, or an extra of "" or
            // "5678", logs out and auto-signs in with the "me" extra.
            if (!Intent.GetBooleanExtra("IsFromNotificationPage", false)) {
                if (userNo == 0 || userNo.ToString() != userNum) {
                    MoreActivity.LogOutAccount();
                    await Utilities.AutoSignIn(me);
                }
            }

            // With no target page there is nothing to load. A signed-in user goes to the profile
            // web view on a cleared task; anyone else goes to SISUActivity. The early return skips
            // layout, stats and tracking.
            if (String.IsNullOrEmpty(initialURL)) {
                if (Utilities.UserIsSignedIn()) {
                    StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                } else {
                    StartActivity(new Intent(this, typeof(SISUActivity)));
                }
                Finish();
                return;
            }
            Log.Warn("VelsavoAndroid", initialURL);
            SetContentView(Resource.Layout.PushNotificationWebViewLayout);

            webView = FindViewById<WebView>(Resource.Id.PushNotificationWebView);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.AllowContentAccess = true;
            webView.Settings.DisplayZoomControls = false;
            webView.Settings.BuiltInZoomControls = true;

            // The client keeps this activity so it can start other activities and finish this one
            // while it handles navigation.
            webView.SetWebViewClient(new PushNotificaionWebViewClient(this));

            // Awaited so the stats below are sent only after the load path has run.
            await LoadNotificationPage(initialURL);

            // Only real push opens are counted. SendNotificationStats is not awaited, so the
            // tracking call below does not wait for it.
            if (!Intent.GetBooleanExtra("IsFromNotificationPage", false)) {
                SendNotificationStats(qid, userNum, settingType, net, c1, c2);
            }

            // Runs on every path that gets past the early return and reports Success, with the
            // time since startTime and the qid.
            StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobilePushNotification, StatsTracker.MobileStatusCode.Success, startTime, qid);
        }

        // Walks back through the WebView history first. When no history is left, it opens
        // BalanceActivity for signed-in users or SISUActivity otherwise, then finishes.
        public override void OnBackPressed() {
            if (webView.CanGoBack()) {
                webView.GoBack();
                return;
            }
            if (Utilities.UserIsSignedIn()) {
                StartActivity(new Intent(this, typeof(BalanceActivity)));
            } else {
                StartActivity(new Intent(this, typeof(SISUActivity)));
            }
            Finish();
            base.OnBackPressed();
        }

        // Splitting on '?' turns "a/b?x=1" into ["a/b", "x=1"]. Only the first two parts are used.
        private async Task LoadNotificationPage(string initialURL) {
            string[] partialUrls = initialURL.Split('?');

            // RedirectNotificationURL returns void, so the log line below runs as soon as its
            // first await yields, not after the redirect ends.
            if (initialURL.StartsWith("velsavo.com:", StringComparison.Ordinal)) {
                RedirectNotificationURL(initialURL);
                Log.Warn("VelsavoAndroid", "Redirection Complete");
            } else if (Intent.GetBooleanExtra("IsFromNotificationPage", false)) {
                webView.LoadUrl(initialURL);
            } else {
                // A cash-out link is rewritten with a key code. A null or empty result means the
                // rewrite failed, so the user is sent back and shown a toast.
                if (HasVelsavoCashOutURL(partialUrls)) {
                    initialURL = await GetCashOutURL(partialUrls);
                    if (string.IsNullOrEmpty(initialURL)) {
                        OnBackPressed();
                        Toast.MakeText(this, "Cash Out Url has invalid format", ToastLength.Short).Show();
                        return;
                    }
                }

                // On success the server returns the page to show in Message. An empty Message is
                // set to "" so LoadUrl always gets a string.
                var result = await WebDataRequest.GetDetailURL(initialURL);

                if (result.Success) {
                    result.Message = String.IsNullOrEmpty(result.Message)? "" : result.Message;

                    Log.Warn("Velsavo.Android", "New URL: " + result.Message);

                    webView.LoadUrl(result.Message);
                } else {
                    Log.Warn("Velsavo.Android", "result.Message: " + result.Message);
                    OnBackPressed();
                }

            }
        }

        // Every failure is caught and only logged, so a stats error never reaches the page or the
        // caller.
        private async void SendNotificationStats(string qid, string userNum, string type, string net, string c1, string c2) {
            try {
                WebDataRequestHandler handler = new WebDataRequestHandler();

                await handler.TrackPushNotificationStats(qid, userNum, type, net, c1, c2, MainActivity.authentication);
            } catch (Exception ex) {
                Log.Debug(TAG, ex.Message);
            }
        }

        // Handles custom-scheme links. With no query the user goes to the default screen.
        // Otherwise the query is parsed and a profile or home link is opened, and the activity
        // finishes after that step is awaited.
        protected async void RedirectNotificationURL(string url) {
            string[] partialUrls = url.Split('?');

            if (PushNotificaionWebViewClient.HasRedirectionURL(partialUrls)) {
                var parameters = new NameValueCollection();

                if (partialUrls.Length == 1) {
                    if (Utilities.UserIsSignedIn()) {
                        StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                    } else {
                        StartActivity(new Intent(this, typeof(SISUActivity)));
                    }
                    Finish();
                    return;
                }

                // Pairs without '=' are skipped and keys and values are URL-decoded. Split('=')
                // keeps only the text before a second '=', so "a=b=c" stores a = b.
                foreach (var parameter in partialUrls[1].Split('&')) {
                    var splittedParameter = parameter.Split('=');
                    if (splittedParameter.Length < 2)
                        continue;
                    parameters.Add(WebUtility.UrlDecode(splittedParameter[0]), WebUtility.UrlDecode(splittedParameter[1]));
                }

                if (partialUrls[0] == PushNotificaionWebViewClient.ProfilePageUrl) {
                    // TryParse leaves userNo at 0 when the parameter is missing or is not a
                    // number.
                    int userNo;
                    int.TryParse(parameters["userNo"], out userNo);

                    await TrustFlowUtility.RedirectToUserProfilePage(this, userNo);
                    Finish();
                }

                if (partialUrls[0] == PushNotificaionWebViewClient.HomePageUrl) {
                    Log.Warn("VelsavoAndroid", "Parse home case");
                    await Utilities.LoadHomeScheme(parameters, this);
                    Log.Warn("VelsavoAndroid", "Home case complete");
                    Finish();
                }


            }
        }

        // Returns false when the URL has no '?'. Otherwise the marker may appear either before or
        // after the '?'.
        private static bool HasVelsavoCashOutURL(string[] partialUrls) {
            if (partialUrls == null || partialUrls.Length == 0 || partialUrls.Length == 1)
                return false;

            return partialUrls[0].Contains("VelsavoCashOut") || partialUrls[1].Contains("VelsavoCashOut");
        }

        // Builds the cash-out URL with a key code. If "me" is given, the account is switched
        // first. A device ID is required, and it is sent as both ID arguments together with the
        // stored AppVersion ("" if unset). Returns null when there is no device ID or the request
        // fails.
        private async Task<string> GetCashOutURL(string[] partialUrls) {
            var parameters = new NameValueCollection();
            foreach (var parameter in partialUrls[1].Split('&')) {
                var splittedParameter = parameter.Split('=');
                if (splittedParameter.Length < 2)
                    continue;
                parameters.Add(WebUtility.UrlDecode(splittedParameter[0]), WebUtility.UrlDecode(splittedParameter[1]));
            }

            if (!string.IsNullOrEmpty(parameters["me"])) {
                MoreActivity.LogOutAccount();
                await Utilities.AutoSignIn(parameters["me"]);
            }

            string deviceID = Utilities.GetDeviceID(this);
            if (string.IsNullOrEmpty(deviceID))
                return null;

            string currentAppVersion = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(this).GetString("AppVersion", "");
            var result = await new WebDataRequestHandler().GetMobileCashOutKeyCode(deviceID, deviceID, currentAppVersion, MainActivity.authentication);
            if (result.Success && !string.IsNullOrEmpty(result.Message)) {
                // When opg is present, KeyCode is added inside the opg value before it is encoded,
                // so it travels inside opg. The URL is rebuilt from only lit, me, fan, opg and
                // redirect; any other query parameters are dropped, and missing ones are written
                // with empty values.
                if (!string.IsNullOrEmpty(parameters["opg"])) {
                    parameters["opg"] += "&KeyCode=" + WebUtility.UrlEncode(result.Message);

                    var urlBuilder = new StringBuilder(partialUrls[0] + "?");
                    urlBuilder.Append("lit=" + WebUtility.UrlEncode(parameters["lit"]))
                        .Append("&me=" + WebUtility.UrlEncode(parameters["me"]))
                        .Append("&fan=" + WebUtility.UrlEncode(parameters["fan"]))
                        .Append("&opg=" + WebUtility.UrlEncode(parameters["opg"]))
                        .Append("&redirect=" + WebUtility.UrlEncode(parameters["redirect"]));

                    return urlBuilder.ToString();
                } else {
                    if (partialUrls.Length < 2)
                        return null;

                    // Without opg, KeyCode is appended to the original, undecoded query string,
                    // and every existing parameter is kept.
                    partialUrls[1] += "&KeyCode=" + WebUtility.UrlEncode(result.Message);
                    return partialUrls[0] + "?" + partialUrls[1];
                }

            }

            return null;
        }

        // Keeps every navigation inside app-controlled routing rather than letting the WebView
        // follow links on its own.
        public class PushNotificaionWebViewClient : WebViewClient {
            public const string ProfilePageUrl = "velsavo.com://profile/";
            public const string HomePageUrl = "velsavo.com://home/";

            private readonly Activity context;

            private ProgressDialog progress;

            /// <summary>
            /// Counts intercepted navigations since the last finished page. OnPageFinished resets
            /// it to 0.
            /// </summary>
            private int pageRedirectionCounter;

            public PushNotificaionWebViewClient(Activity context) {
                this.context = context;
                pageRedirectionCounter = 0;
            }

            public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse) {
                base.OnReceivedHttpError(view, request, errorResponse);

                Log.Debug("Velsavo.Android", errorResponse.StatusCode.ToString());
            }

            public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) {
                base.OnReceivedError(view, request, error);

                Log.Debug("Velsavo.Android", error.Description);
            }

            /// <summary>
            /// A finished page ends the redirect chain, so the counter restarts and any loading
            /// dialog is dismissed.
            /// </summary>
            public override void OnPageFinished(WebView view, string url) {
                base.OnPageFinished(view, url);
                pageRedirectionCounter = 0;
                if (progress != null) {
                    progress.Dismiss();
                }
            }

            public override void OnLoadResource(WebView view, string url) {
                if (progress != null) {
                    progress = Utilities.BuildProgressDialog(context, "Loading...");
                    progress.SetCancelable(false);
                }
            }

            /// <summary>
            /// Always returns true, so the WebView never navigates on its own; ordinary URLs are
            /// loaded with view.LoadUrl. Five hops without a finished page are allowed, and the
            /// sixth sends the user to the default screen.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url) {
                Log.Warn("Velsavo.Android", url);
                var partialUrls = url.Split('?');
                pageRedirectionCounter += 1;
                if (pageRedirectionCounter > 5) {
                    RedirectToDefaultActivity();
                    context.Finish();
                    return true;
                }
                if (HasRedirectionURL(partialUrls)) {
                    var parameters = new NameValueCollection();

                    if (partialUrls.Length == 1) {
                        RedirectToDefaultActivity();
                        context.Finish();
                        return true;
                    }

                    foreach (var parameter in partialUrls[1].Split('&')) {
                        var splittedParameter = parameter.Split('=');
                        if (splittedParameter.Length < 2)
                            continue;
                        parameters.Add(WebUtility.UrlDecode(splittedParameter[0]), WebUtility.UrlDecode(splittedParameter[1]));
                    }

                    // rdrcToProfile is not awaited, so Finish is called without waiting for the
                    // profile redirect.
                    if (partialUrls[0] == ProfilePageUrl) {
                        int userNo; 
                        int.TryParse(parameters["userNo"], out userNo);

                        rdrcToProfile(context, userNo);
                        context.Finish();
                        return true;
                    }
                    // The home case has no return of its own and reaches the final return true.
                    if (partialUrls[0] == HomePageUrl) {
                        Utilities.LoadHomeScheme(parameters, context);
                        context.Finish();
                    }
                } else if (HasSignOutURL(partialUrls)) {
                    MoreActivity.LogOutAccount();
                    context.StartActivity(new Intent(context, typeof(SignInActivity)));
                    context.Finish();
                } else if (HasClosePageURL(partialUrls)) {
                    context.StartActivity(new Intent(context, typeof(BalanceActivity)));
                    context.Finish();
                } else {
                    view.LoadUrl(url);
                }


                return true;
            }

            public async void rdrcToProfile(Activity act, int userno) {
                await TrustFlowUtility.RedirectToUserProfilePage(act, userno);
            }

            /// <summary>
            /// Requires the part before '?' to equal one of the two scheme constants exactly. The
            /// activity uses it too.
            /// </summary>
            public static bool HasRedirectionURL(string[] partialUrls) {
                if (partialUrls == null || partialUrls.Length == 0)
                    return false;

                return partialUrls[0] == ProfilePageUrl || partialUrls[0] == HomePageUrl;
            }

            private static bool HasSignOutURL(string[] partialUrls) {
                if (partialUrls == null || partialUrls.Length == 0 || partialUrls.Length == 1)
                    return false;

                return partialUrls[1].Contains("SignOut");
            }

            private static bool HasClosePageURL(string[] partialUrls) {
                if (partialUrls == null || partialUrls.Length == 0 || partialUrls.Length == 1)
                    return false;

                return partialUrls[1].Contains("Close");
            }

            /// <summary>
            /// Uses the same routing as OnCreate's no-URL case, but leaves finishing the activity
            /// to the caller.
            /// </summary>
            private void RedirectToDefaultActivity() {
                if (Utilities.UserIsSignedIn()) {
                    context.StartActivity(new Intent(context, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                } else {
                    context.StartActivity(new Intent(context, typeof(SISUActivity)));
                }
            }
        }
    }
}
