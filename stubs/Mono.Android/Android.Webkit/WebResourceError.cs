// Stand-in for Android.Webkit.WebResourceError: why a WebView's load failed.
namespace Android.Webkit
{
	public class WebResourceError : Java.Lang.Object
	{
		internal WebResourceError (string description)
		{
			Description = description;
		}

		public string Description { get; }
	}
}
