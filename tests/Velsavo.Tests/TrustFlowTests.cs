using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class TrustFlowTests
	{
		static VelsavoServer.User Me => Server.Api.S.users.Find (u => u.number == 1001);

		/// <summary>Signs Anna in and opens the people she trusts, as the system opens that screen.</summary>
		static string PeopleITrust ()
		{
			Home ();
			return Do (() => Phone.Open ("TrustFlowPeopleTrustActivity", null));
		}

		static string Row (string screen, string view, string first) => view + "#" + Regex.Match (screen, "txtFirstName#(\\d+): TextView \"" + first + "\"").Groups [1].Value;

		const string StarOff = ": ImageView @drawable/activity_my_profile_my_posts_my_trust_star_off";

		[Fact]
		public void PeopleITrustShowTheGaugesAFavouriteIsAddedAndRemovedAndATrustBuiltLineOpensItsHistory ()
		{
			lock (Server.Api)
				Me.favorites.Remove (1003);
			var list = PeopleITrust ();
			Assert.Matches ("txtMaximizePercent: TextView \"\\d{1,3}%\"", list);
			Assert.Matches ("txtMonetizePercent: TextView \"\\d{1,3}%\"", list);
			Assert.Contains ("txtPeopleTrust: TextView \"People I trust ( " + Regex.Matches (list, "txtFirstName#").Count + " )\"", list);
			var star = Row (list, "imgTrust", "Carla");
			Assert.Contains ("-- toast: Carla Mendes is now in your top 25.", Tap (star));
			Assert.Contains (1003, Me.favorites);
			var screen = Tap (star);
			Assert.Contains ("-- toast: Carla Mendes was removed from your top 25.", screen);
			Assert.Contains (star + StarOff, screen);
			Assert.DoesNotContain (1003, Me.favorites);
			Velsavo.NewAndroidApp.TrustFlowUserInfoDownloader.visitorUserInfo = null;
			Assert.Matches ("txt_history_description(#\\d)?: TextView \"Anna Berg bought", Tap (Row (screen, "txtTrustBuiltDescription", "Ben")));
		}

		[Fact]
		public void AFullTopListRefusesTheFavouriteAndKeepsTheStarOff ()
		{
			var saved = Me.favorites.Where (n => n != 1003).ToList ();
			lock (Server.Api) {
				Me.favorites.Clear ();
				Me.favorites.AddRange (saved.Concat (Enumerable.Range (9001, 25)));
			}
			try {
				var star = Row (PeopleITrust (), "imgTrust", "Carla");
				var screen = Tap (star);
				Assert.Contains ("-- toast: Your top 25 is full.", screen);
				Assert.Contains (star + StarOff, screen);
			} finally {
				lock (Server.Api) {
					Me.favorites.Clear ();
					Me.favorites.AddRange (saved);
				}
			}
		}

		[Fact]
		public void OptimizingTheAccountHidesTheOptimizeButton ()
		{
			lock (Server.Api)
				Me.settings.Remove ("earningOptimized");
			PeopleITrust ();
			Assert.Contains ("optimize_successTitle: TextView \"Your account is optimized\"", Tap ("btnOptimize"));
			Tap ("optimize_descriptionOk");
			Assert.Equal ("1", Me.Get ("earningOptimized"));
			Assert.DoesNotContain ("btnOptimize", Do (() => Phone.Open ("TrustFlowPeopleTrustActivity", null)));
		}

		[Fact]
		public void TheGaugesOpenOptimizeMaximizeMonetizeAndTheirHistoryCharts ()
		{
			PeopleITrust ();
			var max = Tap ("txtMaximizeMore");
			Assert.Contains ("viewpager: ViewPager page 1", max);
			Assert.Contains ("\"MAXIMIZE your circle of trust\"", max);
			var chart = Tap ("maximizeTrust_gauge1Help");
			Assert.Contains ("graph: TextView \"NetworkQuantity by day\"", chart);
			Assert.Contains ("Button @drawable/graphTile", chart);
			Assert.Contains ("dayAndWeekText10: TextView \"" + DateTime.UtcNow.ToString ("MMM-dd") + "\\n", chart);
			var month = Do (() => Phone.Pick ("questionSpinner", 2));
			Assert.Contains ("monthText9: TextView \"" + DateTime.UtcNow.Date.AddDays (-29).ToString ("MMM-yyyy") + "\"", month);
			Assert.DoesNotContain ("dayAndWeekText", month);
			Tap ("historyBackButton");
			Do (() => Phone.Pick ("viewpager", 0));
			Assert.Contains ("changesAccepted: TextView \"Accept changes\"", Tap ("optimize_now"));
			var done = Tap ("changesAccepted");
			Assert.Contains ("optimizeSeenButton: Button \"Done\"", done);
			Assert.DoesNotContain ("optimize_now", done);
			Assert.Contains ("\"MONETIZE your circle of trust\"", Do (() => Phone.Pick ("viewpager", 2)));
			var sell = Tap ("earnBySellDetailLink");
			Assert.Contains ("== MorePagesOnMonetizeActivity", sell);
			Assert.Contains ("leftGaugeTitle: TextView \"Items offered\"", sell);
			Assert.Contains ("graph: TextView \"ProvideSaleEarnings by day\"", Tap ("goHistoryLinkMJC"));
		}

		[Fact]
		public void ATrustProfileShowsItsFeedMovesToTheNextAndKeepsTheVisitsAndTheTrustBuilt ()
		{
			PeopleITrust ();
			var ben = Do (() => Phone.Open ("TrustFlowProfilePageActivity", null));
			Assert.Contains ("txtProfileName: TextView \"Ben Okafor\"", ben);
			Assert.Contains ("txtTrustFlowOuterNameDesc#1: TextView \"Ben Okafor", ben);
			Tap ("btnFeedLike#1");
			Assert.Contains ("section_item: RelativeLayout", Tap ("mobile_backDownload_nextBtn"));
			Tap ("btnGoHome");
			Assert.Contains ("txtProfileName: TextView \"Carla Mendes\"", Do (() => Phone.Open ("TrustFlowProfilePageActivity", null)));
			var back = Tap ("btn_trustflow_landingpage_back");
			Assert.Contains ("txtFirstName#1: TextView \"Carla\"", back);
			Assert.Contains ("txtFirstName#2: TextView \"Ben\"", back);
			Do (() => Phone.Pick ("gvUserInfo", 1));
			var history = Tap ("trustBuiltBar");
			Assert.Contains ("== TrustFlowTrustBuiltHistoryPage", history);
			Assert.Matches ("txt_time_range(#1)?: TextView \"(Today|Earlier)\"", history);
			Assert.Matches ("txt_history_description(#\\d)?: TextView \"Anna Berg bought \\d+, \\d+ transactions?\"", history);
			Do (Phone.Back);
			Assert.Contains ("webView1: WebView url=http://www.velsavo.com/Earnings/Slider.aspx", Tap ("LayoutPhotoIconPanel"));
		}

		[Fact]
		public void ATrustProfileShowsAToasterAddsItsOwnerToTheLastTop25PlaceAgainAfterARemovalAndSlidesToAnEarningsPage ()
		{
			var saved = Me.favorites.Where (n => n != 1003).ToList ();
			lock (Server.Api) {
				Me.favorites.Clear ();
				Me.favorites.AddRange (saved.Concat (Enumerable.Range (9001, 24 - saved.Count)));
			}
			PeopleITrust ();
			var carla = Do (() => Phone.Open ("TrustFlowProfilePageActivity", new Dictionary<string, object> { ["ProfileOwnerUserNumber"] = 1003, ["SpecificProfileVisit"] = true }));
			Assert.Matches ("txtToaster(Upper|Lower)Section: TextView \".*Carla", carla);
			Assert.Contains ("-- toast: Carla Mendes is now in your top 25.", Tap ("imgTopUser"));
			Assert.Contains ("-- toast: Carla Mendes was removed from your top 25.", Tap ("imgTopUser"));
			Assert.Contains ("-- toast: Carla Mendes is now in your top 25.", Tap ("imgTopUser"));
			Assert.Contains (1003, Me.favorites);
			lock (Server.Api)
				Me.favorites.RemoveAll (n => n > 9000);
			Assert.Contains ("webView1: WebView url=http://www.velsavo.com/Earnings/Slider.aspx?u=1001&view=DisplaySelectedMetal%3d1", Do (() => Phone.Pick ("tfProfileEarningsSlider", 50)));
		}

		[Fact]
		public void AProfileOfAnUnknownMemberLeavesForTheHomePage ()
		{
			Home ();
			Assert.Contains ("== MobileProfileWebViewActivity", Do (() => Phone.Open ("TrustFlowProfilePageActivity", new Dictionary<string, object> { ["ProfileOwnerUserNumber"] = 9999, ["SpecificProfileVisit"] = true })));
		}

		[Fact]
		public void TheDisplaySettingsButtonOpensTheNotificationSettingsPage ()
		{
			Assert.Contains ("btnDisplaySettings: Button \"Display settings\"", Do (() => Phone.Open ("DisplaySettingsActivity", null)));
			Assert.Contains ("generalWebView: WebView url=http://profile.example/Navigation/ControlNotificationSettings.aspx?source=mobile", Tap ("btnDisplaySettings"));
		}
	}
}
