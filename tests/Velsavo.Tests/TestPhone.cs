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

		/// <summary>Puts in the device's Pictures, as its newest, a 64×64 JPEG whose EXIF block (an empty IFD0, then IFD1 with the offset and length tags) holds an 8×8 JPEG thumbnail; gives its path.</summary>
		public static string PictureWithThumbnail ()
		{
			byte[] Jpeg (int size)
			{
				var s = new MemoryStream ();
				Android.Graphics.Bitmap.CreateBitmap (size, size, Android.Graphics.Bitmap.Config.Argb8888).Compress (Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, s);
				return s.ToArray ();
			}
			byte[] thumbnail = Jpeg (8), photo = Jpeg (64);
			var tiff = new System.Collections.Generic.List<byte> { (byte) 'I', (byte) 'I', 42, 0, 8, 0, 0, 0, 0, 0, 14, 0, 0, 0, 2, 0 };
			foreach (var (tag, value) in new[] { (0x0201, 44), (0x0202, thumbnail.Length) })
				tiff.AddRange (new byte[] { (byte) tag, (byte) (tag >> 8), 4, 0, 1, 0, 0, 0 }.Concat (BitConverter.GetBytes (value)));
			tiff.AddRange (new byte[4].Concat (thumbnail));
			var exif = "Exif\0\0"u8.ToArray ().Concat (tiff).ToArray ();
			var path = Path.Combine (Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryPictures).Path, "with-thumbnail.jpg");
			File.WriteAllBytes (path, photo.Take (2).Concat (new byte[] { 0xFF, 0xE1, (byte) ((exif.Length + 2) >> 8), (byte) (exif.Length + 2) }).Concat (exif).Concat (photo.Skip (2)).ToArray ());
			return path;
		}

		/// <summary>The row of a list that shows text (and not without).</summary>
		public static string Row (string screen, string text, string without = null) => Regex.Split (screen, @"\n    \[\d+\] ").First (r => r.Contains (text) && (without == null || !r.Contains (without)));

		/// <summary>The screen's name (with #N) of the view named name in that row.</summary>
		public static string Id (string row, string name) => Regex.Match (row, @"\b" + name + @"(#\d+)?(?=:)").Value;

		public const string Anna = "anna@velsavo.example", AnnasPassword = "Sunrise#2016";
	}
}
