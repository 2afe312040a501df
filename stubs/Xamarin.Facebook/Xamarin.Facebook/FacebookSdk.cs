// Stand-in for Xamarin.Facebook.FacebookSdk: SDK start-up; keeps the application context.
using Android.Content;

namespace Xamarin.Facebook
{
	public static class FacebookSdk
	{
		public static Context ApplicationContext { get; private set; }

		public static void SdkInitialize (Context applicationContext)
		{
			ApplicationContext = applicationContext.ApplicationContext;
		}
	}
}
