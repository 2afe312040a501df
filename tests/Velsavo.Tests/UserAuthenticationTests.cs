using System;
using System.IO;
using System.Net;
using Velsavo.NewAndroidApp;
using Xunit;

namespace Velsavo.Tests
{
	public class UserAuthenticationTests
	{
		[Fact]
		public void CookiesSurviveTheRoundTrip ()
		{
			var jar = new CookieContainer ();
			var site = new Uri ("http://mobile.velsavo.com/");
			jar.Add (site, new Cookie ("session", "abc123"));

			using (var stream = UserAuthentication.SaveCookies (jar))
				Assert.Equal ("abc123", UserAuthentication.RestoreCookies (stream).GetCookies (site)["session"].Value);
		}

		[Fact]
		public void UnreadableStreamGivesAnEmptyJar ()
		{
			var jar = UserAuthentication.RestoreCookies (new MemoryStream (new byte[] { 1, 2, 3 }));
			Assert.Equal (0, jar.Count);
		}
	}
}
