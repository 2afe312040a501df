/*
 * Landscape activity that plays a video page inside a WebView with JavaScript and plugins on. The
 * address comes from the "VideoURL" extra, or a fixed playlist page when it is missing.
 * VidoeWebViewClient shows the progress bar while pages load. On back, the page is blanked, and
 * when the activity was opened with isNotification it first relaunches
 * MobileProfileWebViewActivity as a fresh task.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Graphics;
using Android.Widget;
using Android.Runtime;

using Java.Lang;
using Java.Lang.Reflect;

using Encoding = System.Text.Encoding;

using Android.Content.PM;
using Android.Webkit;
using Android.Util;
using Android.Views;
using Android.Net.Http;

namespace Velsavo.NewAndroidApp
{
    [Activity (Label = "VideoPlayerActivity",ScreenOrientation=ScreenOrientation.Landscape)]			
	public class VideoPlayerActivity : Activity
	{
		private WebView web_view;
		private ProgressBar pb;
		private bool isNotification;

		protected override void OnCreate (Bundle bundle)
		{
		    this.RequestWindowFeature (WindowFeatures.NoTitle); 
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.AndroidVideoPlayerActivity);
			pb = FindViewById<ProgressBar> (Resource.Id.progressBar);
			web_view = FindViewById<WebView> (Resource.Id.videoPlayer);
			web_view.Settings.DisplayZoomControls = true;
			web_view.Settings.JavaScriptEnabled = true;
			web_view.Settings.JavaScriptCanOpenWindowsAutomatically = true;
			web_view.Settings.LoadWithOverviewMode = true;
			web_view.Settings.UseWideViewPort = true;
			web_view.SetWebChromeClient (new WebChromeClient ());
			web_view.Settings.SetPluginState (WebSettings.PluginState.On);
			web_view.SetWebViewClient (new VidoeWebViewClient (this, pb));
			// ?? only covers a missing or null extra; an empty string is still loaded.
			var url = this.Intent.GetStringExtra("VideoURL") ?? "http://www.videocenter.example/VideoCenter/VideoPlaylist.aspx?Topic=1";
			this.isNotification=this.Intent.GetBooleanExtra ("isNotification", false);
        
			web_view.LoadUrl (url);
		}

		protected override void OnPause() 
		{
			base.OnPause();
			// WebView.onPause is called through Java reflection; any failure is only logged under
			// the tag "Exception", so pausing never stops the activity from pausing.
			try
			{
				Java.Lang.Class.ForName(
					"android.webkit.WebView").GetMethod ("onPause", (global::Java.Lang.Class[])null).Invoke(this.web_view, (global::Java.Lang.Object[])null);
			}
			catch (System.Exception e)
			{
				Android.Util.Log.Debug ("Exception", e.Message);
			}
		}
		protected override void OnResume()
		{
			base.OnResume();
			this.web_view.OnResume();
		}
		public override void OnBackPressed ()
		{
			// Loading a blank page replaces the video page so playback does not continue while the
			// activity closes.
			this.web_view.LoadUrl ("about:blank");
			if (isNotification) {
				// ClearTask with NewTask empties the back stack, so the profile page becomes the
				// only screen.
				var intent = new Intent (this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
				this.StartActivity(intent);
			}   
			this.Finish ();
		}
	}
}
