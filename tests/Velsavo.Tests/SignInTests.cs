using Android.App;
using Android.Content;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class SignInTests
	{
		static SignInTests () => Assert.NotNull (Server); // the phone is on before its preferences are touched

		static ISharedPreferences Prefs => Application.Context.GetSharedPreferences ("MyApp", FileCreationMode.Private);

		[Fact]
		public void SignInWithTheRightPasswordReachesHome ()
		{
			var home = SignIn (Anna, AnnasPassword);
			Assert.Contains ("== MobileProfileWebViewActivity", home);
			Assert.Contains ("autologin=", home);
			Assert.True (Prefs.GetBoolean ("SignedIn", false));
			Assert.Equal (1001, Prefs.GetInt ("UserNumber", 0));
		}

		[Fact]
		public void ASignedInMemberIsSignedInAtTheNextStart ()
		{
			Prefs.Edit ().Remove ("FirstTimeLaunch").Commit ();
			SignIn (Anna, AnnasPassword);
			Assert.Contains ("mobilWebview: WebView url=https://profile.velsavo.com/Profile/TrustFlowInitialization.aspx?u=1001&autologin=", Do (() => Phone.Open ("MainActivity", null)));
			// Without an address at hand, a new home page asks the server for it.
			Velsavo.NewAndroidApp.MainActivity.AutoLoginCOTURL = null;
			var home = Phone.Current;
			Do (() => home.RunOnUiThread (home.Finish));
			Assert.Contains ("mobilWebview: WebView url=https://profile.velsavo.com/Profile/TrustFlowInitialization.aspx?u=1001&autologin=", Do (() => Phone.Open ("MobileProfileWebViewActivity", null)));
		}

		[Fact]
		public void AWrongPasswordOrNoEmailIsShownAndKeepsTheUserOnSignIn ()
		{
			foreach (var email in new[] { Anna, "" }) {
				var screen = SignIn (email, "not-her-password");
				Assert.Contains ("== SignInActivity", screen);
				Assert.Contains ("-- dialog \"Sign-in failed\": The email or password is not correct.", screen);
				Do (() => Phone.PressDialogButton ("OK"));
			}
		}

		[Fact]
		public void LaunchShowsTheUpdateNoticeAndAForcedUpdate ()
		{
			Prefs.Edit ().PutInt ("AppVersion", 0).Commit ();
			string screen;
			lock (Server.Api) { // the server holds the version check, so the launch screen stays
				Phone.Open ("MainActivity", null);
				screen = Phone.Screen ();
			}
			Do (() => { });
			Assert.Contains ("-- dialog \"Update Status\": Application was updated Automatically to Version 1.0", screen);
			var min = Server.Api.S.minAppVersion;
			Server.Api.S.minAppVersion = "9.0";
			try {
				screen = Do (() => Phone.Open ("MainActivity", null));
				Assert.Contains ("-- dialog \"Update required\"", screen);
				screen = Do (() => Phone.PressDialogButton ("Update"));
				Assert.Contains ("browser: https://play.google.com/store/apps/details?id=com.velsavo.android", screen);
			} finally {
				Server.Api.S.minAppVersion = min;
				Do (Phone.Back);
			}
		}

		[Fact]
		public void ForgotPasswordSendsTheEmailOnlyForAKnownAddress ()
		{
			Do (() => Phone.Open ("SignInActivity", null));
			Tap ("forgotPassword");
			Type ("EmailInput", "nobody@velsavo.example");
			Assert.Contains ("ErrorMessage: TextView \"We could not reset", Tap ("UpdateButton"));
			Type ("EmailInput", "ben@velsavo.example");
			var screen = Tap ("UpdateButton");
			Assert.Contains ("== SignInActivity", screen);
			Assert.Contains ("We have sent you an email to reset your password.", screen);
		}

		[Fact]
		public void TheRegistrationPageLinksGoToSignInOrSignInWithTheirToken ()
		{
			Prefs.Edit ().PutBoolean ("SignedIn", false).Remove ("FirstTimeLaunch").Commit ();
			Do (() => Phone.Open ("SignInActivity", null));
			Assert.Contains ("myWebView: WebView url=https://secure.velsavo.com/Navigation/RegistrationWelcome.aspx", Tap ("button_signUp_Back"));
			// A page of another site does not sign in with a token.
			Do (() => Phone.FollowLink ("https://elsewhere.example/"));
			Assert.Contains ("myWebView: WebView url=https://elsewhere.example/", Do (() => Phone.FollowLink ("velsavo.com://webview/?me=anna-autologin&url=https%3A%2F%2Felsewhere.example%2FNext.aspx")));
			Assert.False (Prefs.GetBoolean ("SignedIn", false));
			Assert.Contains ("== SignInActivity", Do (() => Phone.FollowLink ("velsavo.com://signinpage/")));
			Tap ("button_signUp_Back");
			Assert.Contains ("myWebView: WebView url=https://secure.velsavo.com/Next.aspx", Do (() => Phone.FollowLink ("velsavo.com://webview/?me=anna-autologin&url=https%3A%2F%2Fsecure.velsavo.com%2FNext.aspx")));
			Assert.True (Prefs.GetBoolean ("SignedIn", false));
			Assert.Contains ("== SISUActivity", Do (Phone.Back));
			Assert.Contains ("mobilWebview: WebView url=https://profile.velsavo.com/Profile/TrustFlowInitialization.aspx?u=1001&autologin=", Do (() => Phone.Open ("MainActivity", null)));
		}

		[Fact]
		public void SignOutLeavesTheNextStartSignedOut ()
		{
			Home ();
			Tap ("imgMore");
			Assert.Contains ("== SignInActivity ==", Tap ("BtnSignOut"));
			Assert.False (Prefs.GetBoolean ("SignedIn", true));
			Assert.Contains ("== SignInActivity", Do (() => Phone.Open ("MainActivity", null)));
		}
	}
}
