// Stand-in for Android.Preferences.PreferenceManager: the app's default preferences.
using Android.Content;

namespace Android.Preferences
{
	public class PreferenceManager : Java.Lang.Object
	{
		public static ISharedPreferences GetDefaultSharedPreferences (Context context) =>
			context.GetSharedPreferences (context.PackageName + "_preferences", FileCreationMode.Private);
	}
}
