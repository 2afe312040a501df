// Stand-in for Java.Lang.IndexOutOfBoundsException.
namespace Java.Lang
{
	public class IndexOutOfBoundsException : Exception
	{
		public IndexOutOfBoundsException (string message)
			: base (message)
		{
		}
	}
}
