using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Velsavo.NewAndroidApp;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class MarketplaceTests
	{
		static VelsavoServer.State S => TestPhone.Server.Api.S;
		static VelsavoServer.Listing Listing (int id) => S.listings.Find (l => l.id == id);

		static int RowNumber (string screen, string text) => int.Parse (Regex.Matches (screen, @"\n    \[(\d+)\] (?:(?!\n    \[).)*", RegexOptions.Singleline).First (m => m.Value.Contains (text)).Groups [1].Value);

		static string Open (string activity, string key, string value) => Do (() => Phone.Open (activity, new Dictionary<string, object> { [key] = value }));

		static string List (string email, string password, string user)
		{
			SignIn (email, password);
			return Do (() => Phone.Open ("MarketplaceListActivity", new Dictionary<string, object> { ["category"] = "promoting", ["usernumber"] = user }));
		}

		[Fact]
		public void AListingStoryOfTheFeedOpensTheItemWhichBuysOnce ()
		{
			SignIn (Anna, AnnasPassword);
			var feed = Do (() => Phone.Open ("NewsFeedActivity", null));
			var item = Tap (Id (Row (feed, "\"Handmade leather wallet\""), "inner"));
			Assert.Contains ("TitleTextView: TextView \"Handmade leather wallet\"", item);
			Assert.Contains ("PriceTextView: TextView \"$35.00\"", item);
			Assert.Contains ("PhotoImageView: ImageView image", item);
			Assert.Contains ("UserNameTextView: TextView \"Ben Okafor (", item);
			int left = Listing (4001).quantity, bought = S.transactions.Count (t => t.user == 1001 && t.explanation == "purchase:4001");
			Assert.Contains ("-- dialog \"We received your order for Handmade leather wallet\"", Tap ("BuySubmitButton"));
			Assert.Equal (left - 1, Listing (4001).quantity);
			Assert.Equal (bought + 1, S.transactions.Count (t => t.user == 1001 && t.explanation == "purchase:4001"));
		}

		[Fact]
		public void ABidBelowTheNextBidGetsTheServersErrorAndAValidBidLeads ()
		{
			var list = List ("ben@velsavo.example", "Harbor#2016", "1002");
			var item = Do (() => Phone.Pick ("marketproductgrid", RowNumber (list, "Vintage film camera")));
			Assert.Contains ("txtIntroText: TextView \"Film not included. Ships in its original case.\"", Tap ("NotesToBuyerButton"));
			Do (Phone.Back);
			var next = Listing (4002).bids.Max (b => b.amount) + 1;
			Assert.Contains ("\"Congratulations, you are the leading bidder.\"", Tap ("BuySubmitButton"));
			Assert.Equal ((1002, next), Listing (4002).bids.OrderBy (b => b.amount).Select (b => (b.user, b.amount)).Last ());
			Type ("FurtherBidAmountField", "1");
			Assert.Contains ("Your bid must be at least " + (next + 1).ToString ("0.00") + ".", Tap ("ConfirmBidButton"));
			Assert.Equal (next, Listing (4002).bids.Max (b => b.amount));
			Do (() => Phone.PressDialogButton ("OK"));
			Assert.Contains ("\"Congratulations, you are the leading bidder.\"", Tap ("BuySubmitButton"));
			Assert.Equal (next + 1, Listing (4002).bids.Max (b => b.amount));
			Assert.Contains ("NameTextView: TextView \"Carla Mendes (", Tap ("SellerSection"));
		}

		[Fact]
		public void AnAuctionWithUnderADayLeftShowsHoursOnItsPageAndInTheFeed ()
		{
			var ends = Listing (4002).ends;
			Listing (4002).ends = DateTime.UtcNow.AddHours (5.5);
			try {
				SignIn (Anna, AnnasPassword);
				Assert.Contains ("TimeLeftTextView: TextView \"5 hours\"", Open ("MarketplaceItemActivity", "EncodedListingID", "4002"));
				Assert.Matches ("AuctionTime(#\\d+)?: TextView \"Auction ends in 5 hours\"", Do (() => Phone.Open ("NewsFeedActivity", null)));
			} finally {
				Listing (4002).ends = ends;
			}
		}

		[Fact]
		public void ARebidAtTheBidLimitOpensTheLimitScreenWithItsFigures ()
		{
			Home ();
			// As the back end answers a bid that another member's bid outran (the stand-in's bids always lead): the rebid dialog.
			Do (() => Phone.Current.RunOnUiThread (() => TrustFlowUtility.HandleBidActionResult (new MarketPlaceItemHandlerResult { success = true, leadingBidderName = "Ben Okafor" },
				Phone.Current, null, new providingStoryResult { EncodedListingID = "4002", auctionID = 4002 })));
			int max = S.limits ["Bid"];
			lock (TestPhone.Server.Api)
				S.limits ["Bid"] = 0;
			try {
				Type ("edittext_bidamount", "99");
				var screen = Tap ("button_submitbid");
				Assert.Contains ("== ShowDailyLimitActivity", screen);
				Assert.Contains ("txtHitLimit: TextView \"You've hit your daily bidding goal(0)\"", screen);
			} finally {
				lock (TestPhone.Server.Api)
					S.limits ["Bid"] = max;
			}
		}

		[Fact]
		public void BuyingOnesOwnListingShowsTheServersError ()
		{
			SignIn ("ben@velsavo.example", "Harbor#2016");
			Open ("MarketplaceItemActivity", "EncodedListingID", "4001");
			Assert.Contains ("-- dialog \"Velsavo\": You cannot buy your own listing.", Tap ("BuySubmitButton"));
		}

		[Fact]
		public void BiddingHistoryListsTheBids ()
		{
			SignIn (Anna, AnnasPassword);
			Open ("MarketplaceItemActivity", "EncodedListingID", "4002");
			var history = Tap ("ViewBiddingHistoryButton");
			Assert.Contains ("BidsListView: ListView " + Listing (4002).bids.Count + " rows", history);
			Assert.Matches ("bidderName(#\\d+)?: TextView \"Ben Okafor\"\n.*bidAmount(#\\d+)?: TextView \"\\$65.00\"", history);
		}

		[Fact]
		public void TheSellerShowsItsRatingAndItsFeedbackInPagesWhoseRowsOpenTheirListings ()
		{
			var all = S.feedback.Where (f => f.seller == 1004).OrderByDescending (f => f.date).ToList ();
			SignIn (Anna, AnnasPassword);
			Open ("MarketplaceItemActivity", "EncodedListingID", "4003");
			var rating = Tap ("SellerSection");
			Assert.Contains ("PositiveTotal: TextView \"(" + all.Count (f => f.rating >= 4) + ")\"", rating);
			Assert.Contains ("NegativeTotal: TextView \"(" + all.Count (f => f.rating <= 2) + ")\"", rating);
			var feedback = Tap ("Backbutton");
			Assert.Contains ("SellerRatingList: ListView 10 rows", feedback);
			Assert.Contains ("TextView \"" + all [0].text + "\"", feedback);
			var more = Do (() => Phone.Scroll ("SellerRatingList", 9));
			Assert.Contains ("SellerRatingList: ListView " + all.Count + " rows", more);
			Assert.Contains ("TextView \"" + all [^1].text + "\"", more);
			Assert.Contains ("TitleTextView: TextView \"Guitar lesson (1 hour)\"", Do (() => Phone.Pick ("SellerRatingList", all.Count - 1)));
		}

		[Fact]
		public void TheMarketplaceListShowsOthersListingsAndLoadsTheNextList ()
		{
			var list = List ("david@velsavo.example", "Seoul#2016", "1004");
			Assert.Contains ("Cancelbutton: Button \"Promoting\"", list);
			Assert.Contains ("marketproductgrid: GridView " + S.listings.Count (l => l.seller != 1004 && l.quantity > 0 && (!l.auction || l.ends > DateTime.UtcNow)) + " rows", list);
			Assert.Contains ("TextView \"Vintage film camera\"", list);
			Assert.DoesNotContain ("Guitar lesson", list);
			Assert.Contains ("TitleTextView: TextView \"Handmade leather wallet\"", Do (() => Phone.Pick ("marketproductgrid", RowNumber (list, "Handmade leather wallet"))));
			Assert.Contains ("TextView \"Guitar lesson (1 hour)\"", Do (Phone.Back));
		}

		[Fact]
		public void TheNextListLoadsItsSecondPageOnScrolling ()
		{
			S.listings.AddRange (Enumerable.Range (1, 21).Select (i => new VelsavoServer.Listing { id = -i, seller = 1003, name = "Tile " + i, created = DateTime.UtcNow.AddMinutes (-i) }));
			try {
				List ("carla@velsavo.example", "Lisbon#2016", "1003");
				Assert.DoesNotContain ("\"Tile 21\"", Do (() => Phone.Scroll ("marketproductgrid", 0)));
				Assert.Contains ("\"Tile 21\"", Do (() => Phone.Scroll ("marketproductgrid", 99)));
			} finally {
				S.listings.RemoveAll (l => l.id < 0);
			}
		}
	}
}
