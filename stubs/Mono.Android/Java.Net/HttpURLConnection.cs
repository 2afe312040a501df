// Stand-in for Java.Net.HttpURLConnection: an http(s) URLConnection that can be disconnected.
namespace Java.Net
{
	public class HttpURLConnection : URLConnection
	{
		internal HttpURLConnection (System.Uri uri)
			: base (uri)
		{
		}

		public void Disconnect ()
		{
			Close ();
		}
	}
}
