// Stand-in for the back end's trust flow handlers: the people line, profile visits, favorites, trust history, toasters, location and gauges.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace VelsavoServer
{
	public partial class Api
	{
		/// <summary>
		/// The toasters (the app's TrustFlowToasterType) the visitor's state calls for on u's profile, most pressing first:
		/// no profile photo (24), none of u's posts liked (12), the swipe intro (13) and the intro's end (19) until the app marks them
		/// seen, no post this week (20), nothing for sale (22).
		/// </summary>
		object Toasters(User v, User u)
		{
			var all = new (short id, bool due, string text)[] {
				(24, PhotoOf(v.photo) == null, "Add a profile photo so {0} knows it is you."),
				(12, S.stories.Any(s => s.user == u.number) && !S.stories.Any(s => s.user == u.number && s.likes.Contains(v.number)), "Like one of {0}'s posts to build trust."),
				(13, v.Get("toaster13") == null, "Swipe to visit the next person you trust after {0}."),
				(19, v.Get("toaster19") == null, "You know the trust flow now: build trust with {0} and the others you trust."),
				(20, !S.stories.Any(s => s.user == v.number && s.type <= 2 && s.date > DateTime.UtcNow.AddDays(-7)), "<p>You have not posted this week: post something for {0} to see.</p>"),
				(22, !S.listings.Any(l => l.seller == v.number && Open(l)), "List something {0} could buy.")
			};
			return new { toasterGroupList = all.Where(x => x.due).Select(x => new { toasterID = x.id, resolvedToasterTexts = new[] { string.Format(x.text, u.First) } }) };
		}

		object TrustProfile(User u, User v) => new {
			userInfo = Info(u, v), CurrentTopUserLimit = v.favorites.Count, CoverPhoto = Cover(u), TransactionCount = Deals(v, u).Count(), TrustDate = u.joined, IsTop25 = v.favorites.Contains(u.number),
			Location = u.Get("publicAddress") ?? u.location, ToasterGroup = Toasters(v, u), DefaultDisplayLane = v.Get("read" + u.number) == null ? 1 : 2, SessionDateTicks = DateTime.UtcNow.Ticks, BufferEntryID = u.number,
			StatusBarProgress = new { ShowStatusBar = true, ShowStatusBarList = true, ShowStatusBarGauge = true, ShowStatusBarSearch = true },
			SocialActionsProgress = new { ShowSocialActions = true }, FilterBarProgress = new { ShowFilterBar = true, ShowFilterBarMore = true }
		};

		/// <summary>The people the caller trusts, closest first: favorites, friends, then followed members.</summary>
		List<User> Trusted(User v) => v.favorites.Concat(v.friends).Concat(v.following).Distinct().Select(n => U(n)).Where(u => u != null).ToList();

		public object TrustFlowGetUserInfoListHandler(Req r)
		{
			var v = r.User;
			if (v == null)
				return Fail(NotSignedIn);
			if (r["profileUserNo"] != null && U(r.Int("profileUserNo")) == null)
				return Fail("No such member.");
			var people = U(r.Int("profileUserNo")) is User one ? new List<User> { one }
				: Trusted(v).Concat(S.users).Distinct().Where(u => u != v && !v.hidden.Contains(u.number)).Take(Math.Max(1, r.Int("num"))).ToList();
			var o = Limits(v, -1);
			o["Success"] = true;
			o["UserInfoList"] = JArray.FromObject(people.Select(u => TrustProfile(u, v)));
			o["MaximizeYourNetworkGaugePercentile"] = Gauges(v).Value<decimal>("MaximizeYourNetworkGaugePercentile");
			return o;
		}

		public object TrustFlowStatusHandler(Req r)
		{
			var u = U(r.Int("profileUserNo"));
			if (u == null || r.User == null)
				return Fail("No such member.");
			r.User.settings["loop" + u.number] = r["loopPercentage"];
			// Next page: ask a member with nothing for sale to list something (11), else one who never synced contacts to sync them (10).
			int next = !S.listings.Any(l => l.seller == r.User.number && Open(l)) ? 11 : !Invitations(r.User).Any(x => x.Fields["sync"] == "1") ? 10 : 0;
			return new { success = true, TrustBarPercentageDisplay = u.trust, LoopFillingPercentageDisplay = r.Dec("loopPercentage"), IsNextPageInterstitial = next > 0, NextPageInterstitialType = next };
		}

		public object TrustFlowProfileLandHandler(Req r)
		{
			var v = r.User;
			var u = U(r.Int("profileUser"));
			if (v == null || u == null)
				return Fail("No such member.");
			if (r.Long("latestStoryIDRead") > long.Parse(v.Get("read" + u.number) ?? "0"))
				v.settings["read" + u.number] = r["latestStoryIDRead"];
			v.visited.Remove(u.number);
			v.visited.Insert(0, u.number);
			return new { Success = true };
		}

		public object TrustFlowProfileLandStatsHandler(Req r) => Rec(r);
		public object TrustFlowSwipeHandler(Req r) => Rec(r);

		public object TrustFlowHideUserHandler(Req r)
		{
			if (r.User == null || U(r.Int("target")) == null)
				return Fail("No such member.");
			r.User.hidden.Add(r.Int("target"));
			return new { Success = true };
		}

		public object TrustFlowBackHistoryHandler(Req r) => r.User == null ? Fail(NotSignedIn) : new { Success = true, historyList = r.User.visited.Select(n => Info(U(n), r.User)) };

		public object TrustFlowPeopleITrustHandler(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			var all = Trusted(r.User);
			int from = all.FindIndex(u => u.number == r.Int("lastSeen")) + 1, size = r.Int("pageSize") > 0 ? r.Int("pageSize") : 50;
			var page = all.Skip(from).Take(size).ToList();
			return new {
				Success = true, PeopleCount = all.Count, TrustedPeopleList = page.Select(u => TrustProfile(u, r.User)),
				Bookmark = new { ActorUserNo = r.User.number, LastSeenTargetUserNo = page.LastOrDefault()?.number ?? 0, TrustBarPercentage = page.LastOrDefault()?.trust ?? 0, CanContinue = all.Count > from + size }
			};
		}

		public object TrustFlowBuiltHistoryHandler(Req r)
		{
			var v = r.User;
			var owner = U(r.Int("ownerUserNo"));
			if (v == null || owner == null)
				return Fail("No such member.");
			var shares = S.stories.Where(s => s.user == v.number && s.type == 20 && StoryOf(s.quoted)?.user == owner.number).Select(s => (what: "share", amount: 0m, s.date));
			var now = DateTime.UtcNow;
			int Range(DateTime d) => d >= now.Date ? 1 : d >= now.Date.AddDays(-1) ? 2 : d >= now.Date.AddDays(-7) ? 3 : d >= now.Date.AddDays(-30) ? 4 : 6;
			var rows = Deals(v, owner).Concat(shares).GroupBy(d => Range(d.date)).OrderBy(g => g.Key).Select(g => new {
				TimeRangeEnum = g.Key, AggList = g.GroupBy(d => d.what).Select(a => new {
					ActionType = a.Key == "share" ? 1 : a.Key == "bid" ? 4 : 5, ActorUserNo = v.number, TargetUserNo = owner.number, TimeRangeEnum = g.Key,
					TransactionCount = a.Count(), Amount = (int)a.Sum(x => x.amount), Value = a.Count()
				})
			});
			return new { Success = true, trustBuiltHistory = new { HistoryAggItemList = rows, TransactionCount = Deals(v, owner).Count(), TrustDate = owner.joined, Bookmark = new { ActorUserNo = v.number, TargetUserNo = owner.number, Continue = false } } };
		}

		public object TrustFlowSetUserFavoriteHandler(Req r)
		{
			var v = r.User;
			var u = U(r.Int("userNo"));
			if (v == null)
				return Fail(NotSignedIn);
			int status = u == null ? 151 : r["Action"] == "RemoveFavorite" ? (v.favorites.Remove(u.number) ? 101 : 102)
				: u == v ? 2 : v.favorites.Contains(u.number) ? 1 : v.favorites.Count >= 25 ? 3 : 1;
			if (status == 1 && !v.favorites.Contains(u.number))
				v.favorites.Add(u.number);
			return new {
				Success = status == 1 || status == 101, ActionStatus = status, RemainingCapacity = 25 - v.favorites.Count,
				FeedBackString = status switch { 1 => u.name + " is now in your top 25.", 101 => u.name + " was removed from your top 25.", 2 => "You cannot add yourself.", 3 => "Your top 25 is full.", 102 => u.name + " is not in your top 25.", _ => "No such member." }
			};
		}

		public object TrustFlowToasterHandler(Req r)
		{
			var v = r.User;
			if (v == null)
				return Fail(NotSignedIn);
			if (r["Action"] == "update") {
				v.settings["toaster" + r["ToasterID"]] = "seen";
				return new { Success = true };
			}
			var u = U(r.Int("profileUser")) ?? v;
			return new { Success = true, toasterStatusList = new[] { Toasters(v, u) }, needsLiveToasters = false };
		}

		public object TrustFlowLocationHandler(Req r)
		{
			var u = r.User;
			if (u == null)
				return Fail(NotSignedIn);
			if (r["Action"] == "set")
				foreach (var k in new[] { "latitude", "longitude", "address", "country", "publicAddress" })
					u.settings[k] = r[k];
			double.TryParse(u.Get("latitude"), System.Globalization.CultureInfo.InvariantCulture, out var lat);
			double.TryParse(u.Get("longitude"), System.Globalization.CultureInfo.InvariantCulture, out var lng);
			return new { Success = u.Get("latitude") != null, Latitude = lat, Longitude = lng, Address = u.Get("address"), Country = u.Get("country") };
		}

		/// <summary>The listing a story sponsors: a share of a listing's story.</summary>
		internal Listing Sponsored(Story s) => s.type == 20 ? ListingOf(StoryOf(s.quoted)?.listing ?? 0) : null;

		internal JObject Gauges(User u)
		{
			var posts = S.stories.Where(s => s.user == u.number && s.type <= 2).ToList();
			// The learn-how steps done: optimize, post, share, list, bid or buy, invite.
			var steps = new[] { u.Get("earningOptimized") == "1", posts.Count > 0, S.stories.Any(s => s.user == u.number && s.type == 20), S.listings.Any(l => l.seller == u.number),
				S.listings.Any(l => l.buyers.Contains(u.number) || l.bids.Any(b => b.user == u.number)), Invitations(u).Any() };
			decimal Cap(double x) => (decimal)Math.Round(Math.Min(100, x) / 100, 3);
			var o = JObject.FromObject(new {
				success = true, EarningsOptimized = u.Get("earningOptimized") == "1", videoCenterURL = Page("VideoCenter", u), watchPercentage = 100 * steps.Count(x => x) / steps.Length,
				BuildALargeNetworkGaugePercentile = Cap((u.friends.Count + S.users.Count(x => x.following.Contains(u.number))) * 10),
				StimulateYourNetworkGaugePercentile = Cap(posts.Sum(s => s.likes.Count + s.comments.Count) * 5),
				MonetizeYourNetworkGaugePercentile = Cap((double)S.transactions.Where(t => t.user == u.number && t.amount > 0 && t.explanation != "topup").Sum(t => t.amount)),
				EarningByPostingGaugePercentile = Cap(posts.Count * 10), PostFrequencyGaugePercentile = Cap(posts.Count(s => s.date > DateTime.UtcNow.AddDays(-7)) * 15),
				PostQualityGaugePercentile = Cap(posts.Count == 0 ? 0 : posts.Average(s => s.likes.Count) * 20),
				EarningBySellingGaugePercentile = Cap(S.listings.Where(l => l.seller == u.number).Sum(l => l.buyers.Count) * 20),
				OfferManyItemsForSaleGaugePercentile = Cap(S.listings.Count(l => l.seller == u.number && Open(l)) * 25), SponsorManyItemsGaugePercentile = Cap(S.stories.Where(s => s.user == u.number).Select(Sponsored).Where(l => l != null).Distinct().Count() * 25)
			});
			o["MaximizeYourNetworkGaugePercentile"] = Math.Round(new[] { "BuildALargeNetwork", "StimulateYourNetwork", "MonetizeYourNetwork" }.Average(k => o.Value<decimal>(k + "GaugePercentile")), 3);
			return o;
		}

		public object NetworkGauges(Req r) => r.User == null ? Fail(NotSignedIn) : Gauges(r.User);
	}
}
