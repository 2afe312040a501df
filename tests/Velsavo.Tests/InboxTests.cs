using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Conversation = VelsavoServer.Conversation;
using Msg = VelsavoServer.Msg;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class InboxTests
	{
		static VelsavoServer.State S => Server.Api.S;

		static string Inbox (string email, string password)
		{
			Home (email, password);
			return Tap ("imgMyMessage");
		}

		/// <summary>The id name of the view on the screen that shows this text.</summary>
		static string Row (string screen, string text) => Regex.Match (screen, @"(\S+): TextView """ + Regex.Escape (text) + @"""").Groups [1].Value;

		/// <summary>A conversation from one member to another, read by both.</summary>
		static Conversation Talk (string subject, int from, int to)
		{
			var c = new Conversation { id = S.NextId (), subject = subject, users = { from, to }, read = { from, to } };
			c.messages.Add (new Msg { id = S.NextId (), from = from, text = subject + "?", date = DateTime.UtcNow });
			lock (Server.Api)
				S.conversations.Add (c);
			return c;
		}

		static int Toast (string screen, string text) => screen.Contains ("-- toast: " + text) ? 1 : 0;

		[Fact]
		public void TheTabsAndTheLongPressActionsFollowTheServer ()
		{
			var tripod = Talk ("Tripod", 1004, 1003);
			var strap = Talk ("Strap", 1005, 1003);
			var all = Inbox ("carla@velsavo.example", "Lisbon#2016");
			Assert.Contains ("\"Tripod\"", all);
			Assert.Contains ("\"Strap\"", all);
			Assert.DoesNotContain ("\"Tripod\"", Tap ("txtUnread"));
			// Two tabs tapped at once: the first tab's page, answered after the second tap, stays out.
			Assert.DoesNotContain ("\"Tripod\"", Do (() => Phone.Current.RunOnUiThread (() => { Phone.Tap ("txtAll"); Phone.Tap ("txtUnread"); })));
			Assert.Contains ("txtRead: TextView \"Mark as unread\"", Do (() => Phone.LongTap (Row (Tap ("txtAll"), "Tripod"))));
			Tap ("txtRead");
			Assert.Contains ("\"Tripod\"", Tap ("txtUnread"));
			Do (() => Phone.LongTap (Row (Tap ("txtAll"), "Tripod")));
			Tap ("txtStar");
			var starred = Tap ("txtStarred");
			Assert.Contains ("\"Tripod\"", starred);
			Assert.Contains ("@drawable/StarFilled", starred);
			Assert.DoesNotContain ("\"Strap\"", starred);
			Do (() => Phone.LongTap (Row (Tap ("txtAll"), "Strap")));
			Assert.DoesNotContain ("\"Strap\"", Tap ("txtReportSpam"));
			Do (() => Phone.LongTap (Row (Phone.Screen (), "Tripod")));
			Assert.DoesNotContain ("\"Tripod\"", Tap ("txtDelete"));
			Assert.Contains (1003, tripod.deleted);
			Assert.Contains (1003, strap.deleted);
			Assert.Contains (S.Records, r => r.Name == "ConversationHanlder" && r.Fields ["Action"] == "MarkSpam");
		}

		[Fact]
		public void AConversationShowsRepliesAndWhatTheServerGains ()
		{
			var lens = Talk ("Lens", 1003, 1004);
			var open = Tap (Row (Inbox ("david@velsavo.example", "Seoul#2016"), "Lens"));
			Assert.Contains ("row_inbox_detail_tvOtherMessage: TextView \"Lens?\"", open);
			Tap ("msgdetails_tvSend");
			Assert.Single (lens.messages);
			Type ("msgdetails_editReply", "Which mount & size?");
			Assert.Contains ("TextView \"Which mount & size?\"", Tap ("msgdetails_tvSend"));
			lock (Server.Api)
				lens.messages.Add (new Msg { id = S.NextId (), from = 1003, text = "Canon EF.", date = DateTime.UtcNow });
			for (int i = 0; i < 40 && !Phone.Screen ().Contains ("\"Canon EF.\""); i++)
				Thread.Sleep (250);
			Assert.Contains ("row_inbox_detail_tvOtherMessage#2: TextView \"Canon EF.\"", Do (() => { }));
			Tap ("msgdetails_more");
			Tap ("popup_tv_read");
			Do (Phone.Back);
			if (Phone.Screen ().Contains ("== InboxMessageDetailActivity"))
				Do (Phone.Back); // the first Back closed the keyboard
			Assert.DoesNotContain (1004, lens.read);
		}

		[Fact]
		public void AMessagePushOpensTheConversationWithItsNotificationSwitch ()
		{
			Home ("david@velsavo.example", "Seoul#2016");
			var pushed = Do (() => Phone.StartService ("CloudNotificationListenerService", "com.google.android.c2dm.intent.RECEIVE", new Dictionary<string, object> {
				["title"] = "Carla", ["message"] = "New message", ["initialURL"] = "velsavo.com://home/?Redirecting=inbox&messageid=5003", ["type"] = "inbox", ["settingText"] = "Message", ["UserNumber"] = "1004" }));
			int id = int.Parse (Regex.Matches (pushed, @"-- notification (\d+): Carla").Last ().Groups [1].Value);
			var open = Do (() => Phone.TapNotification (id));
			Assert.Contains ("\"Does the camera come with a lens cap?\"", open);
			Assert.Contains ("notifications_switch: Switch [x] \"Message Notification\"", open);
			Tap ("notifications_switch");
			Assert.Equal ("off", S.users.Find (u => u.number == 1004).Get ("pref:android:inbox"));
		}

		[Fact]
		public void ComposingNeedsARecipientAndSendsToTheChosenOne ()
		{
			Inbox ("ben@velsavo.example", "Harbor#2016");
			Tap ("btnNewMessage");
			Assert.Equal (1, Toast (Tap ("sendButton"), "Please add a recipient."));
			Assert.Contains ("txt_searchNameResult: TextView \"Carla Mendes\"", Type ("recepientInputText", "car"));
			Assert.Contains ("TextView \" Carla Mendes \"", Do (() => Phone.Pick ("suggestionListView", 0)));
			Assert.Equal (1, Toast (Tap ("sendButton"), "Please enter a subject and a message."));
			Type ("subject", "Strap colours");
			Type ("message", "Brown & 2+ cm?");
			var inbox = Tap ("sendButton");
			Assert.Equal (1, Toast (inbox, "Message sent."));
			Assert.Contains ("txtMessageSubject#1: TextView \"Strap colours\"", inbox);
			Assert.Contains (S.conversations, c => c.subject == "Strap colours" && c.users.SequenceEqual (new[] { 1002, 1003 }) && c.messages [0].text == "Brown & 2+ cm?");
		}

		[Fact]
		public void AskingTheSuccessCoachWritesToTheCoach ()
		{
			Home ("ben@velsavo.example", "Harbor#2016");
			Tap ("imgMore");
			Assert.Contains ("TextView \" Elena Rossi (Your Success Coach) \" (disabled)", Tap ("BtnSpeakSuccessCoach"));
			Type ("subject", "Pricing help");
			Assert.Equal (1, Toast (Tap ("sendButton"), "Message sent."));
			Assert.Contains (S.conversations, c => c.subject == "Pricing help" && c.users.SequenceEqual (new[] { 1002, 1005 }));
		}
	}
}
