/*
 * Hosts a WebView that loads the URL passed in the starting intent and watches its navigation for
 * a custom-scheme link. OnCreate configures the view, adds the app version to the user agent,
 * clears cache and history, and then loads the page. From then on the nested client takes every
 * navigation. A link starting with the redirect prefix is parsed into query pairs, may start the
 * next screen, and closes this activity; any other link loads in the same view. The client's
 * callbacks share one progress dialog, which is created on the first resource load and dismissed
 * when a page finishes or an error arrives.
 */
namespace Velsavo.NewAndroidApp
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using Android.App;
    using Android.Content;
    using Android.Net;
    using Android.OS;
    using Android.Util;
    using Android.Views;
    using Android.Webkit;
    using Java.Security;

    [Activity(
        Label = "Earnings Web View Activity",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class EarningsWebViewActivity : Activity
    {
        private WebView webView;

        /// <summary>
        /// Keeps the owning activity so it can start other screens and finish it when a redirect
        /// link is followed; OnCreate creates one instance per activity.
        /// </summary>
        public class EarningsWebViewClient : WebViewClient
        {
            private const string RedirectUrl = "velsavo.com://home/?";
            private readonly Activity activity;
            /// <summary>
            /// Stays null until the first resource load. Nothing sets it back to null, so one
            /// dialog serves the client's whole life, and every dismiss below is skipped while it
            /// is still null.
            /// </summary>
            private ProgressDialog progress;

            public EarningsWebViewClient(Activity activity)
            {
                this.activity = activity;
            }

            public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
            {
                base.OnReceivedHttpError(view, request, errorResponse);
                // Only the numeric status is logged, e.g. "404", without the request URL.
                Log.Error("Velsavo.Android", errorResponse.StatusCode.ToString());
                // This callback can fire for a failed subresource as well as the main page, so the
                // dialog may close before the page itself finishes.
                if (this.progress != null)
                {
                    this.progress.Dismiss();
                }
            }

            public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
            {
                base.OnReceivedError(view, request, error);
                Log.Error("Velsavo.Android", error.Description);
                if (this.progress != null)
                {
                    this.progress.Dismiss();
                }
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                if (this.progress != null)
                {
                    this.progress.Dismiss();
                }
            }

            public override void OnLoadResource(WebView view, string url)
            {
                // OnLoadResource fires for every resource, so the null check keeps it to one
                // dialog. Making it non-cancelable stops the back key from dismissing it.
                if (this.progress == null)
                {
                    this.progress = Utilities.BuildProgressDialog(this.activity, "Loading...");
                    this.progress.SetCancelable(false);
                }
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // Both branches return true, so the WebView never loads a URL by itself; the other
                // branch loads the link explicitly in this same view.
                if (url.StartsWith(RedirectUrl, StringComparison.CurrentCultureIgnoreCase))
                {
                    // The redirect is handled before Finish, while the activity can still start
                    // others. The activity finishes even when the query yields nothing and no
                    // screen is started.
                    this.HandleRedirection(url);
                    this.activity.Finish();

                    return true;
                }
                else
                {
                    view.LoadUrl(url);
                    return true;
                }
            }

            private void HandleRedirection(string url)
            {
                var queries = ParseWebViewLink(url.Substring(url.IndexOf('?') + 1));

                if (queries.Count == 0)
                {
                    return;
                }

                // Values are compared exactly and case-sensitively, unlike the prefix. A missing
                // key or any other value starts nothing.
                if (queries.ContainsKey("Redirecting"))
                {
                    if (queries["Redirecting"] == "regFinished")
                    {
                        // The FromRegistration extra is a boolean true, not a string.
                        this.activity.StartActivity(
                            new Intent(this.activity, typeof(InviteSyncCoverPage)).PutExtra(
                                "FromRegistration",
                                true));
                    }

                    if (queries["Redirecting"] == "TrustFlow")
                    {
                        // ClearTop drops any activities stacked above an existing instance of the
                        // profile web view, and it reopens at the auto-login URL.
                        this.activity.StartActivity(
                            new Intent(this.activity, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask));
                    }
                }
            }

            /// <summary>
            /// Expects "key=value" pairs joined by '&amp;'. Only values are URL-decoded. A pair
            /// without '=' is skipped, and a repeated key keeps its last value.
            /// </summary>
            private static Dictionary<string, string> ParseWebViewLink(string url)
            {
                var queries = new Dictionary<string, string>();

                string[] array = url.Split('&');

                for (int i = 0; i < array.Length; i++)
                {
                    // A pair like "a=b=c" splits into three parts and keeps only "b". An empty
                    // query gives one empty part, which is skipped, so the dictionary comes back
                    // empty.
                    var split = array[i].Split('=');
                    if (split.Length < 2)
                    {
                        continue;
                    }

                    queries[split[0]] = WebUtility.UrlDecode(split[1]);
                }

                return queries;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The window feature has to be requested before SetContentView adds content; Android
            // throws if it comes later.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.TheWebPage);

            this.webView = this.FindViewById<WebView>(Resource.Id.webView1);

            // JavaScript is on and pinch zoom works, but the on-screen zoom buttons are hidden.
            // The wide viewport lets the page's viewport settings decide its width.
            this.webView.Settings.JavaScriptEnabled = true;
            this.webView.Settings.AllowContentAccess = true;
            this.webView.Settings.DisplayZoomControls = false;
            this.webView.Settings.BuiltInZoomControls = true;
            this.webView.Settings.UseWideViewPort = true;

            var currentContext = this.ApplicationContext;
            // Appends the app version name to the user agent, e.g. " VelsavoAndroid/2.1" for a
            // version name of "2.1".
            var versionName = currentContext.PackageManager.GetPackageInfo(currentContext.PackageName, 0).VersionName;
            this.webView.Settings.UserAgentString += " VelsavoAndroid/" + versionName;

            // The client is attached before LoadUrl so the first navigation already goes through
            // its callbacks.
            this.webView.SetWebViewClient(new EarningsWebViewClient(this));
            this.webView.SetWebChromeClient(new WebChromeClient());

            // If the intent carries no "URL" extra, this is null.
            var url = this.Intent.GetStringExtra("URL");

            // Passing true also removes disk-cached files, so together with the history and cookie
            // clearing the page loads without state from an earlier session.
            this.webView.ClearCache(true);
            this.webView.ClearHistory();
            Utilities.ClearCookies(this);
            this.webView.LoadUrl(url);
        }

        public override void OnBackPressed()
        {
            // Back never steps through WebView history; it always opens the profile web view at
            // the auto-login URL and closes this screen.
            this.StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra(@"URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask));
            this.Finish();
        }

        protected override void OnStop()
        {
            // This runs on every stop, not only on finish, so leaving this screen in any way
            // records FirstTimeLaunch as false. Apply writes asynchronously, and base.OnStop
            // follows it.
            var preferences = Android.App.Application.Context.GetSharedPreferences(
                "MyApp",
                FileCreationMode.Private);
            var prefEditor = preferences.Edit();
            prefEditor.PutBoolean("FirstTimeLaunch", false);
            prefEditor.Apply();
            base.OnStop();
        }
    }
}
