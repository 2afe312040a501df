using Android.App;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class SignInTests
	{
		[Fact]
		public void SignInWithTheRightPasswordReachesHome ()
		{
			var home = SignIn (Anna, AnnasPassword);
			Assert.Contains ("== MobileProfileWebViewActivity", home);
			Assert.Contains ("autologin=", home);
		}

		[Fact]
		public void AWrongPasswordIsShownAndKeepsTheUserOnSignIn ()
		{
			var screen = SignIn (Anna, "not-her-password");
			Assert.Contains ("== SignInActivity", screen);
			Assert.Contains ("-- dialog \"Sign-in failed\"", screen);
		}
	}
}
