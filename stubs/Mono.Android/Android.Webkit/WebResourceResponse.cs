// Stand-in for Android.Webkit.WebResourceResponse: a response a WebView got.
namespace Android.Webkit
{
	public class WebResourceResponse : Java.Lang.Object
	{
		internal WebResourceResponse (int statusCode)
		{
			StatusCode = statusCode;
		}

		public int StatusCode { get; }
	}
}
