/*
 * Shows a web page in a WebView, taking the address from the "URL" intent extra, with JavaScript
 * and pinch zoom turned on; a back button in a custom action bar closes the screen. A separate
 * WebViewClient subclass can hold a progress dialog built from an activity, and it dismisses that
 * dialog when a page finishes loading or when an HTTP or network error is reported.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	[Activity (Label="GeneralWebViewActivity", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class GeneralWebViewActivity : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			this.Title = "";
			SetContentView (Resource.Layout.GeneralWebView);

			String urlString = Intent.GetStringExtra ("URL");
			WebView webView = FindViewById<WebView> (Resource.Id.generalWebView);
			webView.Settings.BuiltInZoomControls = true;
			// Pinch-to-zoom gestures stay active while the on-screen zoom buttons are hidden.
			webView.Settings.DisplayZoomControls = false;
			webView.Settings.AllowContentAccess = true;
			webView.Settings.JavaScriptEnabled = true;
			webView.Settings.LoadWithOverviewMode = true;
			webView.Settings.SetPluginState (WebSettings.PluginState.On);
			// Plain clients are attached here, so none of the progress-dialog handling of
			// GeneralWebViewClient below applies to this screen.
			webView.SetWebViewClient (new WebViewClient ());
			webView.SetWebChromeClient (new WebChromeClient ());
			webView.LoadUrl (urlString);

			ActionBar.SetCustomView (Resource.Layout.ProductListingSellProductActionBar);
			ActionBar.SetDisplayShowCustomEnabled(true);
			// The button is looked up only after SetCustomView, because it belongs to the custom
			// action bar layout and not to the content layout.
			Button btnCancel = FindViewById<Button> (Resource.Id.product_listing_sellproduct_cancel);
			btnCancel.SetText (Resource.String.back);
			btnCancel.Click += (sender, e) => 
			{
				Finish();
			};
		}
	}

	public class GeneralWebViewClient : WebViewClient
	{
		/// <summary>
		/// Stays null when no activity is passed to the constructor, which is why every callback
		/// checks it before dismissing.
		/// </summary>
		ProgressDialog progress;

		// In Case, I want to use Webview DIALOG
		public GeneralWebViewClient (Activity activity = null)
		{
			if(activity != null)
			{
				progress = Utilities.BuildProgressDialog(activity, "Loading...");
			}
		}

		public override void OnPageStarted (WebView view, string url, Android.Graphics.Bitmap favicon)
		{
			base.OnPageStarted (view, url, favicon);
		}

		public override void OnReceivedHttpError (Android.Webkit.WebView view, Android.Webkit.IWebResourceRequest request, Android.Webkit.WebResourceResponse errorResponse)
		{
			base.OnReceivedHttpError (view, request, errorResponse);
			Android.Util.Log.Debug("Network Error", errorResponse.StatusCode.ToString());
			if (progress != null)
			{
				progress.Dismiss();
			}
		}

		public override void OnReceivedError (Android.Webkit.WebView view, Android.Webkit.IWebResourceRequest request, Android.Webkit.WebResourceError error)
		{
			base.OnReceivedError (view, request, error);
			Android.Util.Log.Debug("Network Error", error.Description);
			if (progress != null)
			{
				progress.Dismiss();
			}
		}

		public override void OnPageFinished (WebView view, string url)
		{
			base.OnPageFinished (view, url);
			if (progress != null)
			{
				progress.Dismiss();
			}
		}
	}
}
