// Stand-in for Xamarin.Facebook.Login.LoginManager: a login reaches no network; it succeeds with AccessToken.CurrentAccessToken if a test set one, else it is cancelled.
using System.Collections.Generic;
using Android.App;

namespace Xamarin.Facebook.Login
{
	public class LoginManager : Java.Lang.Object
	{
		public static LoginManager Instance { get; } = new LoginManager ();

		IFacebookCallback callback;
		bool pending;

		/// <summary>Starts a login; it ends once a callback is registered.</summary>
		public void LogInWithPublishPermissions (Activity activity, ICollection<string> permissions)
		{
			pending = true;
			Finish ();
		}

		public void RegisterCallback (ICallbackManager callbackManager, IFacebookCallback callback)
		{
			this.callback = callback;
			Finish ();
		}

		public void LogOut ()
		{
			AccessToken.CurrentAccessToken = null;
		}

		void Finish ()
		{
			if (!pending || callback == null)
				return;
			pending = false;
			var token = AccessToken.CurrentAccessToken;
			if (token == null)
				callback.OnCancel ();
			else
				callback.OnSuccess (new LoginResult (token));
		}
	}
}
