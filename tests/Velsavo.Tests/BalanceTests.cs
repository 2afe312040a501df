using System;
using System.Linq;
using Android.App;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class BalanceTests
	{
		/// <summary>Signs in and follows the home page's bank link to the balance screen.</summary>
		static string Balance (string email, string password)
		{
			Home (email, password);
			return Do (() => Phone.FollowLink ("https://secure.velsavo.com/FBBank/Default.aspx"));
		}

		static string Money (int user, string kind = null) => "\"$" + Server.Api.S.transactions.Where (t => t.user == user && (kind == null || t.explanation == kind)).Sum (t => t.amount).ToString ("n2") + "\"";

		[Fact]
		public void TheBalanceListsTheTransactionsAndAPullReloadsThem ()
		{
			var s = Server.Api.S;
			var screen = Balance ("carla@velsavo.example", "Lisbon#2016");
			Assert.Contains ("balance_Amount: TextView " + Money (1003), screen);
			Assert.Contains ($"BalanceTransactionList: ListView {s.transactions.Count (t => t.user == 1003)} rows", screen);
			var ad = new VelsavoServer.Txn { id = s.NextId (), user = 1003, amount = 7.5m, description = "Earnings from Ad Campaigns", explanation = "earnings", date = DateTime.UtcNow };
			lock (Server.Api)
				s.transactions.Add (ad);
			try {
				screen = Do (() => Phone.Pull ("BalanceTransactionList"));
				Assert.Contains ("balance_Amount: TextView " + Money (1003), screen);
				Assert.Contains ("typeTextView#1: TextView \"Earnings from Ad Campaigns\"", screen);
				Assert.Contains ("amountTextView#1: TextView \"$7.50\"", screen);
				// The help of an ad earning is a video, of other rows their explanation page.
				Assert.Contains ("url=http://www.portal.example/VideoCenter/VideoPlaylist.aspx?Topic=2&Video=75", Tap ("type#1"));
				Do (Phone.Back);
				Assert.Contains ("generalWebView: WebView url=http://www.velsavo.com/LearningCenter/Transaction.aspx?id=", Tap ("type#2"));
			} finally {
				lock (Server.Api)
					s.transactions.Remove (ad);
			}
		}

		[Fact]
		public void TheBalanceOpensItsBreakdown ()
		{
			Home (Anna, AnnasPassword);
			// Leaving the balance screen before its figures arrive.
			lock (Server.Api) {
				Phone.FollowLink ("https://secure.velsavo.com/FBBank/Default.aspx");
				Phone.Back ();
			}
			Do (() => { });
			Balance (Anna, AnnasPassword);
			var screen = Tap ("balanceClickable");
			Assert.Contains ("== BalanceDetailActivity", screen);
			Assert.Contains ("amountTextView1: TextView " + Money (1001), screen);
			Assert.Contains ("amountTextView7: TextView " + Money (1001, "topup"), screen); // unused top-ups
			Assert.Contains ("generalWebView: WebView url=https://secure.portal.example/FBBank/AdCredits.aspx", Tap ("textView1")); // "Buy them here"
		}

		[Fact]
		public void AMemberWithNoTransactionsGetsAnEmptyList ()
		{
			var s = Server.Api.S;
			lock (Server.Api)
				if (!s.users.Any (u => u.number == 1099))
					s.users.Add (new VelsavoServer.User { number = 1099, id = "fay", email = "fay@velsavo.example", password = "Empty#2016", name = "Fay Newman", joined = DateTime.UtcNow });
			var screen = Balance ("fay@velsavo.example", "Empty#2016");
			Assert.Contains ("balance_Amount: TextView \"$0.00\"", screen);
			Assert.Contains ("BalanceTransactionList: ListView 0 rows", screen);
		}
	}
}
