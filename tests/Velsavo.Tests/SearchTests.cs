using System;
using System.Linq;
using Android.App;
using Notification = VelsavoServer.Notification;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class SearchTests
	{
		static VelsavoServer.State S => Server.Api.S;

		[Fact]
		public void SearchShowsSuggestionsPeopleHashtagsAndRecentSearches ()
		{
			More ("elena@velsavo.example", "Coach#2016");
			Tap ("BtnSearch");
			Assert.Contains ("TextView \"David Kim\"", Type ("editText1", "davi"));
			var people = Tap ("imageButtonSubmitUserSearch");
			Assert.Contains ("== SearchUserActivity", people);
			Assert.Contains ("userNameTextView: TextView \"David Kim\"", people);
			Do (Phone.Back);
			Type ("editText1", "");
			Assert.Contains ("textViewHashtag: TextView \"#music\"", Type ("editText1", "#mus"));
			Assert.Contains ("story_statusPost: TextView \"New strings, new songs. #music\"", Do (() => Phone.Pick ("searchHistoryListView", 0)));
			Do (Phone.Back);
			Type ("editText1", "");
			var empty = Tap ("imageButtonSubmitUserSearch");
			Assert.Contains ("== SearchActivity", empty);
			Assert.DoesNotContain ("-- dialog", empty);
			Assert.Contains ("-- dialog \"", Do (() => { Phone.Type ("editText1", "zzz"); Phone.Tap ("imageButtonSubmitUserSearch"); }));
			Do (() => Phone.PressDialogButton ("positive"));
			Tap ("mobileprofileCancelButton");
			var again = Tap ("BtnSearch");
			Assert.Contains ("textViewHashtag: TextView \"#music\"", again);
			Assert.Contains ("TextView \"David Kim\"", again);
		}

		[Fact]
		public void TappingAFoundPersonOpensTheirProfileAtHome ()
		{
			More ("carla@velsavo.example", "Lisbon#2016");
			Tap ("BtnSearch");
			Type ("editText1", "ben");
			Tap ("imageButtonSubmitUserSearch");
			var home = Tap ("rltvContainer");
			Assert.Contains ("== MobileProfileWebViewActivity ==", home);
			Assert.Contains ("mobilWebview: WebView url=https://profile.velsavo.com/Profile/NewCustomProfile.aspx?u=benokafor", home);
			Assert.StartsWith ("benokafor|ben", S.users.Find (u => u.number == 1003).Get ("recent"));
		}

		[Fact]
		public void NotificationsPageAtTheEndAndOpenTheActorsProfile ()
		{
			lock (Server.Api) {
				for (int i = 0; i < 24; i++)
					S.notifications.Add (new Notification { id = S.NextId (), to = 1005, from = 1002, action = 12, entry = 12, objectType = 11, obj = 3001, date = DateTime.UtcNow.AddMinutes (-i) });
				S.notifications.Add (new Notification { id = S.NextId (), to = 1005, from = 1003, action = 11, entry = 11, objectType = 11, obj = 3001, text = "Great tips!", date = DateTime.UtcNow.AddHours (1) });
			}
			More ("elena@velsavo.example", "Coach#2016");
			var list = Tap ("b003");
			Assert.Contains ("lvNotification: ListView 20 rows", list);
			Assert.Contains ("txtDescription#1: TextView \"Carla Mendes commented on something you posted: \"Great tips!\"\"", list);
			Assert.Contains ("txtDescription#2: TextView \"Ben Okafor likes something you posted.\"", list);
			int total = S.notifications.Count (n => n.to == 1005);
			Assert.Contains ("lvNotification: ListView " + Math.Min (total, 40) + " rows", Do (() => Phone.Scroll ("lvNotification", 19)));
			Assert.Contains ("NewCustomProfile.aspx?u=carlamendes", Do (() => Phone.Pick ("lvNotification", 0)));
		}
	}
}
