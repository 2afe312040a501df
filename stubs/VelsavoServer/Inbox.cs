// Stand-in for the back end's inbox handlers: conversation lists, histories, new messages, replies and conversation actions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelsavoServer
{
	public partial class Api
	{
		IEnumerable<Conversation> Inbox(User u) => S.conversations.Where(c => c.users.Contains(u.number) && !c.deleted.Contains(u.number));
		int Unread(User u) => u == null ? 0 : Inbox(u).Count(c => !c.read.Contains(u.number));

		internal object Compose(User from, IEnumerable<User> to, string subject, string text)
		{
			var c = new Conversation { id = S.NextId(), subject = subject ?? "", users = to.Select(u => u.number).Prepend(from.number).Distinct().ToList() };
			S.conversations.Add(c);
			Post(c, from, text);
			return new { success = true };
		}

		void Post(Conversation c, User from, string text)
		{
			c.messages.Add(new Msg { id = S.NextId(), from = from.number, text = text ?? "", date = DateTime.UtcNow });
			c.read.Clear();
			c.read.Add(from.number);
			c.deleted.Clear();
		}

		object Row(Conversation c, User u)
		{
			var last = c.messages.Last();
			var other = U(c.users.FirstOrDefault(n => n != u.number, u.number));
			return new {
				conversationID = c.id, lastMessageDate = last.date, lastMessageID = last.id, participantCount = c.users.Count, displayUserNo = other.number,
				startedByUserNo = c.messages[0].from, startDate = c.messages[0].date, c.subject, lastMessagePreview = last.text.Length > 80 ? last.text.Substring(0, 80) : last.text,
				isRead = c.read.Contains(u.number), replied = last.from == u.number, profileUserInfo = Info(other, u), color = Gauge(other), ConversationSource = c.source,
				starredConversation = new { ParticipantUserNumber = other.number, ConversationID = c.id, MessageID = last.id, Reason = c.starred.Contains(u.number) ? 2 : 0 }
			};
		}

		object Message(Msg m, Conversation c, User v) => new {
			messageID = m.id, messageDate = m.date, senderID = m.from, message = m.text, contentType = 1, ConversationID = c.id, profileUserInfo = Info(U(m.from), v), color = Gauge(U(m.from))
		};

		object History(Conversation c, User u)
		{
			return new {
				success = true, messages = c.messages.Select(m => Message(m, c, u)), lastMessageInfo = c.messages.Last().id.ToString(),
				participents = c.users.Where(n => n != u.number).Select(n => new { UserInfo = Info(U(n), u), color = Gauge(U(n)) })
			};
		}

		Conversation Find(Req r) => r.User == null ? null : Inbox(r.User).FirstOrDefault(c => c.id == r.Long("ConversationIDs") || c.id == r.Long("Conversation"));

		public object MessageList(Req r)
		{
			var u = r.User;
			if (u == null)
				return new { };
			long before = long.TryParse(r["messageDates"], out var t) ? t : long.MaxValue;
			var page = Inbox(u).Where(c => r["filter"] != "Unread" || !c.read.Contains(u.number)).Where(c => r["filter"] != "Starred" || c.starred.Contains(u.number))
				.OrderByDescending(c => c.messages.Last().date).Where(c => c.messages.Last().date.Ticks < before).Take(20).ToList();
			return new { messageList = page.Select(c => Row(c, u)), messageDates = page.Count > 0 ? page.Last().messages.Last().date.Ticks.ToString() : r["messageDates"], isSuccessCoach = u.isCoach };
		}

		public object MessengerUnreadMessages(Req r) => new { UnreadMessagesBubbleCount = Unread(r.User), UnreadMessagesBubbleVisible = Unread(r.User) > 0 };

		public object ConversationHistory(Req r)
		{
			if (!(Find(r) is Conversation c))
				return Fail("This conversation is not in your inbox.");
			if (!c.read.Contains(r.User.number))
				c.read.Add(r.User.number);
			return History(c, r.User);
		}

		public object ConversationMessageStream(Req r) => new {
			messages = Find(r)?.messages.Where(m => m.id > r.Long("PastMessage")).Select(m => Message(m, Find(r), r.User)) ?? Enumerable.Empty<object>(), refreshSeconds = 3
		};

		public object ConversationHanlder(Req r)
		{
			var c = Find(r);
			var me = r.User?.number ?? 0;
			if (c == null)
				return Fail("This conversation is not in your inbox.");
			switch (r["Action"]) {
				case "Reply":
					if (string.IsNullOrWhiteSpace(r["reply"]))
						return Fail("Please write a message.");
					Post(c, r.User, r["reply"]);
					break;
				case "MarkRead": c.read.Remove(me); c.read.Add(me); break;
				case "MarkUnread": c.read.Remove(me); break;
				case "Star": c.starred.Remove(me); c.starred.Add(me); break;
				case "Unstar": c.starred.Remove(me); break;
				case "Delete": c.deleted.Add(me); break;
				case "MarkSpam":
					c.deleted.Add(me);
					Rec(r);
					break;
				default: return Fail("Unknown action " + r["Action"]);
			}
			return History(c, r.User);
		}

		public object MessageComposeHandler(Req r)
		{
			var to = (r["recipientID"] ?? "").Split(',').Select(n => U(int.TryParse(n, out var i) ? i : 0)).ToList();
			if (r.User == null)
				return Fail(NotSignedIn);
			if (to.Count == 0 || to.Contains(null))
				return Fail("Please choose who the message is for.");
			if (string.IsNullOrWhiteSpace(r["message"]) && string.IsNullOrWhiteSpace(r["subject"]))
				return Fail("Please write a subject or a message.");
			return Compose(r.User, to, r["subject"], r["message"]);
		}

		public object MessageRecipientAutoComplete(Req r) => new {
			success = true, suggestions = r.User == null ? null : S.users.Where(u => u != r.User && u.name.Contains(r["nm"] ?? "", StringComparison.OrdinalIgnoreCase))
				.OrderByDescending(u => r.User.friends.Contains(u.number)).Take(10).Select(u => new { UserInfo = Info(u, r.User), color = Gauge(u) })
		};
	}
}
