// Stand-in for Xamarin.Facebook.CallbackManagerFactory: makes callback managers; the stand-in's logins end without an activity result, so none is ever waited for.
using Android.Content;

namespace Xamarin.Facebook
{
	public static class CallbackManagerFactory
	{
		public static ICallbackManager Create () => new CallbackManager ();

		class CallbackManager : Java.Lang.Object, ICallbackManager
		{
			public bool OnActivityResult (int requestCode, int resultCode, Intent data) => false;
		}
	}
}
