using System.Linq;
using Android.App;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class ProtectAccountTests
	{
		static VelsavoServer.User User (string email) => Server.Api.S.users.Single (u => u.email == email);

		/// <summary>More, Protect your account, the protection progress, then the identity screen.</summary>
		static void Identity (string email, string password)
		{
			More (email, password);
			Tap ("b009");
			Assert.Contains ("level 1 protection", Tap ("StartVerificationButton"));
			Tap ("StartVerificationButton");
		}

		static string CardForm (string email, string password)
		{
			Identity (email, password);
			Tap ("CreditCardButton");
			foreach (var (id, text) in new[] { ("FirstNameField", "Ben"), ("LastNameField", "Harbor"), ("CardNumberField", "4111111111111111"),
				("SecurityCodeField", "123"), ("BillingAddressLineOneField", "1 Pier Road"), ("CityField", "Bergen"), ("ZipcodeField", "5003") })
				Type (id, text);
			Tap ("expirationMonth");
			Do (() => Phone.PressDialogButton ("2030-03-01"));
			Tap ("expirationYear");
			return Do (() => Phone.PressDialogButton ("2030-03-01"));
		}

		[Fact]
		public void ACardWithTheServersCountryAndStateIsStored ()
		{
			var form = CardForm ("ben@velsavo.example", "Harbor#2016");
			Assert.Contains ("\"Canada\"", form);
			Assert.Contains ("\"California\"", form);
			var home = Tap ("ContinueButton");
			Assert.Contains ("== MobileProfileWebViewActivity", home);
			Assert.Equal ("**** 1111", User ("ben@velsavo.example").Get ("card"));
		}

		[Fact]
		public void TheCodeAndTheServerCheckTheCardForm ()
		{
			CardForm ("david@velsavo.example", "Seoul#2016");
			Type ("CityField", "");
			Assert.Contains ("Please fill in every required field.", Tap ("ContinueButton"));
			Type ("CityField", "Oslo");
			Do (() => Phone.Pick ("CountrySpinner", 3));
			var screen = Tap ("ContinueButton");
			Assert.Contains ("ErrorMessage: TextView \"State is required.\"", screen);
			Assert.Null (User ("david@velsavo.example").Get ("card"));
		}

		[Fact]
		public void PayPalOpensItsLinkAndChecksTheApproval ()
		{
			Identity ("carla@velsavo.example", "Lisbon#2016");
			Tap ("PayPalButton");
			Assert.Contains ("ConnectPayPal.aspx?u=1003", Tap ("securityflow_continue_to_paypal"));
			Do (() => Phone.Back ());
			Assert.Contains ("Your PayPal account is not linked yet.", Tap ("securityflow_check_paypal_link"));
			User ("carla@velsavo.example").settings ["paypal"] = "approved";
			Assert.Contains ("== MobileProfileWebViewActivity", Tap ("securityflow_check_paypal_link"));
		}

		[Fact]
		public void AChosenQuestionAndItsAnswerAreStored ()
		{
			SignIn ("elena@velsavo.example", "Coach#2016");
			Do (() => Phone.Open ("SecurityFlowSecurityQuestionActivity", null));
			Assert.Contains ("Please choose a question.", Tap ("SubmitButton"));
			Do (() => Phone.Pick ("QuestionsList", 3));
			Assert.Contains ("Please enter an answer.", Tap ("SubmitButton"));
			Type ("AnswerInput", "Beetle");
			Assert.Contains ("== MoreActivity", Tap ("SubmitButton"));
			var elena = User ("elena@velsavo.example");
			Assert.Equal (("3", "Beetle"), (elena.Get ("securityQuestion"), elena.Get ("securityAnswer")));
		}

		[Fact]
		public void FeedbackSendsTheScoreAndBothTexts ()
		{
			More ("ben@velsavo.example", "Harbor#2016");
			Tap ("b004");
			Do (() => Phone.Pick ("HappyFeedbackScoreSeekBar", 9));
			Type ("PositiveFeedbackEditText", "Quick feed");
			Type ("PositiveFeedbackEditText2", "Dark mode");
			Assert.Contains ("Thank you for your feedback!", Tap ("SubmitFeedbackButton"));
			var f = Server.Api.S.Records.Last (r => r.Name == "ApplicationFeedback").Fields;
			Assert.Equal (("9", "Quick feed", "Dark mode"), (f ["rating"], f ["positive"], f ["negative"]));
		}

		[Fact]
		public void ABugReportNeedsADescription ()
		{
			More ("ben@velsavo.example", "Harbor#2016");
			Tap ("b005");
			Assert.Contains ("Please describe the bug.", Tap ("SubmitButton"));
			Type ("DescribeEditText", "Photos load slowly");
			var screen = Tap ("SubmitButton");
			Assert.Contains ("-- toast: Bug reported", screen);
			Assert.Contains (Server.Api.S.Records, r => r.Name == "UserBugReport" && r.Fields ["Description"] == "Photos load slowly");
		}
	}
}
