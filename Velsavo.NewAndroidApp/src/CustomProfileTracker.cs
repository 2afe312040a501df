/*
 * Forwards profile-change notifications from the Facebook SDK to a delegate that can be set, so
 * callers can react to the old and new profile without subclassing ProfileTracker.
 */
using Xamarin.Facebook;

namespace Velsavo.NewAndroidApp
{
	public class CustomProfileTracker : ProfileTracker
	{
		#region model

		public delegate void CurrentProfileChangedDelegate(Profile oldProfile, Profile currentProfile);

		#endregion

		public CurrentProfileChangedDelegate HandleCurrentProfileChanged { get; set; }

		protected override void OnCurrentProfileChanged(Profile oldProfile, Profile currentProfile)
		{
			var c = HandleCurrentProfileChanged;
			if (c != null)
				c(oldProfile, currentProfile);
		}
	}
}
