/*
 * WebViewClient that shows the given ProgressBar when a page starts loading and hides it when it
 * finishes, and keeps every navigated link inside the same WebView.
 */
using Android.Graphics;
using Java.Util;

using Android.OS;
using Android.Content;
using Android.Webkit;
using Android.Widget;
using Android.Views;
using Android.Net.Http;

namespace Velsavo.NewAndroidApp
{
	public class VidoeWebViewClient : WebViewClient
	{
		private Android.Widget.ProgressBar mProgressBar ;
		private Android.Content.Context cc;
		public VidoeWebViewClient(Android.Content.Context context, Android.Widget.ProgressBar pb):base()
		{
			this.cc = context;

			this.mProgressBar = pb;
		}

		public override void OnPageStarted(WebView view, string url, Bitmap favicon) 
		{
			base.OnPageStarted (view, url, favicon);

			mProgressBar.Visibility = ViewStates.Visible;

			// start showing the ProgressBar
		}

		public override void OnPageFinished(WebView view, string url)
		{
			base.OnPageFinished(view, url);

			mProgressBar.Visibility = ViewStates.Gone;

			// stop showing the ProgressBar
		}
		/// <summary>
		/// Loading the url here and returning true stops the system from handing the link to
		/// another app.
		/// </summary>
		public override bool ShouldOverrideUrlLoading(WebView view, string url)
		{

                view.LoadUrl(url);
                return true;


		}
	}
}
