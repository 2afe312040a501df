// Stand-in for Java.Lang.IllegalStateException: a call made at the wrong time.
namespace Java.Lang
{
	public class IllegalStateException : Exception
	{
		public IllegalStateException (string message)
			: base (message)
		{
		}
	}
}
