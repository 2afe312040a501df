/*
 * Shows the page named by the "URL" extra in a WebView with JavaScript, pinch zoom and
 * GeneralWebViewClient handling navigation. A custom action bar with a back button finishes the
 * activity.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Android.App;
using Android.Content;
using Android.OS;

using Xamarin.Auth;

using Android.Gms;

using Android.Animation;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Webkit;
using Android.Widget;
using Java.Lang;
using Java.Util;
using Java.Text;

using Android.Views;
using Android.Net.Http;
using Android.Content.PM;

namespace Velsavo.NewAndroidApp
{
	[Activity (Label = "WebViewActivity")]			
	public class WebViewActivity : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			Title = "";
			SetContentView (Resource.Layout.WebView);
			var url = this.Intent.GetStringExtra("URL");
			var webView = FindViewById<WebView>(Resource.Id.webview);
			// Pinch zoom stays on while the on-screen zoom buttons are hidden; the initial scale
			// is 100 percent.
			webView.Settings.BuiltInZoomControls = true;
			webView.Settings.DisplayZoomControls = false;
			webView.SetInitialScale (100);
			webView.Settings.AllowContentAccess = true;
			webView.Settings.JavaScriptEnabled = true;
			webView.SetWebViewClient(new GeneralWebViewClient (this));
			webView.LoadUrl (url);

			// The custom action bar view is set before the back button is looked up, so a button
			// defined in BackTitleLayout can be found.
			ActionBar.SetCustomView(Resource.Layout.BackTitleLayout);
			ActionBar.SetDisplayShowCustomEnabled(true);
			Button goBackBtn = FindViewById<Button>(Resource.Id.backButton);
			goBackBtn.SetText(Resource.String.back);
			goBackBtn.Click += delegate {
				this.Finish();
			};
		}
	}
}
