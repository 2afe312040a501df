// Stand-in for Xamarin.Facebook.FacebookException: an error reported by the Facebook SDK.
namespace Xamarin.Facebook
{
	public class FacebookException : Java.Lang.Exception
	{
		public FacebookException (string message)
			: base (message)
		{
		}
	}
}
