// Stand-in for the back end's remaining handlers: web view links, daily limits, money, notifications, search, feedback and usage statistics.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace VelsavoServer
{
	public partial class Api
	{
		internal string Page(string name, User u) => ((string)S.pages[name]).Replace("{u}", (u?.number ?? 0).ToString());

		public object WebViewLinks(Req r)
		{
			var o = new JObject(S.pages.Properties().Select(p => new JProperty(p.Name, Page(p.Name, r.User))));
			if (r.User is User u) {
				o["isSuccessCoach"] = u.isCoach;
				o["MySuccessCoachNumber"] = u.coach;
				o["NumApprovedListings"] = S.listings.Count(l => l.seller == u.number);
				o["EarningsPercent"] = Math.Min(100, S.transactions.Where(t => t.user == u.number && t.explanation == "earnings" && t.date > DateTime.UtcNow.AddDays(-30)).Sum(t => t.amount));
			}
			return o;
		}

		public object MobileCOTHandler(Req r) => new {
			autoLoginCOTURL = r.User == null ? "" : Page("Profile", r.User) + "&autologin=" + FormCode(r.User).Substring(0, 12) + (string.IsNullOrEmpty(r["usernoToVisit"]) ? "" : "&visit=" + r["usernoToVisit"])
		};

		public object DailyLimitHandler(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			var o = Limits(r.User, r.Int("Action"));
			o["Success"] = true;
			o["PowerLevel"] = r.User.power;
			o["PowerLevelDescription"] = "Power level " + r.User.power;
			o["IncreasePowerLink"] = Page("GetMorePower", r.User);
			return o;
		}

		public object GetMobileResponsiveListingURL(Req r) => new { responsiveCreateListingURL = Page("Listing", r.User) };
		public object SocNetProductUsageStatHandler(Req r) => Rec(r);
		public object FeatureQualityStatHandler(Req r) => Rec(r);
		public object AppPerformanceTrackHandler(Req r) => Rec(r);
		public object PushNotificationStatsTrackingHandler(Req r) => Rec(r);
		public object InviteSyncStatsHandler(Req r) => Rec(r);
		/// <summary>Keeps the testimonial as a record; its photo, if sent, is stored and named by URL in the record.</summary>
		public object SaveTestimonialHandler(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			var answer = Rec(r);
			if (r.Files.TryGetValue("photoFile", out var b)) {
				long id = S.NextId();
				S.Uploads[id] = b;
				S.Records[^1].Fields["photo"] = PhotoUrl(id);
			}
			return answer;
		}
		public object ApplicationFeedback(Req r) => r.User == null ? Fail(NotSignedIn) : Rec(r);
		public object UserBugReport(Req r) => new { BugReported = !string.IsNullOrWhiteSpace(r["Description"]) && Rec(r) != null };

		public object CommunicationPreferenceSettingsHandler(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			r.User.settings["pref:" + r["platform"] + ":" + r["category"]] = r["status"];
			return new { Success = true };
		}

		/// <summary>A key code for the caller, else for the member the device was last registered to (PushNotificationStatusRecordHandler).</summary>
		public object MobileCashOutKeyCodeHandler(Req r)
		{
			var u = r.User ?? S.users.Find(x => !string.IsNullOrEmpty(r["deviceID"]) && x.Get("deviceID") == r["deviceID"]);
			return u == null ? Fail(NotSignedIn) : new { Success = true, Message = FormCode(u).Substring(20) + ":" + r["deviceID"] };
		}

		public object ONGOptimize(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			r.User.settings["earningOptimized"] = "1";
			return new { success = true, accountOptimized = true, payLaterEnabled = Balance(r.User) < 25, automaticUpgradeEnabled = true, starterBoostEnabled = r.User.power < 3, payLaterFeesCurrent = true, RedirectionURL = Page("EarningsSliderURL", r.User) };
		}

		public object BankBalanceSummary(Req r)
		{
			var u = r.User;
			if (u == null)
				return new { };
			var now = DateTime.UtcNow;
			var mine = S.transactions.Where(t => t.user == u.number).ToList();
			decimal Earned(int newerThanDays, int olderThanDays = 0) => mine.Where(t => t.amount > 0 && (t.explanation == "earnings" || t.explanation?.StartsWith("sale") == true) && t.date > now.AddDays(-newerThanDays) && t.date <= now.AddDays(-olderThanDays)).Sum(t => t.amount);
			decimal held = S.listings.Where(Open).Sum(l => l.bids.Where(b => b.user == u.number && b.amount == l.Current).Sum(b => b.amount));
			decimal total = Balance(u), matured = Earned(100000, 90), topups = mine.Where(t => t.explanation == "topup").Sum(t => t.amount);
			return new {
				totalBalance = total, fully90DayMatured = matured, earnings90dayMatured = matured, not90DayMatured = Earned(90), earningsLessThan30DaysMatured = Earned(30), earningsLessThan60DaysMatured = Earned(60),
				earningsLessThan90DaysMatured = Earned(90), totalEarningsNotFullyMatured = Earned(90), sixtyDayMaturedEarnings = Earned(100000, 60), topupsAvailable = topups, unutilizedTopups = topups,
				pendingMarketplacePurchases = held, totalPending = held, totalPendingBalance = held, availableForMarketplace = total - held, availableForAds = total - held,
				totalAvailableToPurchaseAdsAndBoosts = total - held, availableForCashouts = Math.Max(0, Math.Min(matured, total - held)), totalAvailableToCashOutAndPayFees = Math.Max(0, Math.Min(matured, total - held)),
				earningsAvailableToCashOutAndPayFees = Math.Max(0, Math.Min(matured, total - held)), showBalanceChangeInfo = mine.Any(t => t.date > now.AddDays(-7)), cashoutMinimum = 25m, CashOutUrl = Page("CashOut", u) + "&me=" + (u.token ??= Guid.NewGuid().ToString("N"))
			};
		}

		public object BankTransactionHistory(Req r) => new {
			TransactionHistory = r.User == null ? null : S.transactions.Where(t => t.user == r.User.number).OrderByDescending(t => t.date).Select((t, i) => new {
				MobileDisplayDescription = t.description, MobileDisplayTransactionDescription = t.explanation?.Split(':')[0] switch { "purchase" => "Purchase", "sale" => "Sale", "topup" => "Top-up", "bonus" => "Bonus", _ => "Earnings" },
				MobileDisplayCreateDate = t.date.ToString("MMM d, yyyy", System.Globalization.CultureInfo.InvariantCulture), MobileDisplayAmount = (t.amount < 0 ? "-" : "") + Math.Abs(t.amount).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
				MobileDisplayExplanation = Page("LearningCenter", r.User) + "Transaction.aspx?id=" + t.id, IsPositive = t.amount >= 0, SortOrder = i
			})
		};

		public object NotificationsHandler(Req r)
		{
			var u = r.User;
			if (u == null)
				return Fail(NotSignedIn);
			var all = S.notifications.Where(n => n.to == u.number).OrderByDescending(n => n.date).ThenByDescending(n => n.id).ToList();
			int start = r.Long("nid") == 0 ? 0 : all.FindIndex(n => n.id == r.Long("nid")) + 1;
			var page = all.Skip(start).Take(20).ToList();
			var result = new {
				Success = true, nextPageNotificationDate = all.Count > start + 20 ? page.Last().date.Ticks : 0, nextPageNotificationID = all.Count > start + 20 ? page.Last().id : 0,
				notificationGroupList = page.GroupBy(n => n.date.AddMinutes(-r.Int("timeZoneOffset")).Date).Select(g => new {
					dateOfGroup = g.Key, notificationList = g.Select(n => new {
						ActorUserInfo = Info(U(n.from), u), RecipientUserInfo = Info(u), ActorActionID = n.id, ActorActionType = n.action, ActorUserNumber = n.from, CreationDate = n.date, IsRead = n.read,
						NotificationID = n.id, NotificationType = n.entry, ObjectID = n.obj, ObjectType = n.objectType, RecipientUserNumber = u.number, CommentText = n.text
					}).ToList()
				}).ToList()
			};
			page.ForEach(n => n.read = true);
			return result;
		}

		public object WallPostPublishOptionHandler(Req r)
		{
			var u = r.User;
			if (u == null)
				return new { };
			int taken = Taken(u)[1], max = Max(u)[1];
			return new {
				facebookAllowed = true, twitterAllowed = true, facebookConnected = u.Get("facebookConnected") != null, twitterConnected = u.Get("twitterConnected") != null,
				hitPostLimit = taken >= max, FriendsShown = u.Get("friendshown") != "0", FansShown = u.Get("fanshown") != "0", AllFriends = Ids(u.Get("glist")).Count == 0, SelectedGroup = Ids(u.Get("glist")),
				UsagePercentage = 100m * taken / max, currentPostLimitProgressPercent = 100 * taken / max + "%", postLimitRemaining = (max - taken).ToString(), CurrentPostLimit = max.ToString(),
				shareLimitRemaining = (Max(u)[0] - Taken(u)[0]).ToString(), CurrentShareLimit = Max(u)[0].ToString(), CurrentMembershipTier = u.power
			};
		}

		/// <summary>
		/// The last 10 periods of one activity, each split by the power level of the members behind it. Counts to date: network size and
		/// trust, likes and comments on the member's stories (PostQuality), listings offered. In each period: earnings (all, from posts
		/// and shares, from sales), posts, shares of listings (sponsoring, by seller), posts of the member's network (NetworkStrength).
		/// </summary>
		public object NetworkActivityHistory(Req r)
		{
			var u = r.User;
			if (u == null)
				return Fail(NotSignedIn);
			var network = S.users.Where(x => u.friends.Contains(x.number) || x.following.Contains(u.number)).ToList();
			var mine = S.stories.Where(s => s.user == u.number).ToList();
			IEnumerable<(DateTime, User, decimal)> Earned(params string[] words) => S.transactions.Where(t => t.user == u.number && t.amount > 0 && (t.explanation == "earnings" || t.explanation?.StartsWith("sale:") == true)
				&& words.Any(w => t.description.Contains(w, StringComparison.OrdinalIgnoreCase))).Select(t => (t.date, u, t.amount));
			IEnumerable<(DateTime date, User who, decimal value)> events = r["Activity"] switch {
				"NetworkQuantity" or "NetworkQuality" => network.Select(x => (date: x.joined, who: x, value: r["Activity"] == "NetworkQuality" ? x.trust : 1m)),
				"TotalEarnings" => S.transactions.Where(t => t.user == u.number && t.explanation == "earnings").Select(t => (date: t.date, who: u, value: t.amount)),
				"PostEarnings" => Earned("post", "share"),
				"ProvideSaleEarnings" => Earned("sale"),
				"PostFrequency" => mine.Where(s => s.type <= 2).Select(s => (s.date, u, 1m)),
				"ProvideListingCount" => S.listings.Where(l => l.seller == u.number).Select(l => (l.created, u, 1m)),
				"ProvideSponsorCount" => mine.Select(s => (s.date, l: Sponsored(s))).Where(x => x.l != null).Select(x => (x.date, U(x.l.seller), 1m)),
				"NetworkStrength" => S.stories.Where(s => network.Any(x => x.number == s.user)).Select(s => (s.date, U(s.user), 1m)),
				_ => mine.SelectMany(s => s.likes.Select(n => (date: s.date, who: U(n), value: 1m)).Concat(s.comments.Select(c => (date: c.date, who: U(c.user), value: 1m))))
			};
			int days = r["Period"] switch { "Week" => 7, "Month" => 30, "Quarter" => 91, "Year" => 365, _ => 1 };
			var end = DateTime.UtcNow.Date.AddDays(1);
			bool cumulative = r["Activity"] is "NetworkQuantity" or "NetworkQuality" or "PostQuality" or "ProvideListingCount";
			return new {
				success = true, ChartTitle = r["Activity"] + " by " + (r["Period"] ?? "Day").ToLowerInvariant(),
				aggregatedDataPoints = Enumerable.Range(0, 10).Reverse().Select(i => (from: end.AddDays(-days * (i + 1)), to: end.AddDays(-days * i))).Select(p => {
					var inside = events.Where(e => e.date < p.to && (cumulative || e.date >= p.from)).ToList();
					return new {
						UserNumber = u.number, BeginDateUTC = p.from, EndDateUTC = p.to, PowerLevelDataPoints = inside.GroupBy(e => (int)e.who.power).ToDictionary(g => g.Key, g => new {
							Count = g.Count(), Date = p.from, PowerLevel = g.Key, RankRatio = (decimal)g.Count() * g.Count() / inside.Count, UserNumber = u.number, Value = g.Sum(e => e.value)
						})
					};
				})
			};
		}

		object Pages(User u) => new { Success = true, userImageURL = PhotoUrl(u.photo), facebookPages = new[] { new { id = "me", name = u.name, thumbnailURL = PhotoUrl(u.photo), token = u.Get("facebookConnected") } } };

		public object ExternalAppPostLogin(Req r)
		{
			var u = r.User;
			var code = r["actionCode"];
			if (u == null || (code != "twitter" && code != "facebook"))
				return Fail(u == null ? NotSignedIn : "Unknown service.");
			u.settings[code + "Connected"] = r["oauth_token"] ?? r["at"];
			return new { success = true, pageSelectionResult = code == "facebook" ? Pages(u) : null };
		}

		public object FacebookPostPageSelection(Req r)
		{
			var u = r.User;
			if (u == null || u.Get("facebookConnected") == null)
				return Fail(u == null ? NotSignedIn : "Please connect Facebook first.");
			if (r["action"] == "selected")
				u.settings["facebookPage"] = r["pageSelector"];
			return Pages(u);
		}
	}
}
