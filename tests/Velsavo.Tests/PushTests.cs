using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Gms.Gcm.Iid;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class PushTests
	{
		static ISharedPreferences Prefs => Application.Context.GetSharedPreferences ("MyApp", FileCreationMode.Private);

		/// <summary>A push message for Anna, delivered to the listener service as Play Services does.</summary>
		static string Push (string url) => Do (() => Phone.StartService ("CloudNotificationListenerService", "com.google.android.c2dm.intent.RECEIVE",
			new Dictionary<string, object> { ["title"] = "Velsavo", ["message"] = "News", ["initialURL"] = url, ["UserNumber"] = "1001", ["me"] = "anna-autologin", ["qid"] = "7" }));

		[Fact]
		public void TheStartRecordsThePushTokenWithTheServer ()
		{
			var token = InstanceID.GetInstance (null).GetToken (Velsavo.NewAndroidApp.Utilities.SENDER_ID, GoogleCloudMessaging.InstanceIdScope, null);
			// The service's upload is not awaited: it may still be on its way.
			Assert.True (SpinWait.SpinUntil (() => {
				lock (Server.Api)
					return Server.Api.S.Records.Any (r => r.Name == "PushNotificationStatusRecordHandler" && r.Fields ["deviceToken"] == token);
			}, 10000));
		}

		[Fact]
		public void APushIsShownAndItsLinkOpensTheNativeScreen ()
		{
			SignIn (Anna, AnnasPassword);
			Assert.Contains ("-- notification 0: Velsavo: News", Push ("velsavo.com://home/?Redirecting=inbox"));
			Assert.Contains ("== InboxMessageActivity", Do (() => Phone.TapNotification (0)));
			lock (Server.Api)
				Assert.Contains (Server.Api.S.Records, r => r.Name == "PushNotificationStatsTrackingHandler" && r.Fields.ContainsValue ("7"));
		}

		[Fact]
		public void APushForAnotherMemberSignsHerInAndShowsThePage ()
		{
			SignIn ("ben@velsavo.example", "Harbor#2016");
			Push ("http://www.velsavo.com/WhatsNew.aspx");
			var screen = Do (() => Phone.TapNotification (0));
			Assert.Equal (1001, Prefs.GetInt ("UserNumber", 0));
			Assert.Contains ("PushNotificationWebView: WebView url=http://www.velsavo.com/WhatsNew.aspx?autologin=" + Prefs.GetString ("FormCode", "").Substring (0, 12), screen);
			Assert.Contains ("== BalanceActivity", Do (() => Phone.FollowLink ("velsavo.com://home/?Redirecting=balance")));
		}

		[Fact]
		public void APushWithASignInLinkOpensTheNativeScreenOnASignedOutPhone ()
		{
			Prefs.Edit ().PutBoolean ("SignedIn", false).Remove ("UserNumber").Remove ("FormCode").Commit ();
			Push ("velsavo.com://home/?Redirecting=balance&me=anna-autologin");
			var screen = Do (() => Phone.TapNotification (0));
			Assert.Contains ("== BalanceActivity", screen);
			Assert.Contains ("balance_Amount: TextView \"$" + Server.Api.S.transactions.Where (t => t.user == 1001).Sum (t => t.amount).ToString ("n2") + "\"", screen);
		}

		[Fact]
		public void ClosePageAndSignOutLinksAreHandled ()
		{
			SignIn (Anna, AnnasPassword);
			var page = new Dictionary<string, object> { ["initialURL"] = "http://www.velsavo.com/WhatsNew.aspx", ["IsFromNotificationPage"] = true };
			Do (() => Phone.Open ("PushNotificationWebViewActivity", page));
			for (int i = 1; i <= 6; i++)
				Assert.Contains ("PushNotificationWebView: WebView url=http://www.velsavo.com/Help.aspx?page=" + i, Do (() => Phone.FollowLink ("http://www.velsavo.com/Help.aspx?page=" + i)));
			Assert.Contains ("== BalanceActivity", Do (() => Phone.FollowLink ("http://www.velsavo.com/Help.aspx?Close=1")));
			Do (() => Phone.Open ("PushNotificationWebViewActivity", page));
			Assert.Contains ("== SignInActivity", Do (() => Phone.FollowLink ("http://www.velsavo.com/Help.aspx?SignOut=1")));
			Assert.False (Prefs.GetBoolean ("SignedIn", true));
		}

		[Fact]
		public void CashOutOpensThePageWithTheServersKeyCode ()
		{
			Home ();
			Do (() => Phone.FollowLink ("https://secure.velsavo.com/FBBank/Default.aspx"));
			var screen = Tap ("btnCashOut");
			Assert.Contains ("PushNotificationWebView: WebView url=https://secure.velsavo.com/Bank/VelsavoCashOut.aspx?u=1001&me=anna-autologin&KeyCode=", screen);
			Assert.Contains ("%3A" + Android.OS.Build.Serial, screen);
			Assert.True (Prefs.GetBoolean ("SignedIn", false)); // signed in again by the link's token
		}

		[Fact]
		public void ATestimonialIsPostedWithItsPhotoAndEmptyTextIsNot ()
		{
			SignIn (Anna, AnnasPassword);
			Allow (Do (() => Phone.Open ("PushNotificationWebViewActivity", new Dictionary<string, object> {
				["initialURL"] = "velsavo.com://home/?Redirecting=SaveTestimonial&TestimonialFormCode=t1&CashOutStoryId=55", ["UserNumber"] = "1001" })));
			int Sent () { lock (Server.Api) return Server.Api.S.Records.Count (r => r.Name == "SaveTestimonialHandler"); }
			int before = Sent ();
			Assert.Contains ("== PostCashOutStoryActivity", Tap ("post_submit"));
			Assert.Equal (before, Sent ());
			Type ("add_story", "Cashed out at last");
			Tap ("post_photo");
			Tap ("popup_tv_upload");
			Assert.Contains ("== BalanceActivity", Do (() => Phone.PressDialogButton ("Confirm")));
			lock (Server.Api) {
				var r = Server.Api.S.Records.Last (x => x.Name == "SaveTestimonialHandler");
				Assert.Equal (("Cashed out at last", "55", 1001), (r.Fields ["Testimonial"], r.Fields ["CashOutStoryId"], r.User));
				Assert.NotEmpty (Server.Api.S.Uploads [long.Parse (Path.GetFileNameWithoutExtension (r.Fields ["photo"]))]);
			}
		}

		[Fact]
		public void ATestimonialIsPostedWithAPhotoTakenWithTheCamera ()
		{
			SignIn (Anna, AnnasPassword);
			Allow (Do (() => Phone.Open ("PushNotificationWebViewActivity", new Dictionary<string, object> {
				["initialURL"] = "velsavo.com://home/?Redirecting=SaveTestimonial&TestimonialFormCode=t2&CashOutStoryId=56", ["UserNumber"] = "1001" })));
			Type ("add_story", "Cashed out again");
			Tap ("post_photo");
			Assert.Contains ("-- camera: took ", Tap ("popup_tv_camera"));
			Assert.Contains ("== BalanceActivity", Do (() => Phone.PressDialogButton ("Confirm")));
			lock (Server.Api)
				Assert.NotEmpty (Server.Api.S.Uploads [long.Parse (Path.GetFileNameWithoutExtension (Server.Api.S.Records.Last (x => x.Name == "SaveTestimonialHandler").Fields ["photo"]))]);
		}
	}
}
