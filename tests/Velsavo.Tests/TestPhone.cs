// The test run's phone: the back-end stand-in and the device stand-in, booted once (the phone boots once per process).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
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
			Type ("emailInput", email);
			Type ("passwordInput", password);
			return Tap ("button_signIn");
		}

		public static string Tap (string id) => Do (() => Phone.Tap (id));
		public static string Type (string id, string text) => Do (() => Phone.Type (id, text));

		/// <summary>Accepts the "Permission" dialog if the screen shows it; gives the screen.</summary>
		public static string Allow (string screen) => screen.Contains ("\"Permission\"") ? Do (() => Phone.PressDialogButton ("Allow")) : screen;

		/// <summary>Signs in and accepts the permissions the first sign-in on the device asks for.</summary>
		public static string Home (string email = Anna, string password = AnnasPassword) => Allow (SignIn (email, password));

		/// <summary>Signs in and opens More.</summary>
		public static string More (string email = Anna, string password = AnnasPassword)
		{
			Home (email, password);
			return Tap ("imgMore");
		}

		/// <summary>The row of a list that shows text (and not without).</summary>
		public static string Row (string screen, string text, string without = null) => Regex.Split (screen, @"\n    \[\d+\] ").First (r => r.Contains (text) && (without == null || !r.Contains (without)));

		/// <summary>The screen's name (with #N) of the view named name in that row.</summary>
		public static string Id (string row, string name) => Regex.Match (row, @"\b" + name + @"(#\d+)?(?=:)").Value;

		public const string Anna = "anna@velsavo.example", AnnasPassword = "Sunrise#2016";
	}
}
