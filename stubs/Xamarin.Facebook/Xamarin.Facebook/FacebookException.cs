// Stand-in for Xamarin.Facebook.FacebookException: an error reported by the Facebook SDK (the stand-in reports none).
namespace Xamarin.Facebook
{
	public class FacebookException : Java.Lang.Exception
	{
	}
}
