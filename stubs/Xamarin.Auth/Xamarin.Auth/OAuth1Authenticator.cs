// Stand-in for Xamarin.Auth.OAuth1Authenticator: OAuth 1.0 sign-in whose UI is the provider's page in WebAuthenticatorActivity; no token exchange happens.
using System;
using Android.Content;

namespace Xamarin.Auth
{
	public class OAuth1Authenticator : Authenticator
	{
		public OAuth1Authenticator (string consumerKey, string consumerSecret, Uri requestTokenUrl, Uri authorizeUrl, Uri accessTokenUrl, Uri callbackUrl)
		{
			AuthorizeUrl = authorizeUrl;
		}

		/// <summary>The provider's page the user would approve the app on.</summary>
		public Uri AuthorizeUrl { get; }

		public override Intent GetUI (Context context) => WebAuthenticatorActivity.CreateIntent (context, this);
	}
}
