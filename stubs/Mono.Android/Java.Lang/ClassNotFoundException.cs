// Stand-in for Java.Lang.ClassNotFoundException: Class.ForName found no such class.
namespace Java.Lang
{
	public class ClassNotFoundException : Exception
	{
		public ClassNotFoundException (string message)
			: base (message)
		{
		}
	}
}
