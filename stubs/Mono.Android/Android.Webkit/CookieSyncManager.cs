// Stand-in for Android.Webkit.CookieSyncManager: the old cookie sync; the store is in memory, so there is nothing to sync.
using Android.Content;

namespace Android.Webkit
{
	public sealed class CookieSyncManager : Java.Lang.Object
	{
		static CookieSyncManager instance;

		CookieSyncManager ()
		{
		}

		public static CookieSyncManager CreateInstance (Context context) => instance ??= new CookieSyncManager ();

		public void StartSync ()
		{
		}

		public void StopSync ()
		{
		}

		public void Sync ()
		{
		}
	}
}
