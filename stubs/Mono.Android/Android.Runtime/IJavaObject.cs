// Stand-in for Android.Runtime.IJavaObject: what a Java-backed object exposes.
namespace Android.Runtime
{
	public interface IJavaObject : System.IDisposable
	{
		System.IntPtr Handle { get; }
	}
}
