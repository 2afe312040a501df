// Stand-in for Android.Webkit.WebViewClient: what a WebView calls as a page loads; the app overrides it.
using Android.Graphics;
using Android.Net.Http;

namespace Android.Webkit
{
	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading (WebView view, string url) => false;

		public virtual void OnPageStarted (WebView view, string url, Bitmap favicon)
		{
		}

		public virtual void OnPageFinished (WebView view, string url)
		{
		}

		public virtual void OnLoadResource (WebView view, string url)
		{
		}

		public virtual void OnReceivedError (WebView view, IWebResourceRequest request, WebResourceError error)
		{
		}

		public virtual void OnReceivedHttpError (WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
		{
		}

		/// <summary>Android's default cancels the load.</summary>
		public virtual void OnReceivedSslError (WebView view, SslErrorHandler handler, SslError error)
		{
			handler.Cancel ();
		}
	}
}
