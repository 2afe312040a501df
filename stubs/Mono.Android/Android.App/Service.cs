// Stand-in for Android.App.Service: a component without a screen; the device calls it as Android does.
using Android.Content;
using Android.OS;

namespace Android.App
{
	public abstract class Service : ContextWrapper
	{
		public Application Application => Device.Application;

		public virtual void OnCreate ()
		{
		}

		public virtual StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

		public abstract IBinder OnBind (Intent intent);

		public virtual void OnDestroy ()
		{
		}

		public void StopSelf () => Device.StopSelf (this);
	}
}
