using System.Linq;
using Android.App;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class ProtectAccountTests
	{
		/// <summary>Signs in and opens More; the first sign-in on the device asks for permissions.</summary>
		internal static string More (string email, string password)
		{
			if (SignIn (email, password).Contains ("-- dialog \"Permission\""))
				Do (() => Phone.PressDialogButton ("positive"));
			return Do (() => Phone.Tap ("imgMore"));
		}

		static VelsavoServer.User User (string email) => Server.Api.S.users.Single (u => u.email == email);

		/// <summary>More, Protect your account, the protection progress, then the identity screen.</summary>
		static void Identity (string email, string password)
		{
			More (email, password);
			Do (() => Phone.Tap ("b009"));
			Assert.Contains ("level 1 protection", Do (() => Phone.Tap ("StartVerificationButton")));
			Do (() => Phone.Tap ("StartVerificationButton"));
		}

		static string CardForm (string email, string password)
		{
			Identity (email, password);
			Do (() => Phone.Tap ("CreditCardButton"));
			foreach (var (id, text) in new[] { ("FirstNameField", "Ben"), ("LastNameField", "Harbor"), ("CardNumberField", "4111111111111111"),
				("SecurityCodeField", "123"), ("BillingAddressLineOneField", "1 Pier Road"), ("CityField", "Bergen"), ("ZipcodeField", "5003") })
				Do (() => Phone.Type (id, text));
			Do (() => Phone.Tap ("expirationMonth"));
			Do (() => Phone.PressDialogButton ("2030-03-01"));
			Do (() => Phone.Tap ("expirationYear"));
			return Do (() => Phone.PressDialogButton ("2030-03-01"));
		}

		[Fact]
		public void ACardWithTheServersCountryAndStateIsStored ()
		{
			var form = CardForm ("ben@velsavo.example", "Harbor#2016");
			Assert.Contains ("\"Canada\"", form);
			Assert.Contains ("\"California\"", form);
			var home = Do (() => Phone.Tap ("ContinueButton"));
			Assert.Contains ("== MobileProfileWebViewActivity", home);
			Assert.Equal ("**** 1111", User ("ben@velsavo.example").Get ("card"));
		}

		[Fact]
		public void TheCodeAndTheServerCheckTheCardForm ()
		{
			CardForm ("david@velsavo.example", "Seoul#2016");
			Do (() => Phone.Type ("CityField", ""));
			Assert.Contains ("Please fill in every required field.", Do (() => Phone.Tap ("ContinueButton")));
			Do (() => Phone.Type ("CityField", "Oslo"));
			Do (() => Phone.Pick ("CountrySpinner", 3));
			var screen = Do (() => Phone.Tap ("ContinueButton"));
			Assert.Contains ("ErrorMessage: TextView \"State is required.\"", screen);
			Assert.Null (User ("david@velsavo.example").Get ("card"));
		}

		[Fact]
		public void PayPalOpensItsLinkAndChecksTheApproval ()
		{
			Identity ("carla@velsavo.example", "Lisbon#2016");
			Do (() => Phone.Tap ("PayPalButton"));
			Assert.Contains ("ConnectPayPal.aspx?u=1003", Do (() => Phone.Tap ("securityflow_continue_to_paypal")));
			Do (() => Phone.Back ());
			Assert.Contains ("Your PayPal account is not linked yet.", Do (() => Phone.Tap ("securityflow_check_paypal_link")));
			User ("carla@velsavo.example").settings ["paypal"] = "approved";
			Assert.Contains ("== MobileProfileWebViewActivity", Do (() => Phone.Tap ("securityflow_check_paypal_link")));
		}

		[Fact]
		public void AChosenQuestionAndItsAnswerAreStored ()
		{
			SignIn ("elena@velsavo.example", "Coach#2016");
			Do (() => Phone.Open ("SecurityFlowSecurityQuestionActivity", null));
			Assert.Contains ("Please choose a question.", Do (() => Phone.Tap ("SubmitButton")));
			Do (() => Phone.Pick ("QuestionsList", 3));
			Assert.Contains ("Please enter an answer.", Do (() => Phone.Tap ("SubmitButton")));
			Do (() => Phone.Type ("AnswerInput", "Beetle"));
			Assert.Contains ("== MoreActivity", Do (() => Phone.Tap ("SubmitButton")));
			var elena = User ("elena@velsavo.example");
			Assert.Equal (("3", "Beetle"), (elena.Get ("securityQuestion"), elena.Get ("securityAnswer")));
		}

		[Fact]
		public void FeedbackSendsTheScoreAndBothTexts ()
		{
			More ("ben@velsavo.example", "Harbor#2016");
			Do (() => Phone.Tap ("b004"));
			Do (() => Phone.Pick ("HappyFeedbackScoreSeekBar", 9));
			Do (() => Phone.Type ("PositiveFeedbackEditText", "Quick feed"));
			Do (() => Phone.Type ("PositiveFeedbackEditText2", "Dark mode"));
			Assert.Contains ("Thank you for your feedback!", Do (() => Phone.Tap ("SubmitFeedbackButton")));
			var f = Server.Api.S.Records.Last (r => r.Name == "ApplicationFeedback").Fields;
			Assert.Equal (("9", "Quick feed", "Dark mode"), (f ["rating"], f ["positive"], f ["negative"]));
		}

		[Fact]
		public void ABugReportNeedsADescription ()
		{
			More ("ben@velsavo.example", "Harbor#2016");
			Do (() => Phone.Tap ("b005"));
			Assert.Contains ("Please describe the bug.", Do (() => Phone.Tap ("SubmitButton")));
			Do (() => Phone.Type ("DescribeEditText", "Photos load slowly"));
			var screen = Do (() => Phone.Tap ("SubmitButton"));
			Assert.Contains ("-- toast: Bug reported", screen);
			Assert.Contains (Server.Api.S.Records, r => r.Name == "UserBugReport" && r.Fields ["Description"] == "Photos load slowly");
		}
	}
}
