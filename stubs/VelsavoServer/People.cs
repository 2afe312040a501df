// Stand-in for the back end's people handlers: user info, friendships, following, friend categories, feed filters, search and suggestions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelsavoServer
{
	public partial class Api
	{
		List<User> Users(string list) => (list ?? "").Split(',').Select(n => U(int.TryParse(n, out var i) ? i : 0)).Where(u => u != null).Distinct().ToList();
		static List<long> Ids(string list) => (list ?? "").Split(':', StringSplitOptions.RemoveEmptyEntries).Select(g => long.TryParse(g, out var i) ? i : 0).ToList();
		static List<long> Glist(Req r) => Ids(r["glist"]);
		object Category(Group g) => new { UserGroupID = g.id, GroupName = g.name, MemberCount = g.members.Count, Deletable = true };

		public object UserInfo(Req r) => new { users = Users(r["user"]).ToDictionary(u => u.number, u => Info(u, r.User)) };
		public object RelationshipStatus(Req r) => r.User == null ? Fail(NotSignedIn) : new { statuses = Users(r["user"]).ToDictionary(u => u.number, u => Rel(r.User, u)) };

		/// <summary>agreement 1 (or a GET with categories): ask, or accept when asked; agreement 0: withdraw, decline or end the friendship.</summary>
		public object FriendRelationship(Req r)
		{
			var v = r.User;
			var u = U(r.Int("targetid"));
			if (v == null || u == null || u == v)
				return Fail(v == null ? NotSignedIn : "No such member.");
			if (r["agreement"] == "0") {
				v.friends.Remove(u.number);
				u.friends.Remove(v.number);
				v.requests.Remove(u.number);
				u.requests.Remove(v.number);
			} else if (u.requests.Remove(v.number)) {
				v.friends.Add(u.number);
				u.friends.Add(v.number);
				Notify(u, v, 0, 82, 0, v.number, null);
			} else if (!v.friends.Contains(u.number) && !v.requests.Contains(u.number))
				v.requests.Add(u.number);
			UpdateCategoryListHandler(r);
			return new { success = true };
		}

		public object SendFriendRequestHandler(Req r) => FriendRelationship(r);

		public object UnFriendHandler(Req r)
		{
			r.Args["agreement"] = new List<string> { "0" };
			return FriendRelationship(r);
		}

		public object DeclineRequestHandler(Req r) => UnFriendHandler(r);

		public object FollowerRelationship(Req r)
		{
			var v = r.User;
			var u = U(r.Int("user"));
			if (v == null || u == null || u == v)
				return Fail(v == null ? NotSignedIn : "No such member.");
			v.following.Remove(u.number);
			if (r["agreement"] == "1") {
				v.following.Add(u.number);
				Notify(u, v, 0, 81, 0, v.number, null);
			}
			return new { success = true };
		}

		public object FriendCategories(Req r)
		{
			var v = r.User;
			if (v == null)
				return Fail(NotSignedIn);
			var mine = S.groups.Where(g => g.owner == v.number).ToList();
			var of = mine.Where(g => g.members.Contains(r.Int("targetid"))).ToList();
			return new {
				success = true, listOfGroup = mine.Select(Category), listOfBelongs = of.Select(g => g.id),
				listOfBelongsTo = of.Select(g => new { UserGroupID = g.id, GroupName = g.name, OwnerUserNo = g.owner, GroupCreateDate = DateTime.UtcNow.Date })
			};
		}

		public object AddNewCategoryHandler(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			if (string.IsNullOrWhiteSpace(r["name"]))
				return Fail("Please name the category.");
			if (S.groups.Any(g => g.owner == r.User.number && string.Equals(g.name, r["name"].Trim(), StringComparison.OrdinalIgnoreCase)))
				return Fail("You already have a category named " + r["name"].Trim() + ".");
			var g = new Group { id = S.NextId(), owner = r.User.number, name = r["name"].Trim() };
			if (U(r.Int("targetId")) != null)
				g.members.Add(r.Int("targetId"));
			S.groups.Add(g);
			return new { success = true, groupID = g.id };
		}

		public object UpdateCategoryListHandler(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			int target = r.Int("targetid");
			foreach (var g in S.groups.Where(g => g.owner == r.User.number)) {
				g.members.Remove(target);
				if (Glist(r).Contains(g.id))
					g.members.Add(target);
			}
			return new { success = true };
		}

		public object RemoveCategoryHandler(Req r)
		{
			var n = S.groups.RemoveAll(g => g.owner == r.User?.number && g.id == r.Long("groupid"));
			return n == 0 ? Fail("No such category.") : new { success = true };
		}

		public object UserFilterPreference(Req r)
		{
			var u = r.User;
			if (u == null)
				return Fail(NotSignedIn);
			return new {
				Success = true, listOfGroup = S.groups.Where(g => g.owner == u.number).Select(Category), FriendsShown = u.Get("friendshown") != "0", FansShown = u.Get("fanshown") != "0",
				InfluencersShown = u.Get("influencersshown") != "0", SelectedGroups = Ids(u.Get("glist"))
			};
		}

		public object FeedFiltersHandler(Req r)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			foreach (var k in new[] { "friendshown", "fanshown", "influencersshown", "glist" })
				r.User.settings[k] = r[k] ?? "";
			return new { Success = true, Message = "Your feed filters were saved.", SelectedGroup = Glist(r) };
		}

		IEnumerable<User> Search(string q) => S.users.Where(u => !string.IsNullOrWhiteSpace(q) && (u.name.Contains(q.Trim(), StringComparison.OrdinalIgnoreCase) || u.id.Contains(q.Trim(), StringComparison.OrdinalIgnoreCase)));

		/// <summary>A user's recent searches, newest first: people queries, "#tag" for hashtags, and the ids of profiles opened from search.</summary>
		internal void Remember(User u, string q)
		{
			if (u != null && !string.IsNullOrWhiteSpace(q))
				u.settings["recent"] = string.Join("|", (u.Get("recent") ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).Prepend(q.Trim()).Distinct().Take(10));
		}

		public object UserSearchHandler(Req r)
		{
			Remember(r.User, r["query"]);
			return new { Success = true, searchResultsList = Search(r["query"]).Select(u => Info(u, r.User)) };
		}

		/// <summary>Hashtags go without their "#", as the app adds it.</summary>
		object Suggestions(IEnumerable<string> queries, User v) => new {
			Success = true, Suggestions = queries.SelectMany(q => q.StartsWith("#") ? new object[] { q.Substring(1) } : Search(q).Cast<object>()).Distinct().Take(10)
				.Select(x => x is User u ? (object)new { isVelsavoUser = true, UserInfo = Info(u, v) } : new { isVelsavoUser = false, HashTag = (string)x })
		};

		/// <summary>userno: a profile opened from search, remembered; the answer is the caller's recent searches.</summary>
		public object RecentSearchHandler(Req r)
		{
			Remember(r.User, U(r.Int("userno"))?.id);
			return Suggestions(r.User?.Get("recent")?.Split('|') ?? new string[0], r.User);
		}

		public object SearchAutoCompleteSuggestionsHandler(Req r)
		{
			var q = (r["query"] ?? "").Trim();
			var tags = S.stories.SelectMany(s => (s.text ?? "").Split(' ')).Where(w => w.StartsWith("#") && w.Length > 1 && w.Contains(q.TrimStart('#'), StringComparison.OrdinalIgnoreCase)).Distinct();
			return Suggestions(tags.Prepend(q.StartsWith("#") ? "" : q).Where(x => x != ""), r.User);
		}

		public object DevoteeSuggestions(Req r)
		{
			var v = r.User;
			if (v == null)
				return Fail(NotSignedIn);
			var people = S.users.Where(u => u != v && !v.following.Contains(u.number) && !v.hidden.Contains(u.number) && v.Get("skip" + u.number) == null)
				.OrderByDescending(u => u.trust).Take(r.Int("pageSize") > 0 ? r.Int("pageSize") : 10);
			return new {
				success = true, refreshURL = Base + "DevoteeSuggestions.ashx?pageSize=10", refreshSeconds = 300,
				suggestions = people.Select(u => new { userNumber = u.number, weight = (double)u.trust / 100, unreadStoriesURL = "?user=" + u.number + "&filter=unread", userInfo = Info(u, v) })
			};
		}

		/// <summary>Action follow (or anything else that is not skip) follows u; skip hides u from the suggestions.</summary>
		public object DevoteePreferencesHandler(Req r)
		{
			if (r.User == null || U(r.Int("u")) == null)
				return Fail(r.User == null ? NotSignedIn : "No such member.");
			if (string.Equals(r["Action"], "skip", StringComparison.OrdinalIgnoreCase))
				r.User.settings["skip" + r["u"]] = "1";
			else if (!r.User.following.Contains(r.Int("u")))
				r.User.following.Add(r.Int("u"));
			return new { success = true };
		}
	}
}
