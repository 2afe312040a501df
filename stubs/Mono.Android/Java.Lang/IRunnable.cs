// Stand-in for Java.Lang.IRunnable: a piece of work to run.
using Android.Runtime;

namespace Java.Lang
{
	public interface IRunnable : IJavaObject
	{
		void Run ();
	}
}
