/*
 * Hosts a portrait, title-less WebView that loads a registration page and turns special in-page
 * links into app navigation. OnCreate configures the view, wipes cache, history and cookies, then
 * loads a URL taken from the launching intent, from saved preferences, or from a built-in default.
 * The nested client intercepts every navigation: token links may sign the user in and swap to a
 * target URL, a sign-in link opens SignInActivity, and a home link with Redirecting=regFinished
 * opens InviteSyncCoverPage. Back always leaves for SISUActivity, and stopping marks the first
 * launch as done.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net.Http;
using Android.OS;
using Android.Support.V4.App;
using Android.Webkit;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "Registration", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ShowRegistrationWebViewActivity : Activity
    {
        WebView webView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.aap_webview_registration);

            webView = FindViewById<WebView>(Resource.Id.myWebView);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            webView.Settings.AllowContentAccess = true;
            webView.Settings.DisplayZoomControls = false;
            webView.Settings.BuiltInZoomControls = true;

            var context = this.ApplicationContext;
            var version = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
            // Appends the installed app's version name to the browser's own agent string, so pages
            // can tell requests come from this app and which build.
            webView.Settings.UserAgentString += " VelsavoAndroid/" + version;

            webView.SetWebViewClient(new AAPWebViewClient(this));
            webView.SetWebChromeClient(new WebChromeClient());

            // Lookup order is intent extra "AAPUrl", then the stored preference of the same key,
            // then the literal default.
            var aapUrl = Intent.GetStringExtra("AAPUrl") ?? Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(this).GetString("AAPUrl", "https://secure.velsavo.com/Navigation/RegistrationWelcome.aspx?HostingMedium=3&Action=GlobalLoginSynchronization&NextAction=Entrance&Step=2&me=&skipredirect=1");
            // Cache, history and cookies are cleared before the load so the page starts with no
            // earlier session.
            webView.ClearCache(true);
            webView.ClearHistory();
            Utilities.ClearCookies(this);
            webView.LoadUrl(aapUrl);
        }

        public class AAPWebViewClient : WebViewClient
        {
            Activity activity;
            ProgressDialog progress;
            public AAPWebViewClient(Activity activity)
            {
                this.activity = activity;
            }

            public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
            {
                base.OnReceivedHttpError(view, request, errorResponse);
                Android.Util.Log.Error("Velsavo.Android", errorResponse.StatusCode.ToString());
            }

            public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
            {
                base.OnReceivedError(view, request, error);
                Android.Util.Log.Error("Velsavo.Android", error.Description);
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                if (progress != null)
                    progress.Dismiss();
            }

            /// <summary>
            /// The dialog is built only on the first resource load; the field stays set after
            /// OnPageFinished dismisses it, so it is made once per client instance.
            /// </summary>
            public override void OnLoadResource(WebView view, string url)
            {
                if (progress == null)
                {
                    progress = Utilities.BuildProgressDialog(activity, "Loading...");
                    progress.SetCancelable(false);
                }
            }

            /// <summary>
            /// The load is cancelled on any certificate error.
            /// </summary>
            public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
            {
                handler.Cancel();
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // The dots prefixed to both sides make the check pass only when the current host
                // equals the base name or is a subdomain of it; a host that merely ends in the
                // same letters fails.
                if (url.StartsWith("velsavo.com://webview/?"))
                {
                    // Only a page of the app's own site may sign in with a token.
                    if (!("." + Android.Net.Uri.Parse(view.Url ?? "").Host).EndsWith("." + MainActivity.BaseVelsavoURL))
                        return true;
                    url = GetWebViewLink(url);
                }
                // Every handled case returns true, so the WebView never follows these links by
                // itself.
                if (url.Contains("velsavo.com://signinpage/"))
                {
                    var intent = new Intent(activity, typeof(SignInActivity));
                    activity.StartActivity(intent);
                    return true;
                }
                if (url.StartsWith("velsavo.com://home/?"))
                {
                    HandleRedirection(url);
                    return true;
                }
                // This relative path is made absolute on the secure host before it is loaded.
                if (url.StartsWith("/PremiumBlogs/AccountSecurityPayPal.aspx?"))
                    url = "https://secure.velsavo.com" + url;
                view.LoadUrl(url);
                return true;
            }

            private string GetWebViewLink(string url)
            {
                Dictionary<string, string> urlQueryParams = ParseWebViewLink(url.Substring(url.IndexOf('?') + 1));
                if (urlQueryParams.Count == 0)
                {
                    return url;
                }

                if (urlQueryParams.ContainsKey("me"))
                {
                    System.Console.WriteLine("Me Token received");
                    MoreActivity.LogOutAccount();
                    Utilities.AutoSignIn(urlQueryParams["me"]);
                }

                System.Console.WriteLine("Web Url:" + urlQueryParams["url"]);
                return urlQueryParams["url"];
            }

            private void HandleRedirection(string url)
            {
                // Any other Redirecting value, or none, leaves the user on the current page.
                Dictionary<string, string> urlQueryParams = ParseWebViewLink(url.Substring(url.IndexOf('?') + 1));
                if (urlQueryParams.Count == 0)
                {
                    return;
                }

                if (urlQueryParams.ContainsKey("Redirecting") && urlQueryParams["Redirecting"] == "regFinished")
                {
                    activity.StartActivity(new Intent(activity, typeof(InviteSyncCoverPage)).PutExtra("FromRegistration", true));
                }
            }

            /// <summary>
            /// Splits on '&amp;' and then '='; parts without '=' are skipped, only the text after
            /// the first '=' up to any next '=' becomes the value, keys are not decoded, and a
            /// repeated key keeps its last value. An empty string gives an empty dictionary.
            /// </summary>
            private static Dictionary<string, string> ParseWebViewLink(string url)
            {
                var urlQueryParams = new Dictionary<string, string>();
                var paramStrList = url.Split('&');
                foreach (var param in paramStrList)
                {
                    var keyValuePair = param.Split('=');
                    if (keyValuePair.Length < 2)
                        continue;
                    urlQueryParams[keyValuePair[0]] = WebUtility.UrlDecode(keyValuePair[1]);
                }
                return urlQueryParams;
            }
        }
        /// <summary>
        /// Back leaves for SISUActivity and closes this screen instead of stepping back through
        /// WebView history.
        /// </summary>
        public override void OnBackPressed()
        {
            StartActivity(new Intent(this, typeof(SISUActivity)));
            Finish();
        }

        protected override void OnStop()
        {
            // Writes FirstTimeLaunch=false to the "MyApp" preferences every time the screen stops,
            // before the base call.
            Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).Edit().PutBoolean("FirstTimeLaunch", false).Apply();
            base.OnStop();
        }
    }
}
