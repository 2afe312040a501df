// Stand-in for Android.Gms.Gcm.Iid.InstanceIDListenerService: the intent com.google.android.gms.iid.InstanceID tells it the token must be refreshed.
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Gcm.Iid
{
	public class InstanceIDListenerService : Service
	{
		public virtual void OnTokenRefresh ()
		{
		}

		public override IBinder OnBind (Intent intent) => null;

		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			if (intent != null && intent.Action == "com.google.android.gms.iid.InstanceID")
				OnTokenRefresh ();
			StopSelf ();
			return StartCommandResult.NotSticky;
		}
	}
}
