// Stand-in for Android.App.PendingIntent: an intent that the system starts later for the app (e.g. when a notification is touched).
using Android.Content;

namespace Android.App
{
	public sealed class PendingIntent : Java.Lang.Object
	{
		PendingIntent (Context context, Intent intent)
		{
			Context = context;
			Intent = intent;
		}

		internal Context Context { get; }
		internal Intent Intent { get; }

		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
			new PendingIntent (context, intent);

		/// <summary>Starts the intent as the system does.</summary>
		internal void Send () => Context.StartActivity (Intent);
	}
}
