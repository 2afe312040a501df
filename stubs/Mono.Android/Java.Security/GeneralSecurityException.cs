// Stand-in for Java.Security.GeneralSecurityException: a security failure.
namespace Java.Security
{
	public class GeneralSecurityException : Java.Lang.Exception
	{
		public GeneralSecurityException (string message)
			: base (message)
		{
		}
	}
}
