// Stand-in for Java.Lang.NoSuchMethodException: Class.GetMethod found no such method.
namespace Java.Lang
{
	public class NoSuchMethodException : Exception
	{
		public NoSuchMethodException (string message)
			: base (message)
		{
		}
	}
}
