// Stand-in for Xamarin.Facebook.AccessToken: the signed-in user's token; a test sets CurrentAccessToken to be signed in to Facebook.
namespace Xamarin.Facebook
{
	public class AccessToken : Java.Lang.Object
	{
		public AccessToken (string accessToken, string applicationId, string userId)
		{
			Token = accessToken;
			ApplicationId = applicationId;
			UserId = userId;
		}

		/// <summary>The token of the signed-in user, null when nobody is signed in to Facebook.</summary>
		public static AccessToken CurrentAccessToken { get; set; }

		public string Token { get; }
		public string ApplicationId { get; }
		public string UserId { get; }
	}
}
