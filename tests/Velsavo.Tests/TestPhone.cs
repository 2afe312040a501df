// The test run's phone: the back-end stand-in and the device stand-in, booted once (the phone boots once per process).
using System;
using System.IO;
using System.Net;
using Android.App;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Velsavo.Tests
{
	static class TestPhone
	{
		public static readonly VelsavoServer.Server Server = Boot ();

		static VelsavoServer.Server Boot ()
		{
			var server = new VelsavoServer.Server ();
			server.Start ();
			WebRequest.DefaultWebProxy = server.Proxy;
			server.TrustOnDevice ();
			Phone.Boot (typeof (Velsavo.NewAndroidApp.MainActivity).Assembly, Path.Combine (Path.GetTempPath (), "velsavo-test-" + Guid.NewGuid ()), true);
			Assert.True (Phone.WaitIdle (TimeSpan.FromSeconds (60)));
			return server;
		}

		/// <summary>Does a touch, waits until the app is idle and gives the screen; a crash fails the test.</summary>
		public static string Do (Action touch)
		{
			_ = Server;
			touch ();
			Assert.True (Phone.WaitIdle (TimeSpan.FromSeconds (60)));
			var screen = Phone.Screen ();
			Assert.DoesNotContain ("-- crash", screen);
			return screen;
		}

		public static string SignIn (string email, string password)
		{
			Do (() => Phone.Open ("SignInActivity", null));
			Do (() => Phone.Type ("emailInput", email));
			Do (() => Phone.Type ("passwordInput", password));
			return Do (() => Phone.Tap ("button_signIn"));
		}

		public const string Anna = "anna@velsavo.example", AnnasPassword = "Sunrise#2016";
	}
}
