// Stand-in for Android.Runtime.Extensions: JavaCast, a checked cast between Java-backed types.
namespace Android.Runtime
{
	public static class Extensions
	{
		public static TResult JavaCast<TResult> (this IJavaObject instance) where TResult : class, IJavaObject => (TResult) instance;
	}
}
