// Stand-in for Xamarin.Facebook.IFacebookCallback: how a Facebook operation reports success, cancel or error.
namespace Xamarin.Facebook
{
	public interface IFacebookCallback
	{
		void OnCancel ();
		void OnError (FacebookException error);
		void OnSuccess (Java.Lang.Object result);
	}
}
