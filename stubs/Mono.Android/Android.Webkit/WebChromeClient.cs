// Stand-in for Android.Webkit.WebChromeClient: what a WebView asks of the app's browser chrome (here, the file chooser).
using Android.Content;

namespace Android.Webkit
{
	public class WebChromeClient : Java.Lang.Object
	{
		public virtual bool OnShowFileChooser (WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;

		public abstract class FileChooserParams : Java.Lang.Object
		{
			public abstract string Title { get; }

			public abstract Intent CreateIntent ();

			/// <summary>The picked file's URI from a chooser's result, or null when nothing was picked.</summary>
			public static Android.Net.Uri[] ParseResult (int resultCode, Intent data) =>
				resultCode == -1 && data?.Data != null ? new [] { data.Data } : null;
		}
	}
}
