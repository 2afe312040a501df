// Stand-in for Android.App.IntentService: handles each start's intent in turn on a worker thread, then stops (the app counts as busy meanwhile).
using System.Threading.Tasks;
using Android.Content;
using Android.OS;

namespace Android.App
{
	public abstract class IntentService : Service
	{
		Task work = Task.CompletedTask;
		int pending;

		protected IntentService (string name)
		{
			Name = name;
		}

		internal string Name { get; }

		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			var main = Device.Main;
			main?.Begin ();
			lock (this) {
				pending++;
				work = work.ContinueWith (_ => {
					try {
						OnHandleIntent (intent);
					} catch (System.Exception e) {
						Device.Crash (e);
					} finally {
						lock (this)
							if (--pending == 0)
								StopSelf ();
						main?.End ();
					}
				});
			}
			return StartCommandResult.NotSticky;
		}

		public override IBinder OnBind (Intent intent) => null;

		protected internal abstract void OnHandleIntent (Intent intent);
	}
}
