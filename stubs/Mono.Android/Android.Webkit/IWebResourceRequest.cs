// Stand-in for Android.Webkit.IWebResourceRequest: a request a WebView made.
namespace Android.Webkit
{
	public interface IWebResourceRequest : Android.Runtime.IJavaObject
	{
		Android.Net.Uri Url { get; }
	}
}
