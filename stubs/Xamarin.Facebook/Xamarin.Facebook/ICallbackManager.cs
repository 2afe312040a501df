// Stand-in for Xamarin.Facebook.ICallbackManager: where an activity hands its results to the SDK.
using Android.Content;

namespace Xamarin.Facebook
{
	public interface ICallbackManager
	{
		bool OnActivityResult (int requestCode, int resultCode, Intent data);
	}
}
