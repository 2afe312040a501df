// Stand-in for Android.Net.Http.SslError: a TLS certificate error that a WebView reports.
namespace Android.Net.Http
{
	public class SslError : Java.Lang.Object
	{
		public SslError (int error, string url)
		{
			PrimaryError = error;
			Url = url;
		}

		public int PrimaryError { get; }
		public string Url { get; }
	}
}
