using System;
using System.Linq;
using Android.App;
using AddressBook = Xamarin.Contacts.AddressBook;
using Contact = Xamarin.Contacts.Contact;
using Email = Xamarin.Contacts.Email;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class InviteTests
	{
		static VelsavoServer.State S => Server.Api.S;

		/// <summary>A member just registered on the web page (which the app only shows): no friends, no categories.</summary>
		static VelsavoServer.User NewMember ()
		{
			lock (Server.Api) {
				var u = new VelsavoServer.User { number = S.users.Max (x => x.number) + 1, name = "Nora New", password = "Fresh#2016", joined = DateTime.UtcNow };
				u.id = u.token = "nora" + u.number;
				u.email = u.id + "@velsavo.example";
				S.users.Add (u);
				return u;
			}
		}

		/// <summary>The phone's address book holds these (name, email) contacts.</summary>
		static void Contacts (params string[] people)
		{
			AddressBook.DeviceContacts.Clear ();
			AddressBook.DeviceContacts.AddRange (people.Select (p => new Contact { DisplayName = p.Split (';') [0], Emails = new[] { new Email { Address = p.Split (';') [1] } } }));
		}

		const string Ben = "Ben Okafor;ben@velsavo.example", Carla = "Carla Mendes;carla@velsavo.example", Zoe = "Zoe Quinn;zoe@example.org";

		static string ChooseContacts (VelsavoServer.User u)
		{
			Home (u.email, u.password);
			Tap ("imgInvite");
			return Allow (Tap ("chooseContacts"));
		}

		static bool Invited (VelsavoServer.User u, string email, string sync) => S.Records.Any (r => r.Name == "Invitation" && r.User == u.number && r.Fields ["email"] == email && r.Fields ["sync"] == sync);

		[Fact]
		public void AfterRegisteringSyncInvitesTheContactsShowsTheMembersThenSetsTheProfileUrlAndTheLocation ()
		{
			var u = NewMember ();
			Contacts (Ben, Zoe);
			Do (() => Phone.Open ("ShowRegistrationWebViewActivity", null));
			Do (() => Phone.FollowLink ("velsavo.com://webview/?me=" + u.token + "&url=https://secure.velsavo.com/Welcome.aspx"));
			Allow (Do (() => Phone.FollowLink ("velsavo.com://home/?Redirecting=regFinished")));
			var members = Tap ("btnSync");
			Assert.Contains ("txtName: TextView \"Ben Okafor\"", members);
			Assert.DoesNotContain ("Zoe", members);
			Assert.True (Invited (u, "zoe@example.org", "1"));
			Type ("editProfileURL", "http://www.velsavo.com/annaberg");
			Assert.Contains ("-- toast: annaberg is taken.", Tap ("btnSet"));
			Type ("editProfileURL", "http://www.velsavo.com/" + u.id + "x");
			Assert.Contains ("-- toast: Success", Tap ("btnSet"));
			Assert.Equal (u.id + "x", u.Get ("vanity"));
			Tap ("btnContinue");
			Type ("edit_address", "Bryggen 1, Bergen, Norway");
			Assert.Contains ("== MobileProfileWebViewActivity", Tap ("btn_set_location"));
			Assert.Equal ("Norway", u.Get ("country"));
			Assert.Contains ("txt_location_shown: TextView \"Bryggen 1, Bergen, Norway\"", Do (() => Phone.Open ("TrustFlowGeoLocationPageActivity", null)));
		}

		[Fact]
		public void ChosenContactsCanBeGivenAnInviteOrFannedAndBefriendingOpensTheCategories ()
		{
			var u = NewMember ();
			Contacts (Ben, Zoe);
			var list = ChooseContacts (u);
			Assert.Contains ("tvPhoneContactCount: TextView \"2 contacts\"", list);
			Assert.Contains ("imgGiveCheck", Tap ("btnGive"));
			Assert.True (Invited (u, "zoe@example.org", "0"));
			Assert.Contains ("imgFanCheck", Tap ("btnFan"));
			Assert.Contains (1002, u.following);
			Assert.Contains ("== FriendCategoryActivity", Tap ("btnFriend"));
		}

		[Fact]
		public void FriendCategoriesAreCreatedAndDeletedAndDoneSendsTheFriendRequestWithTheChoice ()
		{
			var u = NewMember ();
			Contacts (Carla);
			ChooseContacts (u);
			Assert.Contains ("categoryList: ListView 0 rows", Tap ("btnFriend"));
			Assert.Contains ("Please choose at least one person.", Tap ("done"));
			Do (() => Phone.PressDialogButton ("OK"));
			foreach (var name in new[] { "Neighbours", " ", "Work" }) {
				Tap ("createButton");
				Type ("categoryNameInput", name);
				Tap ("createButton");
			}
			Assert.Equal (new[] { "Neighbours", "Work" }, S.groups.Where (g => g.owner == u.number).Select (g => g.name));
			Tap ("subscribeCheckbox#1");
			Tap ("deleteButton");
			Assert.Contains ("Untick it", Tap ("deleteCategory#1"));
			Do (() => Phone.PressDialogButton ("OK"));
			Tap ("deleteCategory#2");
			Assert.Contains ("== InviteActivity", Tap ("done"));
			var kept = Assert.Single (S.groups, g => g.owner == u.number);
			Assert.Equal ("Neighbours " + 1003, kept.name + " " + string.Join (",", kept.members));
			Assert.Contains (1003, u.requests);
		}

		[Fact]
		public void TheFeedFilterSendsTheTickedCategories ()
		{
			var anna = S.users.Find (x => x.number == 1001);
			var saved = new[] { "friendshown", "fanshown", "influencersshown", "glist" }.ToDictionary (k => k, anna.Get);
			try {
				anna.settings ["glist"] = "";
				Home ();
				Tap ("imgMore");
				Tap ("b010");
				Assert.Contains ("category#2: TextView \"Makers\"", Tap ("filter_friends"));
				Tap ("subscribeCheckbox#2");
				Assert.Contains ("== NewsFeedActivity", Tap ("done"));
				Assert.Equal ("6002", anna.Get ("glist"));
			} finally {
				foreach (var k in saved)
					anna.settings [k.Key] = k.Value;
			}
		}

		[Fact]
		public void AMemberOverTheInvitationLimitGetsThePopUpWithTheProfileUrlInsteadOfTheList ()
		{
			var u = NewMember ();
			lock (Server.Api)
				S.Records.AddRange (Enumerable.Range (0, 500).Select (i => new VelsavoServer.Record { Name = "Invitation", User = u.number, Fields = new () { ["email"] = i + "@example.org", ["sync"] = "0" } }));
			Contacts (Ben);
			var screen = ChooseContacts (u);
			Assert.Contains ("inviteSyncLimitProfileUrlTextView: TextView \"Share your profile instead: http://www.velsavo.com/" + u.id + "\"", screen);
			Assert.Contains ("InviteListView: ListView 0 rows", screen);
			Assert.DoesNotContain ("-- dialog", Tap ("inviteSyncLimitOKButton"));
		}
	}
}
