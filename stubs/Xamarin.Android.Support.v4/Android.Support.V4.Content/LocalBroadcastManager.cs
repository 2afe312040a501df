// Stand-in for Android.Support.V4.Content.LocalBroadcastManager: broadcasts inside the app; the app registers no receiver, so a broadcast reaches none.
using Android.Content;

namespace Android.Support.V4.Content
{
	public class LocalBroadcastManager : Java.Lang.Object
	{
		static readonly LocalBroadcastManager instance = new LocalBroadcastManager ();

		public static LocalBroadcastManager GetInstance (Context context) => instance;

		/// <summary>Returns whether any receiver got the intent.</summary>
		public bool SendBroadcast (Intent intent) => false;
	}
}
