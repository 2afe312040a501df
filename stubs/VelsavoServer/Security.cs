// Stand-in for the back end's security flow handlers (api.backend.example over https): questions, phone, card, PayPal, app version.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace VelsavoServer
{
	public partial class Api
	{
		/// <summary>The steps of the security flow in SecurityFlowPage order: question, mobile number, PayPal or card, password.</summary>
		internal bool[] SecuritySteps(User u) => new[] { u.Get("securityAnswer") != null, u.Get("phoneVerified") != null, u.Get("card") != null || u.Get("paypal") != null, !string.IsNullOrEmpty(u.password) };

		public object AppVersionStatusCheckHandler(Req r)
		{
			bool ok = !Version.TryParse(r["appVersion"], out var v) || v >= Version.Parse(S.minAppVersion);
			return new { Success = ok, Message = ok ? null : "Please update Velsavo to version " + S.minAppVersion + " or later." };
		}

		public object SecurityQuestions(Req r) => new { SecurityQuestionsList = S.securityQuestions };
		public object CountryStateListHandler(Req r) => new { success = true, countryIDs = S.countries.Keys, countryNames = S.countries, stateIDs = S.states.Keys, stateNames = S.states };
		public object CountryDialingCodeHandler(Req r) => new { success = true, countryDialingCodes = S.dialingCodes, countryNames = S.dialingCodes.Keys.ToDictionary(k => k, k => S.countries.GetValueOrDefault(k)), countryIDs = S.dialingCodes.Keys, phoneNumberMaximumLength = 15 };
		public object SecurityProgress(Req r) => r.User == null ? Fail(NotSignedIn) : new { success = true, percentageValueText = new[] { 5, 5, 20, 50, 100 }[SecuritySteps(r.User).Count(b => b)] };
		public object SecurityFlowPayPal(Req r) => r.User == null ? Fail(NotSignedIn) : new { success = true, PayPalURL = "https://secure.velsavo.com/Bank/ConnectPayPal.aspx?u=" + r.User.number };
		public object SecurityPayPalCheck(Req r) => new { success = r.User?.Get("paypal") != null, status = r.User?.Get("paypal") ?? "NotConnected" };
		public object RegistrationFlowBankCheck(Req r) => Rec(r);

		public object SecurityQuestionAndAnswer(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			if (!S.securityQuestions.ContainsKey(r.Int("questionID")))
				return Fail("Please choose a security question.");
			if ((r["answer"] ?? "").Trim().Length < 2)
				return Fail("Please enter an answer of at least 2 characters.");
			r.User.settings["securityQuestion"] = r["questionID"];
			r.User.settings["securityAnswer"] = r["answer"].Trim();
			return new { success = true };
		}

		public object SecurityFlowCreditCardHandler(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			var errors = new List<string>();
			var digits = new string((r["CCNum"] ?? "").Where(char.IsDigit).ToArray());
			int sum = 0;
			for (int i = 0; i < digits.Length; i++) {
				int d = (digits[digits.Length - 1 - i] - '0') * (i % 2 + 1);
				sum += d > 9 ? d - 9 : d;
			}
			if (digits.Length < 13 || sum % 10 != 0)
				errors.Add("The card number is not valid.");
			if (!int.TryParse(r["ExpYear"], out var y) || !int.TryParse(r["ExpMonth"], out var m) || m < 1 || m > 12 || new DateTime(y < 100 ? 2000 + y : y, m, 1).AddMonths(1) <= DateTime.UtcNow)
				errors.Add("The card has expired.");
			if (!(r["CSC"] ?? "").All(char.IsDigit) || (r["CSC"] ?? "").Length is < 3 or > 4)
				errors.Add("The security code is not valid.");
			foreach (var f in new[] { "FirstName", "LastName", "BillingAddress", "City", "State", "ZipCode", "Country" })
				if (string.IsNullOrWhiteSpace(r[f]))
					errors.Add(f + " is required.");
			if (errors.Count > 0)
				return new { success = false, errorMessage = errors[0], errors };
			r.User.settings["card"] = "**** " + digits.Substring(digits.Length - 4);
			return new { success = true };
		}

		public object PhoneVerificationHandler(Req r)
		{
			var u = r.User;
			if (u == null)
				return Fail(NotSignedIn);
			if (r["Action"] == "VerifyMobile") {
				if ((r["MobileNumber"] ?? "").Count(char.IsDigit) < 6)
					return Fail("Please enter your full mobile number.");
				u.settings["phone"] = "+" + S.dialingCodes.GetValueOrDefault(r.Int("MobileCountry")) + " " + r["MobileNumber"];
				u.settings["phoneToken"] = Guid.NewGuid().ToString("N");
			} else if (r["SecurityToken"] != u.Get("phoneToken") || u.Get("phoneToken") == null)
				return Fail("This verification has expired. Please enter your number again.");
			else if (r["Action"] != "ResendSecurityCode") {
				if (r["SecurityCode"] != u.Get("phoneCode"))
					return Fail("The code you entered is not correct.");
				u.settings["phoneVerified"] = u.Get("phone");
				return new { success = true, securityToken = r["SecurityToken"] };
			}
			u.settings["phoneCode"] = new Random().Next(1000, 10000).ToString();
			S.Records.Add(new Record { Name = "SMS", User = u.number, Date = DateTime.UtcNow, Fields = new Dictionary<string, string> { ["to"] = u.Get("phone"), ["text"] = "Your Velsavo code is " + u.Get("phoneCode") } });
			return new { success = true, securityToken = u.Get("phoneToken") };
		}

		public object WebExceptionTestHandler(Req r)
		{
			Thread.Sleep(Math.Clamp(r.Int("delayTime"), 0, 5000));
			r.Status = r.Int("errorCode") is int code && code >= 200 && code < 600 ? code : 500;
			return new { success = r.Status == 200 };
		}
	}
}
