// Stand-in for Java.Net.URL: a web address that opens a real connection.
namespace Java.Net
{
	public class URL : Java.Lang.Object
	{
		readonly System.Uri uri;

		public URL (string spec)
		{
			uri = new System.Uri (spec);
		}

		public URLConnection OpenConnection () =>
			uri.Scheme == "http" || uri.Scheme == "https" ? new HttpURLConnection (uri) : new URLConnection (uri);

		public override string ToString () => uri.OriginalString;
	}
}
