// Stand-in for Android.Provider.DocumentsContract: reads the document id out of a document URI.
namespace Android.Provider
{
	public sealed class DocumentsContract : Java.Lang.Object
	{
		/// <summary>The segment after "document" in content://authority/[tree/id/]document/id; other URIs throw.</summary>
		public static string GetDocumentId (Android.Net.Uri documentUri)
		{
			var segments = documentUri.PathSegments;
			int i = segments.IndexOf ("document");
			if (i < 0 || i + 1 >= segments.Count)
				throw new System.ArgumentException ("Invalid URI: " + documentUri);
			return segments [i + 1];
		}
	}
}
