// Stand-in for Xamarin.Facebook.Profile: the signed-in Facebook user's public profile.
namespace Xamarin.Facebook
{
	public class Profile : Java.Lang.Object
	{
	}
}
