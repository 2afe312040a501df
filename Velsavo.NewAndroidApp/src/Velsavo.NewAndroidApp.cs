/*
 * Hosts a portrait web view under a custom action bar, and routes its links, file uploads and page
 * loads back into native screens. On creation the action bar icons are inflated and wired.
 * Permissions are requested, and the start page is chosen in this order: the intent's URL extra, a
 * cached auto-login URL, a fetched one, or a fixed profile page. The nested chrome client answers
 * the page's file inputs with a camera or document picker; OnActivityResult hands the result back
 * through the shared static mUploadMessage and App._file. The nested web view client shows a
 * loading dialog, sends links to outside hosts to an external viewer, opens native activities for
 * known paths, and adds device details to shipping pages. A sticky background service, its binder
 * and its connection, plus several byte- or int-backed enums, complete the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// SingleTask keeps one instance in its task, so OnCreate, and with it the read of the URL
    /// extra, runs only when that instance is first created.
    /// </summary>
    [Android.App.ActivityAttribute(Label = "Mobile Web", LaunchMode = Android.Content.PM.LaunchMode.SingleTask, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.TrustFlowNavigation")]
    public class MobileProfileWebViewActivity : Activity
    {
        /// <summary>
        /// Request codes that OnActivityResult compares to tell a gallery pick (PickImageId) from a
        /// camera capture (TakePicId).
        /// </summary>
        public static readonly int PickImageId = 1000;
        public static readonly int TakePicId = 1001;
        /// <summary>
        /// All three are requested together in CheckPermissions, although that method's check looks
        /// only at camera and write storage.
        /// </summary>
        private readonly string[] PhotoPermission =
        {
            Android.Manifest.Permission.Camera,
            Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.WriteExternalStorage
        };
        /// <summary>
        /// Created in SetupWebView and also published to MainActivity.MobileCOTWebView, so other
        /// screens hold the same instance.
        /// </summary>
        private WebView webView;
        private MobileProfileWebViewActivity.MyChromeClient chrome;
        LayoutInflater inflator;
        TextView txtBack;
        TextView txtNext;
        ImageView imgCircleOfTrust;
        ImageView imgInboxMessage;
        ImageView imgInvite;
        ImageView imgBalance;
        ImageView imgMore;
        View actionBarView;
        /// <summary>
        /// Start URL resolved in SetupWebView; stays null or empty when no source supplies one, and
        /// then the fixed profile page is loaded.
        /// </summary>
        string COTURL;
        public static string UserID;
        /// <summary>
        /// Set by the web view client when it builds its loading dialog, so that OnDestroy can
        /// dismiss a dialog still showing.
        /// </summary>
        protected static ProgressDialog progressDiag;
        /// <summary>
        /// Pending file-input callback from the page, stored by the chooser delegate or by
        /// takePicture and consumed in OnActivityResult; it is static so the nested chrome client
        /// can assign it.
        /// </summary>
        protected static IValueCallback mUploadMessage;
        /// <summary>
        /// Read by the web view client when a success coach link is intercepted, for the coach
        /// number passed to ComposeMsgActivity.
        /// </summary>
        public static WebViewLinksResult linkResult;
        public static Java.Lang.Object imageObj;
        public static bool MobileCOTWebviewOpen;

        /// <summary>
        /// Selects which of the two toggle icons ToggleIcons shows as the current page.
        /// </summary>
        enum ButtonPressType
        {
            COTButton,
            BalanceButton
        }

        /// <summary>
        /// Static aliases to the circle and balance icons, assigned at the end of
        /// LoadCustomizeActionbar; ToggleIcons null-checks them so it does nothing if the bar
        /// failed to build.
        /// </summary>
        static ImageView toggleCircle;
        static ImageView toggleBank;

        /// <summary>
        /// Request code that OnRequestPermissionsResult matches before it inspects the grant
        /// results.
        /// </summary>
        const int RequestPermissionId = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Order matters: the action bar is built first so the icon fields exist, and the
            // content view is set before SetupWebView looks up the web view by id; called on the
            // UI thread, RunOnUiThread runs each block at once.
            RunOnUiThread(() =>
            {
                LoadCustomizeActionbar();

                SetContentView(Resource.Layout.MobileProfileWebView);
                CheckPermissions();
                SetupWebView();
            });
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Only steps back in web history; base is not called, so with no history left the press
        /// has no effect and the activity stays open.
        /// </summary>
        public override void OnBackPressed()
        {
            if (webView.CanGoBack())
            {
                webView.GoBack();
                return;
            }
        }

        /// <summary>
        /// Unhooks the click handlers added in LoadCustomizeActionbar and drops the view
        /// references; any exception, such as a null icon left by a failed action bar build, is
        /// logged rather than thrown.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                if (progressDiag != null && progressDiag.IsShowing)
                {
                    progressDiag.Dismiss();
                }
                imgMore.Click -= MoreHandler;
                imgCircleOfTrust.Click -= COTHandler;
                imgInboxMessage.Click -= InboxHandler;
                imgInvite.Click -= InviteHandler;
                imgBalance.Click -= BalanceHandler;

                imgMore = null;
                imgCircleOfTrust = null;
                imgInvite = null;
                imgBalance = null;
                imgInboxMessage = null;
                txtBack = null;
                txtNext = null;
                inflator = null;
                GC.Collect();
            }
            catch (Exception e)
            {
                Log.Error("Velsavo.Android", e.Message);
            }
        }

        /// <summary>
        /// Delivers the picker or camera outcome to mUploadMessage. A picked image becomes a
        /// one-element Uri array parsed from data.DataString, and a photo becomes the file Uri of
        /// App._file written by the camera. A cancel, missing data or any other request code sends
        /// null, so the page's file input is released.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == PickImageId)
            {
                if ((resultCode == Result.Ok) && (data != null))
                {
                    Java.Lang.Object result = null;
                    Android.Net.Uri[] uri = new Android.Net.Uri[] { Android.Net.Uri.Parse(data.DataString) };
                    if (uri != null)
                    {
                        result = uri;
                        mUploadMessage.OnReceiveValue(result);
                        mUploadMessage = null;
                    }
                    else
                    {
                        result = null;
                        mUploadMessage.OnReceiveValue(result);
                    }
                }
                else
                {
                    mUploadMessage.OnReceiveValue(null);
                }
            }
            else if (requestCode == TakePicId)
            {
                if (resultCode == Result.Ok)
                {
                    Android.Net.Uri[] files = new Android.Net.Uri[] { Android.Net.Uri.FromFile(App._file) };
                    if (files != null)
                    {
                        mUploadMessage.OnReceiveValue(files);
                        mUploadMessage = null;
                    }
                    else
                    {
                        mUploadMessage.OnReceiveValue(null);
                    }
                }
                else
                {
                    mUploadMessage.OnReceiveValue(null);
                }
            }
            else
            {
                mUploadMessage.OnReceiveValue(null);
            }
        }

        /// <summary>
        /// Runs as an async UI-thread block, so every step after the awaited auto-login request
        /// (web view settings, clients, and the load itself) runs only once that request has
        /// completed.
        /// </summary>
        private void SetupWebView()
        {
            RunOnUiThread(async () =>
            {
                // Marks the web view as open on both this activity's static flag and
                // TrustFlowProfilePageActivity's.
                TrustFlowProfilePageActivity.MobileCOTWebviewOpen = true;
                MobileCOTWebviewOpen = true;
                Title = "";
                webView = FindViewById<WebView>(Resource.Id.mobilWebview);

                // Try to get the response from navigation
                COTURL = Intent.GetStringExtra("URL");
                // Fallback order: the intent's URL extra, then MainActivity.AutoLoginCOTURL, then
                // a value fetched with an empty argument. A fetched value is cached on
                // MainActivity, and FirstWebViewLoad is set with it.
                if (string.IsNullOrEmpty(COTURL))
                {
                    if (!string.IsNullOrEmpty(MainActivity.AutoLoginCOTURL))
                    {
                        COTURL = MainActivity.AutoLoginCOTURL;
                    }
                    else
                    {
                        MobileCOTHandlerResponse j = await WebDataRequest.GetMobileCOTAutoLoginURL("");
                        if (!string.IsNullOrEmpty(j.autoLoginCOTURL))
                        {
                            MainActivity.FirstWebViewLoad = true;
                            MainActivity.AutoLoginCOTURL = COTURL = j.autoLoginCOTURL;
                        }
                    }
                }

                // SDK 18 and below get high render priority; SDK 19 and up use a hardware layer,
                // and older versions a software layer.
                if ((int)Android.OS.Build.VERSION.SdkInt <= 18)
                {
                    webView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
                }

                if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
                {
                    webView.SetLayerType(Android.Views.LayerType.Hardware, null);
                }
                else
                {
                    webView.SetLayerType(Android.Views.LayerType.Software, null);
                }

                // Document-path delegate for the chrome client: it stores the page callback and
                // opens a GET_CONTENT chooser limited to images; the acceptType intent and capture
                // string it receives are not used.
                chrome = new MobileProfileWebViewActivity.MyChromeClient(this, delegate (IValueCallback uploadMsg, Intent acceptType, string capture)
                {
                    mUploadMessage = uploadMsg;
                    Intent i = new Intent(Intent.ActionGetContent);
                    i.AddCategory(Intent.CategoryOpenable);
                    i.SetType("image/*");
                    StartActivityForResult(Intent.CreateChooser(i, "File Chooser"), PickImageId);
                });

                // NoCache makes every load go to the network instead of the web view cache.
                webView.Settings.CacheMode = CacheModes.NoCache;

                webView.Settings.SetPluginState(WebSettings.PluginState.On);
                webView.Settings.AllowUniversalAccessFromFileURLs = false;
                webView.Settings.JavaScriptEnabled = true;

                webView.Settings.AllowContentAccess = true;
                webView.Settings.DisplayZoomControls = false;
                webView.Settings.BuiltInZoomControls = true;
                webView.Settings.SetSupportZoom(true);
                webView.Settings.UseWideViewPort = true;
                webView.Settings.LoadWithOverviewMode = true;

                webView.Settings.DomStorageEnabled = true;
                webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;

                // Version appending
                Context context = ApplicationContext;
                string VersionCode = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;

                // Appends a marker and the package version name to the default agent string; for
                // version name 2.4, the agent ends in "/2.4", which lets the server identify the
                // app build.
                webView.Settings.UserAgentString += " VelsavoAndroid/" + VersionCode;
                webView.SetWebViewClient(new MobileProfileWebViewActivity.MobileProfileWebViewClient(this));
                webView.SetWebChromeClient(chrome);
                // Shares this web view with MainActivity through its static field.
                MainActivity.MobileCOTWebView = webView;

                // When none of the sources produced a URL, the fixed profile start page is loaded.
                var url = !string.IsNullOrEmpty(COTURL) ? COTURL : "https://profile.velsavo.com/Profile/TrustFlowInitialization.aspx";
                webView.LoadUrl(url);
            });
        }

        /// <summary>
        /// The icon for the page being shown gets its highlighted drawable and is disabled so a
        /// repeat tap does nothing, while the other icon is restored and enabled; the COT and
        /// Balance handlers call it before loading their page.
        /// </summary>
        void ToggleIcons(ButtonPressType button)
        {

            if (button == ButtonPressType.COTButton)
            {
                if (toggleBank != null)
                {
                    toggleBank.SetImageDrawable(Android.Support.V4.Content.ContextCompat.GetDrawable(this, Resource.Drawable.BankTap));
                    toggleBank.Enabled = true;
                }

                if (toggleCircle != null)
                {
                    toggleCircle.SetImageDrawable(Android.Support.V4.Content.ContextCompat.GetDrawable(this, Resource.Drawable.CircleIconTap));

                    toggleCircle.Enabled = false;
                }
            }
            else if (button == ButtonPressType.BalanceButton)
            {
                if (toggleBank != null)
                {
                    toggleBank.SetImageDrawable(Android.Support.V4.Content.ContextCompat.GetDrawable(this, Resource.Drawable.BankTapForward));
                    toggleBank.Enabled = false;
                }

                if (toggleCircle != null)
                {
                    toggleCircle.SetImageDrawable(Android.Support.V4.Content.ContextCompat.GetDrawable(this, Resource.Drawable.CircleTap));

                    toggleCircle.Enabled = true;
                }
            }

        }

        /// <summary>
        /// Loads the fixed profile start page rather than COTURL, so an auto-login URL is not
        /// reused here.
        /// </summary>
        void COTHandler(object sender, EventArgs e)
        {
            ToggleIcons(ButtonPressType.COTButton);
            webView.LoadUrl("https://profile.velsavo.com/Profile/TrustFlowInitialization.aspx");
        }

        void InboxHandler(object sender, EventArgs e)
        {
            StartActivity(new Intent(this, typeof(InboxMessageActivity)));
        }

        void InviteHandler(object sender, EventArgs e)
        {
            StartActivity(new Intent(this, typeof(InviteCoverPageActivity)));
        }

        /// <summary>
        /// Keeps the balance page inside this web view instead of opening BalanceActivity, which
        /// the web client uses for a different bank path.
        /// </summary>
        void BalanceHandler(object sender, EventArgs e)
        {
            ToggleIcons(ButtonPressType.BalanceButton);
            webView.LoadUrl("https://secure.velsavo.com/FBBank/Balance.aspx");
        }

        void MoreHandler(object sender, EventArgs e)
        {
            // The fromWebView extra tells MoreActivity it was opened from this screen.
            StartActivity(new Intent(this, typeof(MoreActivity)).PutExtra("fromWebView", true));
        }

        /// <summary>
        /// Replaces the title and home areas with an inflated custom view sized to match its
        /// parent, then wires the five icons. The circle icon starts highlighted because the start
        /// page is the profile, and the back and next texts are hidden. Any exception is logged,
        /// which can leave later fields null.
        /// </summary>
        void LoadCustomizeActionbar()
        {
            RunOnUiThread(() =>
            {
                try
                {
                    ActionBar.SetDisplayShowCustomEnabled(true);
                    ActionBar.SetDisplayShowHomeEnabled(false);
                    ActionBar.SetDisplayShowTitleEnabled(false);

                    inflator = (LayoutInflater)ApplicationContext.GetSystemService(Context.LayoutInflaterService);
                    actionBarView = inflator.Inflate(Resource.Layout.TrustFlowTitleLayout, null);

                    ActionBar.LayoutParams layout = new ActionBar.LayoutParams(ActionBar.LayoutParams.MatchParent, ActionBar.LayoutParams.MatchParent);

                    ActionBar.SetCustomView(actionBarView, layout);
                    txtBack = actionBarView.FindViewById<TextView>(Resource.Id.txtBack);
                    txtNext = actionBarView.FindViewById<TextView>(Resource.Id.txtNext);
                    imgCircleOfTrust = actionBarView.FindViewById<ImageView>(Resource.Id.imgCircleOfTrust);
                    imgInboxMessage = actionBarView.FindViewById<ImageView>(Resource.Id.imgMyMessage);
                    imgInvite = actionBarView.FindViewById<ImageView>(Resource.Id.imgInvite);
                    imgBalance = actionBarView.FindViewById<ImageView>(Resource.Id.imgYourBank);
                    imgMore = actionBarView.FindViewById<ImageView>(Resource.Id.imgMore);

                    imgCircleOfTrust.Click += COTHandler;
                    imgInboxMessage.Click += InboxHandler;
                    imgInvite.Click += InviteHandler;
                    imgBalance.Click += BalanceHandler;
                    imgMore.Click += MoreHandler;

                    imgCircleOfTrust.SetImageDrawable(Android.Support.V4.Content.ContextCompat.GetDrawable(this, Resource.Drawable.CircleIconTap));

                    txtBack.Visibility = ViewStates.Invisible;
                    txtNext.Visibility = ViewStates.Invisible;
                    // Assigned last, so if an earlier step throws, the toggle aliases keep their
                    // previous values.
                    toggleCircle = imgCircleOfTrust;
                    toggleBank = imgBalance;
                }
                catch (Exception e)
                {
                    Log.Error("Velsavo.Android", e.Message);
                }
            });
        }

        /// <summary>
        /// On a successful feed request, stores the user ID in the static UserID, which
        /// HandleRedirection compares against a link's "u" value. It also saves the user number and
        /// ID to the default shared preferences with separate editors.
        /// </summary>
        async System.Threading.Tasks.Task GetUserInfo()
        {
            FanFeedStoryListHandlerResult feedResult = await new WebDataRequestHandler().GetProfileNewsFeed();
            if (feedResult.success)
            {
                UserID = feedResult.profileUserInfo.userID;
                Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().PutInt("UserNumber", feedResult.profileUserInfo.userNumber).Apply();
                Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit().PutString("UserID", feedResult.profileUserInfo.userID).Apply();
            }
        }

        protected virtual Java.Lang.Object ParseResult(Result resultCode, Intent data)
        {
            // Casts the result code to int and lets the platform's FileChooserParams turn the
            // intent into the Uri array a file callback expects.
            return WebChromeClient.FileChooserParams.ParseResult((int)resultCode, data);
        }

        private void CheckPermissions()
        {
            //Some permissions require the app to have them requested and granted at run time. If the version is gte Marshmallow then permissions granted are required at runtime. 
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                //No Permissions on Manifest will crash app, Explicit check needed
                if ((CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage)
                     != Android.Content.PM.Permission.Granted)
                    || (CheckSelfPermission(Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted))
                {
                    // Requests all three photo permissions at once whenever either checked
                    // permission is missing.
                    RequestPermissions(PhotoPermission, RequestPermissionId);
                }
            }
        }

        /// <summary>
        /// Stops at the first denied permission: it shows a toast, reloads the web view and
        /// returns. If Reload throws, break leaves the loop and the method ends quietly; when every
        /// permission is granted, nothing happens.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, [Android.Runtime.GeneratedEnum] string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == RequestPermissionId)
            {
                foreach (Android.Content.PM.Permission permission in grantResults)
                {
                    if (permission == Android.Content.PM.Permission.Denied)
                    {
                        Toast.MakeText(this, "Permissions were denied. They are needed to post photos in the feed.", ToastLength.Short).Show();
                        try
                        {
                            webView.Reload();
                        }
                        catch
                        {
                            break;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Answers the page's file inputs with a two-button dialog; the camera path is handled
        /// here, and the document path goes to the delegate passed in by the activity.
        /// </summary>
        public class MyChromeClient : WebChromeClient
        {
            private Activity activity;
            private Action<IValueCallback, Intent, string> callback;

            public MyChromeClient(Activity activity, Action<IValueCallback, Intent, string> callback)
            {
                this.activity = activity;
                this.callback = callback;
            }

            /// <summary>
            /// Returning true tells the web view that the callback will be answered later, by the
            /// camera flow, the delegate or the cancel handler. "Camera" takes the positive button
            /// slot and "Documents" the neutral one.
            /// </summary>
            public override bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, WebChromeClient.FileChooserParams fileChooserParams)
            {
                base.OnShowFileChooser(webView, filePathCallback, fileChooserParams);

                AlertDialog.Builder builder;
                // From SDK 21 on, the dialog uses the platform's Material light alert theme.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                {
                    builder = new AlertDialog.Builder(activity, Android.Resource.Style.ThemeMaterialLightDialogAlert);
                }
                else
                {
                    builder = new AlertDialog.Builder(activity);
                }

                AlertDialog alert = builder.Create();
                alert.RequestWindowFeature((int)WindowFeatures.NoTitle);
                alert.SetMessage(activity.GetString(Resource.String.profile_picture_title));

                alert.SetButton("Camera", (c, ev) =>
                {
                    takePicture(filePathCallback);
                });

                alert.SetButton3("Documents", (c, ev) =>
                {
                    chooseFile(filePathCallback, fileChooserParams.CreateIntent(), fileChooserParams.Title);
                });
                // Back or an outside tap cancels the dialog; sending null then releases the page's
                // input instead of leaving it waiting.
                alert.CancelEvent += (c, ev) => filePathCallback.OnReceiveValue(null);

                alert.Show();

                return true;
            }

            protected bool chooseFile(IValueCallback filePathCallback, Intent intent, string title)
            {
                // Passes the chooser intent and title straight to the activity's delegate, which
                // builds its own image chooser.
                callback(filePathCallback, intent, title);
                return true;
            }

            /// <summary>
            /// Without a camera app, reports null to the page and returns false. Otherwise it
            /// prepares App._dir and stores the callback for OnActivityResult. It names a new file
            /// with a GUID, for example myPhoto_&lt;guid&gt;.jpg, and passes the file's Uri as
            /// EXTRA_OUTPUT so the camera writes there. CreateDirectoryForPictures must run first,
            /// because it sets App._dir.
            /// </summary>
            protected bool takePicture(IValueCallback filePathCallback)
            {
                if (IsThereAnAppToTakePictures())
                {
                    CreateDirectoryForPictures();
                }
                else
                {
                    filePathCallback.OnReceiveValue(null);
                    return false;
                }

                MobileProfileWebViewActivity.mUploadMessage = filePathCallback;
                Intent camera = new Intent(MediaStore.ActionImageCapture);
                App._file = new Java.IO.File(App._dir, String.Format("myPhoto_{0}.jpg", Guid.NewGuid()));
                camera.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(App._file));
                activity.StartActivityForResult(camera, TakePicId);

                return true;
            }

            private void CreateDirectoryForPictures()
            {
                // A fixed sub-folder under the shared Pictures directory; Mkdirs also creates any
                // missing parent folders.
                App._dir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "CameraAppDemo");
                if (!App._dir.Exists())
                {
                    App._dir.Mkdirs();
                }
            }

            private bool IsThereAnAppToTakePictures()
            {
                Intent intent = new Intent(MediaStore.ActionImageCapture);
                // MatchDefaultOnly counts only activities that accept the default category, which
                // is what StartActivityForResult will resolve to.
                var availableActivities = activity.PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
                return availableActivities != null && availableActivities.Count > 0;
            }

            /// <summary>
            /// Same conversion as the activity's ParseResult, through the platform's
            /// FileChooserParams.
            /// </summary>
            protected virtual Java.Lang.Object ParseResult(Result resultCode, Intent data)
            {
                return FileChooserParams.ParseResult((int)resultCode, data);
            }
        }

        /// <summary>
        /// Owns one loading dialog per client, built lazily on the first resource load, dismissed
        /// on page finish or on any error, and shared with the activity through progressDiag.
        /// </summary>
        public class MobileProfileWebViewClient : WebViewClient
        {
            private Activity activity;
            ProgressDialog progress;

            public MobileProfileWebViewClient(Activity activity)
            {
                this.activity = activity;
            }

            /// <summary>
            /// Logs the HTTP status code and dismisses the dialog so a failed page does not leave
            /// the screen blocked.
            /// </summary>
            public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
            {
                base.OnReceivedHttpError(view, request, errorResponse);
                Log.Error("Velsavo.Android", errorResponse.StatusCode.ToString());
                if (progress != null)
                {
                    progress.Dismiss();
                }

            }

            public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
            {
                base.OnReceivedError(view, request, error);
                Log.Error("Velsavo.Android", error.Description);
                if (progress != null)
                {
                    progress.Dismiss();
                }
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                if (progress != null)
                {
                    progress.Dismiss();
                }
            }


            /// <summary>
            /// Called for every resource; the null check means the dialog is built only once, and
            /// because progress is never cleared, later loads reuse that same instance. Build
            /// failures are swallowed.
            /// </summary>
            public override void OnLoadResource(WebView view, string url)
            {
                base.OnLoadResource(view, url);

                if (progress == null)
                {
                    try
                    {
                        progress = Utilities.BuildProgressDialog(activity, "Loading...");
                        progress.SetCancelable(false);
                        MobileProfileWebViewActivity.progressDiag = progress;
                    }
                    catch { }//keep moving on if try catch fails, just UX edge case
                }
            }


            /// <summary>
            /// Any URL containing "newcustomprofile", in any case, goes straight to
            /// HandleRedirection. Other URLs go first to an external viewer if their host is not
            /// allowed, and then through path checks where the first match wins. For example,
            /// ".../FBBank/Default.aspx" lowercases to match "fbbank/default.aspx" and opens
            /// BalanceActivity. A true result means the app has handled the link.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, String url)
            {
                base.ShouldOverrideUrlLoading(view, url);

                if (!url.ToLowerInvariant().Contains("newcustomprofile"))
                {
                    if (!EnsureVelsavoLink(url))
                    {
                        activity.StartActivity(new Intent(Intent.ActionView).SetData(Android.Net.Uri.Parse(url)));
                        return true;
                    }
                    //View redirection:
                    if (url.ToLowerInvariant().Contains("fanfeed/home.aspx"))
                    {
                        return HandleRedirection(url);
                    }
                    else if (url.ToLowerInvariant().Contains("fbbank/default.aspx"))
                    {
                        activity.StartActivity(new Intent(activity, typeof(BalanceActivity)));
                        return true;
                    }
                    else if (url.ToLowerInvariant().Contains("navigation/invitecontactsync.aspx"))
                    {
                        activity.StartActivity(new Intent(activity, typeof(InviteCoverPageActivity)));
                        return true;
                    }
                    else if (url.ToLowerInvariant().Contains("navigation/trustflowinvitation.aspx"))
                    {
                        activity.StartActivity(new Intent(activity, typeof(InviteCoverPageActivity)));
                        return true;
                    }
                    else if (url.ToLowerInvariant().Contains("premiumblogs/successcoach.aspx"))
                    {
                        //View top msg page with a welcome msg from success coach
                        activity.StartActivity(new Intent(activity, typeof(ComposeMsgActivity)).PutExtra("SuccessCoachNumber", linkResult.MySuccessCoachNumber).PutExtra("IsFromSSC", true));
                        return true;
                    }
                    else if (url.ToLowerInvariant().Contains("navigation/geolocationsettings.aspx"))
                    {
                        activity.StartActivity(new Intent(activity, typeof(TrustFlowGeoLocationPageActivity)));
                        return true;
                    }
                    else if (url.ToLowerInvariant().Contains("shippinglocation.aspx"))
                    {
                        // Shipping location pages are reloaded with device details appended rather
                        // than loaded as requested.
                        return HandleServicesSync(view, url);
                    }

                }
                else //for modified MobileProfile webView 
                {
                    return HandleRedirection(url);
                }

                // Unmatched allowed links are loaded explicitly into the same view, and false lets
                // the web view continue with the navigation.
                view.LoadUrl(url);
                return false;
            }

            /// <summary>
            /// Appends the URL-encoded device ID and platform=android, choosing '?' or '&amp;' by
            /// whether the URL already has key=value pairs. Without a '?', IndexOf gives -1 and
            /// Substring(0) parses the whole URL, which finds no pairs, so "?deviceID=" is used.
            /// With "?x=1" present, "&amp;deviceID=" is used. It returns true so the original URL
            /// is not loaded as well.
            /// </summary>
            private bool HandleServicesSync(WebView view, string url)
            {
                int indexOfParameters = url.IndexOf('?');

                var parsedValues = ParseWebViewLink(url.Substring(indexOfParameters + 1));
                if (parsedValues.Count == 0)
                {
                    url = url + "?deviceID=" + System.Net.WebUtility.UrlEncode(Utilities.GetDeviceID(activity)) + "&platform=android";
                }
                else
                {
                    url = url + "&deviceID=" + System.Net.WebUtility.UrlEncode(Utilities.GetDeviceID(activity)) + "&platform=android";

                }
                view.LoadUrl(url);
                return true;
            }

            /// <summary>
            /// Invite paths are checked first. A URL with no key=value pairs returns false so the
            /// web view loads it. Profile URLs open BugReportActivity for BugReport=1, or
            /// ProfileActivity when "u" equals the static UserID. Other URLs check SendFeedback and
            /// then ShowHomePage, but only one branch runs: "?SendFeedback=0&amp;ShowHomePage=1"
            /// returns false. Keys match case-sensitively.
            /// </summary>
            private bool HandleRedirection(string url)
            {
                if (TryFindEncodedLinkForRedirection(url))
                {
                    return true;
                }

                //View redirection:
                int indexOfParameters = url.IndexOf('?');
                var parsedValues = ParseWebViewLink(url.Substring(indexOfParameters + 1));
                if (parsedValues.Count == 0)
                {
                    return false;
                }
                if (url.ToLowerInvariant().Contains("newcustomprofile"))
                {
                    //Checking BugReport Value
                    if (parsedValues.ContainsKey("BugReport") && parsedValues["BugReport"] == "1")
                    {
                        //It's for report Bug
                        activity.StartActivity(new Intent(activity, typeof(BugReportActivity)));
                        return true;
                    }
                    else if (parsedValues.ContainsKey("u"))
                    {
                        var profileUserID = parsedValues["u"];

                        if (MobileProfileWebViewActivity.UserID == profileUserID)
                        {
                            activity.StartActivity(new Intent(activity, typeof(ProfileActivity)));
                            return true;
                        }
                    }
                }
                else if (parsedValues.ContainsKey("SendFeedback"))
                {
                    if (parsedValues["SendFeedback"] == "1")//Check if this is send feedback
                    {
                        activity.StartActivity(new Intent(activity, typeof(FeedbackActivity)));
                        return true;
                    }
                }
                else if (parsedValues.ContainsKey("ShowHomePage")
                    && parsedValues["ShowHomePage"] == "1")
                {
                    activity.StartActivity(new Intent(activity, typeof(NewsFeedActivity)));
                    return true;
                }
                return false;
            }


            /// <summary>
            /// An empty URL counts as allowed. A link whose scheme has no host part, such as a
            /// mailto or tel link, counts as outside and goes to the external viewer. Otherwise it
            /// matches the name strings on MainActivity against the second-to-last host label, then
            /// tries the three base URLs from MainActivity.
            /// </summary>
            private bool EnsureVelsavoLink(string url)
            {
                if (string.IsNullOrEmpty(url)) return true;

                var u = url.ToLowerInvariant();
                var host = Android.Net.Uri.Parse(url).Host;
                if (string.IsNullOrEmpty(host))
                {
                    return false;
                }
                host = host.ToLowerInvariant();
                // Takes the second-to-last host label: "shop.name.com" reversed is [com, name,
                // shop], and skipping one gives "name"; a single-label host yields null, which
                // matches neither name check.
                var domain = host.Split('.').Reverse().Skip(1).FirstOrDefault();

                // Check Velsavo URL
                if (domain == MainActivity.VelsavoNameString)
                {
                    return true;
                }

                // Check DraroLix URL
                if (domain == MainActivity.DraroLixNameString)
                {
                    return true;
                }

                // Check Base Velsavo URL
                if (MatchesBaseUrl(u, host, MainActivity.BaseVelsavoURL))
                {
                    return true;
                }

                // Check BaseDraroLix URL
                if (MatchesBaseUrl(u, host, MainActivity.BaseDraroLixURL))
                {
                    return true;
                }

                // Check BasePayPal URL
                if (MatchesBaseUrl(u, host, MainActivity.BasePayPalURL))
                {
                    return true;
                }

                return false;
            }

            private static bool MatchesBaseUrl(string url, string host, string baseUrl)
            {
                if (string.IsNullOrEmpty(baseUrl)) return false;
                var b = baseUrl.ToLowerInvariant();
                // A null or empty base never matches. Otherwise the lowercased base matches when
                // the whole URL starts with it, when the host equals it, or when the host is a
                // subdomain of it: "s.base.org" ends with ".base.org", but "xbase.org" fails
                // because the dot is required.
                return url.StartsWith(b, StringComparison.Ordinal) || host == b || host.EndsWith("." + b, StringComparison.Ordinal);
            }

            /// <summary>
            /// Splits on '&amp;' and then on '='. Pieces without '=' are skipped, values are
            /// URL-decoded but keys are not, and a later duplicate overwrites an earlier one. Text
            /// after a second '=' is dropped, so "x=1&amp;y&amp;x=2=3" gives {x:"2"}.
            /// </summary>
            private static Dictionary<string, string> ParseWebViewLink(string url)
            {
                Dictionary<string, string> queries = new Dictionary<string, string>();
                var content = url.Split(new char[] { '&' });
                foreach (var query in content)
                {
                    var fields = query.Split(new char[] { '=' });
                    if (fields.Length < 2)
                    {
                        continue;
                    }
                    queries[fields[0]] = System.Net.WebUtility.UrlDecode(fields[1]);
                }
                return queries;
            }

            /// <summary>
            /// Repeats the two invite path checks from ShouldOverrideUrlLoading, because
            /// "newcustomprofile" URLs reach HandleRedirection without passing through that chain.
            /// </summary>
            private bool TryFindEncodedLinkForRedirection(string url)
            {
                if (url.ToLowerInvariant().Contains("navigation/invitecontactsync.aspx"))
                {
                    activity.StartActivity(new Intent(activity, typeof(InviteCoverPageActivity)));
                    return true;
                }
                else if (url.ToLowerInvariant().Contains("navigation/trustflowinvitation.aspx"))
                {
                    activity.StartActivity(new Intent(activity, typeof(InviteCoverPageActivity)));
                    return true;
                }
                return false;
            }
        }
    }


    /// <summary>
    /// Static state shared between the camera flow and the activity: takePicture sets _file and
    /// CreateDirectoryForPictures sets _dir, and OnActivityResult reads _file back after the camera
    /// returns.
    /// </summary>
    public static class App
    {
        public static Java.IO.File _file;
        public static Java.IO.File _dir;
        public static Bitmap bitmap;
    }

    /// <summary>
    /// Each start records a fresh start time and launches another worker thread. Sticky asks the
    /// system to recreate the service if it is killed while started.
    /// </summary>
    [Service]
    public class BackgroundService : Service
    {
        DateTime startTime;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Log.Debug("BackgroundService", "BackgroundService started");

            startTime = DateTime.UtcNow;
            DoWork();

            return StartCommandResult.Sticky;
        }

        public void DoWork()
        {
            // Polls every 60 seconds until six hours have passed since startTime; started at time
            // T, the first check after T+6h ends the loop. Because OnStartCommand resets
            // startTime, a later start extends the wait for every running thread. The loop then
            // kills its own process.
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                while (DateTime.UtcNow.AddHours(-6) < startTime)
                {
                    Log.Debug("Background: ", "Sleeping....");
                    System.Threading.Thread.Sleep(60000);
                }
                Log.Debug("Background Service", "BackgroundService Ended....");
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                StopSelf();
            })).Start();
        }
        /// <summary>
        /// Bound clients receive a binder that wraps this service instance.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return new BackgroundServiceBinder(this);
        }
    }

    /// <summary>
    /// Lets a bound client in the same process reach the service object directly through
    /// GetBackgroundService.
    /// </summary>
    public class BackgroundServiceBinder : Binder
    {
        private readonly BackgroundService service;

        public BackgroundServiceBinder(BackgroundService service)
        {
            this.service = service;
        }

        public BackgroundService GetBackgroundService()
        {
            return service;
        }
    }
    /// <summary>
    /// On connect, stores the binder on MainActivity and sets isBound only if it is a
    /// BackgroundServiceBinder; any other binder is ignored. On disconnect, only isBound is
    /// cleared, and the binder field is left as it was.
    /// </summary>
    class BackgroundServiceConnection : Java.Lang.Object, IServiceConnection
    {
        readonly MainActivity activity;

        public BackgroundServiceConnection(MainActivity activity)
        {
            this.activity = activity;
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            if (service is BackgroundServiceBinder)
            {
                var serviceBinder = (BackgroundServiceBinder)service;
                activity.binder = serviceBinder;
                activity.isBound = true;
            }
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            activity.isBound = false;
        }
    }

    /// <summary>
    /// Byte-backed, so each value fits in a single byte when stored or serialized.
    /// </summary>
    public enum HighPriorityConversationReason : byte
    {
        None = 0,
        SuccessCoachClientSatisfactionRating = 1,
        Starred = 2,
    }

    /// <summary>
    /// Preserve(AllMembers) keeps every member from being removed by the Xamarin linker, and
    /// Serializable allows binary serialization.
    /// </summary>
    [Serializable()]
    [Android.Runtime.Preserve(AllMembers = true)]
    public enum FriendshipStatus : byte
    {
        NoAgreement = 0,
        MutualAgreement = 1,
        TargetAgreement = 2,
        ActorAgreement = 3
    }

    [Serializable()]
    [Android.Runtime.Preserve(AllMembers = true)]
    public enum FanFeedStorySummaryAttachmentType : byte
    {
        AlbumPhoto = 1
    }

    /// <summary>
    /// FromEmail shares the value 1 with ChatMessageFromEmailLink, so the two compare equal, and
    /// converting 1 to a name may give either one.
    /// </summary>
    public enum ConversationSource
    {
        Default = 0,
        ChatMessageFromEmailLink = 1,
        [Obsolete("Named poorly, use ChatMessageFromEmailLink")]
        FromEmail = 1,
        FromProfile = 2,
        WelcomeMessage = 3,
        SuccessCoachWelcomeMessage = 4,
        SuccessCoachNomination = 5,
        SuccessCoachExamPassMessage = 6,
        TestConversationMessage = 7,
        BranchMessage = 8,
        ProvideAuctionMessage = 9,
        FromChat = 10,
        FromEmail_HTML_NotReplyable = 11,
        FromEmail_HTML_Replyable = 12,
        FromEmail_XML_NotReplyable = 13,
        FromEmail_XML_Replyable = 14,
        SuccessCoachFeedback = 15,
        DefaultForwarded = 16,
        Delegate = 17,
        ZendeskToSubmitter = 18,
        ZendeskToClient = 19,
        DraroLixBilling_Replyable = 20,
    }

    public enum HistoryRowType
    {
        HistoryRow = 0,
        TimeStamp = 1,
    }

    /// <summary>
    /// Values are explicit, and 13 through 19 are not assigned, so new codes must not reuse
    /// existing numbers.
    /// </summary>
    public enum EmailSyncStatActionCode : int
    {
        WelcomePageLandSynced = 1,
        WelcomePageLandNonSynced = 2,
        ClickSeeWhosOnButtonSynced = 3,
        ClickSeeWhosOnButtonNonSynced = 4,
        ConfirmationPageLandSynced = 5,
        ConfirmationPageLandNonSynced = 6,
        ClickAddCircleTrustButtonSynced = 7,
        ClickAddCircleTrustButtonNonSynced = 8,
        OriginOfLandSynced = 9,
        OriginOfLandNonSynced = 10,
        TotalNumberOfContacts = 11,
        TotalNumberOfEmailsSent = 12,

        SyncInvitationLand = 20,
        SyncConfirmationLand = 21,
        SyncAttempt = 22,
        SyncAutoSuccess = 23,
        SyncManualSuccess = 24,
        SyncReversed = 25,
        SyncAnother = 26,
    }

    public enum DraroLixLocationType
    {
        Worldwide = 0,
        Country = 1,
        State = 2,
        City = 3,
        PostalCode = 4,
    }

    /// <summary>
    /// Implicit values run from 0 for DarkRed to 5 for Transparent, so reordering the names changes
    /// their numbers.
    /// </summary>
    public enum GaugeColor { DarkRed, LightRed, Yellow, LightGreen, DarkGreen, Transparent };
}
