// Stand-in for Android.Content.ContentResolver: queries content providers through the device (none answers yet: null, as Android gives for an unknown provider).
using Android.App;
using Android.Database;

namespace Android.Content
{
	public class ContentResolver : Java.Lang.Object
	{
		internal ContentResolver ()
		{
		}

		public ICursor Query (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
			Device.Query (uri, projection, selection, selectionArgs, sortOrder);
	}
}
