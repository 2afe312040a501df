// Stand-in for Android.Net.Uri: parses and prints a URI string as Android's Uri.Parse does.
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Net
{
	public class Uri : Java.Lang.Object, IParcelable
	{
		readonly string text, authority, path, query;

		Uri (string uriString)
		{
			text = uriString;
			int end = uriString.IndexOfAny (new[] { '/', '?', '#' });
			int colon = uriString.IndexOf (':');
			if (colon > 0 && (end < 0 || colon < end))
				Scheme = uriString.Substring (0, colon);
			string ssp = uriString.Substring (Scheme == null ? 0 : colon + 1);
			int hash = ssp.IndexOf ('#');
			if (hash >= 0)
				ssp = ssp.Substring (0, hash);
			if (Scheme != null && !ssp.StartsWith ("/"))
				return;
			string rest = ssp;
			if (rest.StartsWith ("//")) {
				int a = rest.IndexOfAny (new[] { '/', '?' }, 2);
				authority = a < 0 ? rest.Substring (2) : rest.Substring (2, a - 2);
				rest = a < 0 ? "" : rest.Substring (a);
			}
			int q = rest.IndexOf ('?');
			path = q < 0 ? rest : rest.Substring (0, q);
			query = q < 0 ? null : rest.Substring (q + 1);
		}

		public static Uri Parse (string uriString) => new Uri (uriString);

		public static Uri FromFile (Java.IO.File file)
		{
			var segments = file.AbsolutePath.Split ('/').Select (System.Uri.EscapeDataString);
			return new Uri ("file://" + string.Join ("/", segments));
		}

		public string Scheme { get; }

		public string Host {
			get {
				if (authority == null)
					return null;
				string host = authority.Substring (authority.LastIndexOf ('@') + 1);
				int port = host.LastIndexOf (':');
				return port >= 0 && !host.EndsWith ("]") ? host.Substring (0, port) : host;
			}
		}

		public string Path => path == null ? null : Decode (path);

		public IList<string> PathSegments => (path ?? "").Split ('/').Where (s => s.Length > 0).Select (Decode).ToList ();

		public string LastPathSegment => PathSegments.LastOrDefault ();

		public string GetQueryParameter (string key)
		{
			if (query == null)
				return null;
			foreach (string pair in query.Split ('&')) {
				int eq = pair.IndexOf ('=');
				string name = eq < 0 ? pair : pair.Substring (0, eq);
				if (Decode (name) == key)
					return eq < 0 ? "" : Decode (pair.Substring (eq + 1).Replace ('+', ' '));
			}
			return null;
		}

		static string Decode (string s) => System.Uri.UnescapeDataString (s);

		public int DescribeContents () => 0;

		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags)
		{
			dest.WriteString (text);
		}

		public override string ToString () => text;
	}
}
