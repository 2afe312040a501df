// Stand-in for Android.Content.IServiceConnection: told when a bound service connects or disconnects.
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	public interface IServiceConnection : IJavaObject
	{
		void OnServiceConnected (ComponentName name, IBinder service);
		void OnServiceDisconnected (ComponentName name);
	}
}
