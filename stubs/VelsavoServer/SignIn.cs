// Stand-in for the back end's sign-in and account handlers (mobile.example over https, and the account calls on mobile.velsavo.com).
using System;
using System.Linq;
using System.Net;

namespace VelsavoServer
{
	public partial class Api
	{
		public object Login(Req r)
		{
			var me = r["me"];
			var u = string.IsNullOrEmpty(me) ? S.users.Find(x => string.Equals(x.email, r["name"], StringComparison.OrdinalIgnoreCase) || x.id == r["name"])
				: S.users.Find(x => x.token == me);
			if (u == null)
				return Fail(string.IsNullOrEmpty(me) ? "There is no account for " + r["name"] + "." : "This sign-in link is no longer valid.");
			if (string.IsNullOrEmpty(me) && (string.IsNullOrEmpty(u.password) || u.password != r["password"]))
				return Fail("The password you entered is incorrect.");
			S.SignedIn = u;
			int step = SecuritySteps(u).ToList().IndexOf(false);
			return new {
				success = true, isInfluencer = u.influencer, emailAddress = u.email, status = new { user = u.number, formCode = WebUtility.UrlEncode(FormCode(u)) },
				accountInfoMissing = string.IsNullOrEmpty(u.password), showSecurityFlow = step >= 0, securityFlowStep = step + 1, ShowLocation = u.Get("latitude") == null
			};
		}

		public object AccountRecovery(Req r)
		{
			if (!S.users.Any(u => string.Equals(u.email, r["email"], StringComparison.OrdinalIgnoreCase)))
				return Fail("No account uses the e-mail address " + r["email"] + ".");
			return Rec(r);
		}

		public object PushNotificationDeviceTokenRecordHandler(Req r)
		{
			var u = U(r.Int("userNumber")) ?? r.User;
			if (u == null)
				return Fail(NotSignedIn);
			if (r["action"] == "logout") {
				u.settings.Remove("deviceToken");
				if (S.SignedIn == u)
					S.SignedIn = null;
			} else
				u.settings["deviceToken"] = r["deviceToken"];
			return new { Success = true };
		}

		public object PushNotificationStatusRecordHandler(Req r)
		{
			if (r.User == null)
				return Rec(r);
			S.users.ForEach(x => x.settings.Remove("deviceID"));
			foreach (var k in new[] { "status", "deviceID", "appVersion", "deviceToken" })
				r.User.settings[k == "status" ? "pushEnabled" : k] = r[k];
			return new { Success = true };
		}

		public object SwitchesHandler(Req r) => new { signUpEnabled = true, signUpEnabledAndroid = true };
		public object GetCoachStatus(Req r) => new { hasInfluencerCoach = r.User?.coach > 0 };
		public object RecordMicroUsageStatisticHandler(Req r) => Rec(r);
		public object ExternalApplication(Req r) => S.externalApplication;

		public object InfluencerSendMessage(Req r)
		{
			var coach = U(r.User?.coach ?? 0);
			if (coach == null)
				return Rec(r);
			return Compose(r.User, new[] { coach }, r["Subject"], r["Message"] + "\n" + r["SenderName"] + ", " + r["ContactAddress"]);
		}

		public object UserPasswordReset(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			if ((r["newPassword"] ?? "").Length < 6)
				return Fail("A password needs at least 6 characters.");
			r.User.password = r["newPassword"];
			return new { success = true, formCode = FormCode(r.User) };
		}

		public object InfluencerQualification(Req r)
		{
			var inUse = S.users.Any(u => u != r.User && u.Get("twitterToken") == r["oauth_token"]);
			return new { success = !inUse, accountIsInUse = inUse, isQualifiedInfluencer = false, errorMessage = inUse ? "This Twitter account is used by another member." : null };
		}

		string EmailProblem(string email) => !(email ?? "").Contains('@') ? "Please enter a valid e-mail address."
			: S.users.Any(u => string.Equals(u.email, email, StringComparison.OrdinalIgnoreCase)) ? email + " is already registered." : null;

		public object EmailRegistration(Req r) => EmailProblem(r["email"]) is string problem ? Fail(problem) : Rec(r);

		public object ManuallySignUp(Req r)
		{
			if (EmailProblem(r["email"]) is string problem)
				return Fail(problem);
			var u = new User { number = S.users.Max(x => x.number) + 1, email = r["email"], name = r["fullName"], joined = DateTime.UtcNow, token = Guid.NewGuid().ToString("N") };
			u.id = u.email.Split('@')[0];
			u.settings["birthDate"] = r["birthDate"];
			u.settings["twitterToken"] = r["oauth_token"];
			S.users.Add(u);
			S.SignedIn = u;
			return new { success = true };
		}

		public object AccountCreationHandler(Req r)
		{
			var u = new User { number = S.users.Max(x => x.number) + 1, name = "New member", joined = DateTime.UtcNow, token = Guid.NewGuid().ToString("N") };
			u.id = "member" + u.number;
			S.users.Add(u);
			S.SignedIn = u;
			return new { Success = true, VisitorUserNumber = u.number };
		}

		public object AccountInfoEditHandler(Req r)
		{
			var u = r.User;
			if (u == null)
				return Fail(NotSignedIn);
			if (S.users.Any(x => x != u && string.Equals(x.email, r["email"], StringComparison.OrdinalIgnoreCase)))
				return Fail(r["email"] + " is already registered.");
			if ((r["newpassword"] ?? "").Length < 6)
				return Fail("A password needs at least 6 characters.");
			u.email = r["email"];
			u.password = r["newpassword"];
			if (!string.IsNullOrEmpty(r["username"]))
				u.name = r["username"];
			return new { Success = true, status = new { user = u.number, formCode = FormCode(u) }, formCode = FormCode(u) };
		}

		public object RegFlowProgressCheckHandler(Req r)
		{
			var u = S.users.Find(x => x.token == r["regToken"]);
			return new { Success = u != null && !string.IsNullOrEmpty(u.password), Message = u == null ? "Unknown registration." : u.email };
		}

		public object FacebookProfilePhotoHandler(Req r)
		{
			var u = U(r.Int("userNo")) ?? r.User;
			if (u == null)
				return Fail(NotSignedIn);
			u.settings["facebookToken"] = r["fbToken"];
			return new { Success = true, Message = PhotoUrl(u.photo) };
		}

		public object LinkProcessingHandler(Req r)
		{
			var url = r["url"];
			if (string.IsNullOrEmpty(url))
				return Fail("No link given.");
			return new { Success = true, Message = r.User == null ? url : url + (url.Contains('?') ? "&" : "?") + "autologin=" + FormCode(r.User).Substring(0, 12) };
		}
	}
}
