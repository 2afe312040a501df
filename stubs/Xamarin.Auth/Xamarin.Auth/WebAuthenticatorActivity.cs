// Stand-in for Xamarin.Auth.WebAuthenticatorActivity: the screen of a sign-in page; no network, so the page never loads and Back ends the sign-in not authenticated.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Auth
{
	[Activity (Label = "Web Authenticator")]
	public class WebAuthenticatorActivity : Activity
	{
		const string StateKey = "StateKey";
		static readonly Dictionary<string, Authenticator> states = new Dictionary<string, Authenticator> ();

		internal static Intent CreateIntent (Context context, Authenticator authenticator)
		{
			string key = System.Guid.NewGuid ().ToString ();
			lock (states)
				states[key] = authenticator;
			var intent = new Intent (context, typeof (WebAuthenticatorActivity));
			intent.PutExtra (StateKey, key);
			return intent;
		}

		/// <summary>The sign-in this screen shows; a test completes it with OnSucceeded.</summary>
		public Authenticator Authenticator { get; private set; }

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			string key = Intent.GetStringExtra (StateKey);
			lock (states) {
				Authenticator = states[key];
				states.Remove (key);
			}
			Authenticator.Completed += (s, e) => Finish ();
		}

		public override void OnBackPressed ()
		{
			if (Authenticator.AllowCancel)
				Authenticator.OnCancelled ();
		}
	}
}
