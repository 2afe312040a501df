using Android.App;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class HomeTests
	{
		static string Link (string url) => Do (() => Phone.FollowLink (url));

		[Fact]
		public void TheTopBarAndTheLinksOfHomeOpenTheirScreens ()
		{
			Home ();
			foreach (var (button, screen) in new[] { ("imgMyMessage", "== InboxMessageActivity"), ("imgInvite", "== InviteCoverPageActivity") }) {
				Assert.Contains (screen, Tap (button));
				Do (Phone.Back);
			}
			Assert.Contains ("mobilWebview: WebView url=https://secure.velsavo.com/FBBank/Balance.aspx", Tap ("imgYourBank"));
			foreach (var (url, screen) in new[] {
				("https://secure.velsavo.com/FBBank/Default.aspx", "== BalanceActivity"),
				("http://www.velsavo.com/FanFeed/Home.aspx?ShowHomePage=1", "== NewsFeedActivity"),
				("http://www.velsavo.com/FanFeed/Home.aspx?SendFeedback=1", "== FeedbackActivity"),
				("http://profile.velsavo.com/Profile/NewCustomProfile.aspx?BugReport=1", "== BugReportActivity"),
				("http://profile.velsavo.com/Profile/NewCustomProfile.aspx?u=annaberg", "== ProfileActivity"),
				("http://profile.velsavo.com/Profile/NewCustomProfile.aspx?u=benokafor", "mobilWebview: WebView url=http://profile.velsavo.com/Profile/NewCustomProfile.aspx?u=benokafor"),
				("https://example.org/page", "== browser: https://example.org/page"),
				("https://velsavo.com.elsewhere.example/page", "== browser: https://velsavo.com.elsewhere.example/page"),
			}) {
				Assert.Contains (screen, Link (url));
				Do (Phone.Back);
			}
			Assert.Contains ("== MoreActivity", Tap ("imgMore"));
		}

		[Fact]
		public void AShippingLocationLinkLoadsWithTheDeviceAndThePlatform ()
		{
			Home ();
			Assert.Matches ("url=https://www.velsavo.com/Provide/ShippingLocation.aspx\\?listing=1&deviceID=\\w+&platform=android", Link ("https://www.velsavo.com/Provide/ShippingLocation.aspx?listing=1"));
		}

		[Fact]
		public void OneBackAfterALinkReturnsToThePageBefore ()
		{
			Home ();
			Link ("http://www.velsavo.com/WhatsNew.aspx");
			Assert.Contains ("mobilWebview: WebView url=https://profile.velsavo.com/Profile/TrustFlowInitialization.aspx", Do (Phone.Back));
		}

		[Fact]
		public void ThePhotoChooserHandsTheWebPageADeviceImage ()
		{
			Home ();
			Assert.Contains ("[neutral: Documents] [positive: Camera]", Do (Phone.ChooseFile));
			Assert.Contains ("-- web page: uploads content://", Do (() => Phone.PressDialogButton ("Documents")));
			Do (Phone.ChooseFile);
			Assert.Contains ("-- web page: uploads file://", Do (() => Phone.PressDialogButton ("Camera")));
			Do (Phone.ChooseFile);
			Assert.Contains ("-- web page: no file chosen", Do (Phone.Back));
		}

		[Fact]
		public void TheMoreMenuOpensItsPages ()
		{
			Home ();
			Link ("https://secure.velsavo.com/FBBank/Default.aspx"); // the balance screen keeps the cash-out link
			Do (Phone.Back);
			Tap ("imgMore");
			foreach (var (button, url) in new[] { ("b008", "http://www.velsavo.com/WhatsNew.aspx"), ("b038", "http://www.velsavo.com/Power/Team.aspx?u=1001") }) {
				Assert.Contains ("webview: WebView url=" + url, Tap (button));
				Tap ("backButton");
			}
			Assert.Contains ("== GeneralWebViewActivity", Tap ("cashOutBtn"));
			Do (Phone.Back);
			foreach (var (button, url) in new[] { ("BtnSetting", "https://profile.velsavo.com/Preferences/Default.aspx"), ("b007", "https://www.velsavo.com/premiumblogs/peopleITrust.aspx"),
				("BtnProductListing", "https://www.velsavo.com/Provide/CreateListing/CreateType.aspx?ListingFlow=Create") }) {
				Assert.Contains ("mobilWebview: WebView url=" + url, Tap (button));
				Tap ("imgMore");
			}
		}

		[Fact]
		public void AReachedDailyLimitShowsTheGoalsScreen ()
		{
			Home ();
			Tap ("imgMore");
			var limits = Server.Api.S.limits;
			int max = limits ["List"];
			lock (Server.Api)
				limits ["List"] = 0;
			try {
				var screen = Tap ("BtnProductListing");
				Assert.Contains ("== ShowDailyLimitActivity", screen);
				Assert.Contains ("txtHitLimit: TextView \"You've hit your daily listing goal(0)\"", screen);
				Assert.Contains ("txtRemainPost: TextView \"Make ", screen);
				Assert.Contains ("generalWebView: WebView url=http://www.velsavo.com/Power/GetMorePower.aspx", Tap ("btnIncreasePower"));
			} finally {
				lock (Server.Api)
					limits ["List"] = max;
			}
		}

		[Fact]
		public void TheHelpOfAnAdEarningOpensItsVideo ()
		{
			Home ("david@velsavo.example", "Seoul#2016");
			Link ("https://secure.velsavo.com/FBBank/Default.aspx");
			Assert.Contains ("videoPlayer: WebView url=http://www.portal.example/VideoCenter/VideoPlaylist.aspx?Topic=2&Video=75", Tap ("type#1"));
		}
	}
}
