// Stand-in for the back end's invite handlers: contact matching, invitations with bonus, invitation texts, vanity profile URL and sync cancelling.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace VelsavoServer
{
	public partial class Api
	{
		/// <summary>Each invitation sent is kept as a Record named "Invitation" (email, name, reward, sync, status).</summary>
		IEnumerable<Record> Invitations(User u) => S.Records.Where(x => x.Name == "Invitation" && x.User == u.number);

		object Invite(User u, IEnumerable<(string email, string name)> people, string reward, bool sync)
		{
			if (u == null)
				return Fail(NotSignedIn);
			int n = 0;
			foreach (var (email, name) in people.Where(p => (p.email ?? "").Contains('@'))) {
				if (Invitations(u).Any(x => x.Fields["email"] == email.Trim()))
					continue;
				S.Records.Add(new Record { Name = "Invitation", User = u.number, Date = DateTime.UtcNow, Fields = new Dictionary<string, string> { ["email"] = email.Trim(), ["name"] = (name ?? "").Trim(), ["reward"] = reward, ["sync"] = sync ? "1" : "0", ["status"] = "sent" } });
				n++;
			}
			return new { Success = true, Message = n + (n == 1 ? " invitation sent." : " invitations sent.") };
		}

		public object InvitationWithBonusHandler(Req r) => r["sync"] == "true"
			? Invite(r.User, r.All("emailList").Select((e, i) => (e, r.All("nameList").ElementAtOrDefault(i))), r["reward"], true)
			: Invite(r.User, new[] { (r["email"], r["name"]) }, r["reward"], false);

		public object InvitationHandler(Req r)
		{
			var result = Invite(r.User, new[] { (r["email"], r["name"]) }, "0", false);
			if (r.User != null && Invitations(r.User).LastOrDefault() is Record x)
				x.Fields["glist"] = r["glist"];
			return result;
		}

		public object TrustFlowSyncHandler(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			var pending = Invitations(r.User).Where(x => x.Fields["sync"] == "1" && x.Fields["status"] == "sent").ToList();
			if (r["action"] == "cancel")
				pending.ForEach(x => x.Fields["status"] = "cancelled");
			return new { Success = true, CancelledCount = r["action"] == "cancel" ? pending.Count : 0 };
		}

		public object InvitationMessageHandler(Req r) => new {
			Success = r.User != null, appStoreLink = "https://play.google.com/store/apps/details?id=com.velsavo.android",
			invitationMessage = r.User == null ? null : r.User.First + " invites you to Velsavo, where your network earns with you." + (int.TryParse(r["reward"], out var reward) && reward > 0 ? " Join and get a $" + reward + " bonus: " : " Join: ")
				+ "http://www.velsavo.com/join/" + (r.User.Get("vanity") ?? r.User.id)
		};

		public object SplashInvitationUserStatusHandler(Req r) => r.User == null ? Fail(NotSignedIn) : new {
			Success = true, totalBalance = Balance(r.User), inviteAllEnabled = true, showInviteAllButton = true, reward = 20, inviteAllButtonText = "Invite all contacts"
		};

		public object VanityUrlHandler(Req r)
		{
			var u = r.User;
			if (u == null)
				return Fail(NotSignedIn);
			var url = r["url"] ?? "";
			if (url != "get") {
				var name = url.Split('/').Last().Trim();
				if (name.Length < 3 || !name.All(char.IsLetterOrDigit))
					return Fail("A profile name needs at least 3 letters or digits.");
				if (S.users.Any(x => x != u && string.Equals(x.Get("vanity") ?? x.id, name, StringComparison.OrdinalIgnoreCase)))
					return Fail(name + " is taken.");
				u.settings["vanity"] = name;
			}
			return new { Success = true, Message = "http://www.velsavo.com/" + (u.Get("vanity") ?? u.id) };
		}

		object Found(IEnumerable<string> emails, User v)
		{
			var users = emails.Select(e => e.Trim()).Distinct(StringComparer.OrdinalIgnoreCase).Select(e => (e, u: S.users.Find(u => string.Equals(u.email, e, StringComparison.OrdinalIgnoreCase)))).Where(x => x.u != null && x.u != v).ToList();
			return new {
				users = users.ToDictionary(x => x.e, x => Info(x.u, v)), statuses = v == null ? null : users.Select(x => x.u).Distinct().ToDictionary(u => u.number, u => Rel(v, u)),
				InvitationNumOverLimit = v != null && Invitations(v).Count() >= 500, ProfileUrl = v == null ? null : "http://www.velsavo.com/" + (v.Get("vanity") ?? v.id)
			};
		}

		public object EmailAddressUserFinder(Req r) => Found((r["email"] ?? "").Split(','), r.User);

		public object ContactInfoRecordHandler(Req r)
		{
			XDocument doc;
			try {
				doc = XDocument.Parse(Encoding.UTF8.GetString(r.Body).TrimStart('\uFEFF'));
			} catch (System.Xml.XmlException) {
				return Fail("The contact list could not be read.");
			}
			var emails = doc.Descendants().Where(e => e.Name.LocalName == "emails").SelectMany(e => e.Elements()).Select(e => e.Value).ToList();
			Rec(r);
			S.Records.Last().Fields = new Dictionary<string, string> { ["contacts"] = doc.Root.Elements().Count().ToString(), ["emails"] = string.Join(",", emails) };
			return Found(emails, r.User);
		}

		public object UserPhoneNumberUpload(Req r) => Rec(r);
	}
}
