// Stand-in for Android.Gms.Gcm.GcmListenerService: a push message arrives as the intent com.google.android.c2dm.intent.RECEIVE and is handed to OnMessageReceived.
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Gcm
{
	public abstract class GcmListenerService : Service
	{
		public virtual void OnMessageReceived (string from, Bundle data)
		{
		}

		public override IBinder OnBind (Intent intent) => null;

		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			if (intent != null && intent.Action == "com.google.android.c2dm.intent.RECEIVE") {
				var data = new Bundle (intent.Extras);
				string from = data.GetString ("from");
				data.Remove ("from");
				OnMessageReceived (from, data);
			}
			StopSelf ();
			return StartCommandResult.NotSticky;
		}
	}
}
