// Stand-in for Android.OS.IBinder: what a bound service hands to its client.
using Android.Runtime;

namespace Android.OS
{
	public interface IBinder : IJavaObject
	{
	}
}
