// Stand-in for Java.Net.URLConnection: fetches its URL through the device's network (WebRequest, so the device's proxy applies).
using System.IO;
using System.Net;

namespace Java.Net
{
	public class URLConnection : Java.Lang.Object
	{
		readonly System.Uri uri;
		WebResponse response;

		internal URLConnection (System.Uri uri)
		{
			this.uri = uri;
		}

		public bool UseCaches { get; set; } = true;
		public bool DoInput { get; set; } = true;

		public void Connect ()
		{
			if (response != null)
				return;
			try {
				response = WebRequest.Create (uri).GetResponse ();
			} catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound) {
				throw new Java.IO.FileNotFoundException (uri.ToString ());
			} catch (WebException e) {
				throw new Java.IO.IOException (e.Message);
			}
		}

		public Stream InputStream {
			get {
				Connect ();
				return response.GetResponseStream ();
			}
		}

		protected void Close ()
		{
			response?.Dispose ();
		}
	}
}
