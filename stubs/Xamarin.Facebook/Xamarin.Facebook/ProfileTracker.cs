// Stand-in for Xamarin.Facebook.ProfileTracker: told when the current profile changes (it never does: no profile is fetched).
namespace Xamarin.Facebook
{
	public abstract class ProfileTracker : Java.Lang.Object
	{
		protected abstract void OnCurrentProfileChanged (Profile oldProfile, Profile currentProfile);
	}
}
