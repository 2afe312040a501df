// Stand-in for Xamarin.Facebook.Login.LoginResult: the token a successful login gives.
namespace Xamarin.Facebook.Login
{
	public class LoginResult : Java.Lang.Object
	{
		public LoginResult (AccessToken accessToken)
		{
			AccessToken = accessToken;
		}

		public AccessToken AccessToken { get; }
	}
}
