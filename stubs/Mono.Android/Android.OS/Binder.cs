// Stand-in for Android.OS.Binder: the base of a local service binder.
namespace Android.OS
{
	public class Binder : Java.Lang.Object, IBinder
	{
	}
}
