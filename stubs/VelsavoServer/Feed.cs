// Stand-in for the back end's feed handlers: story lists, posts, photo uploads, likes, comments, reposts and profile photos.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace VelsavoServer
{
	public partial class Api
	{
		readonly Dictionary<string, List<long>> sessions = new Dictionary<string, List<long>>();
		static readonly Dictionary<int, string> Verbs = new Dictionary<int, string> { [1] = " posted a status", [2] = " added photos", [20] = " shared a post", [64] = " is selling an item", [72] = " bought an item", [80] = " started an auction", [84] = " placed a bid", [112] = " has a new photo" };

		static HashSet<string> Tags(string text) => System.Text.RegularExpressions.Regex.Matches(text ?? "", @"#\w+").Select(m => m.Value.ToLowerInvariant()).ToHashSet();

		/// <summary>The other stories that share a hashtag with s (its similar stories).</summary>
		List<Story> Alike(Story s) => S.stories.Where(x => x != s && Tags(x.text).Overlaps(Tags(s.text))).OrderByDescending(x => x.id).ToList();

		internal object Summary(Story s, User v, bool similar = true)
		{
			var l = ListingOf(s.listing);
			var alike = similar ? Alike(s) : null;
			return new {
				rawStoryID = s.id, storyID = s.id, storyType = s.type, storyDate = s.date, storyDescriptionTextFragments = new[] { Verbs.GetValueOrDefault(s.type, " posted") },
				postUser = s.user, postText = s.text, quotedStory = StoryOf(s.quoted) is Story q ? Summary(q, v, false) : null, provideStoryResult = l == null ? null : Provide(l, v),
				attachments = s.photos.Select(PhotoOf).Select(p => new { attachmentType = 1, attachmentID = p.id, name = p.title, thumbnailURL = PhotoUrl(p.id), thumbnailWidth = p.w, thumbnailHeight = p.h }),
				commentListURL = Base + "FanFeedStoryCommentList.ashx?story=" + s.id, likeListURL = Base + "FanFeedStoryLikeList.ashx?story=" + s.id,
				likeCount = s.likes.Count, commentCount = s.comments.Count, likeUserSample = s.likes.Take(3), userinfo = Info(U(s.user), v), trustFlowCreditable = v != null && v.number != s.user,
				similarStories = alike?.Select(x => Summary(x, v, false)), visitorStatuses = alike == null ? null : Statuses(alike.Prepend(s), v)
			};
		}

		internal Dictionary<long, object> Statuses(IEnumerable<Story> stories, User v) => stories.SelectMany(s => new[] { s, StoryOf(s.quoted) }.Concat(Alike(s))).Where(s => s != null).Distinct().ToDictionary(s => s.id, s => (object)new {
			liked = v != null && s.likes.Contains(v.number), canLike = v != null, canComment = v != null, canRepost = v != null && v.number != s.user,
			likeURL = Base + "FanFeedStoryLike.ashx?story=" + s.id + "&like=1", unlikeURL = Base + "FanFeedStoryLike.ashx?story=" + s.id + "&like=0",
			commentURL = Base + "FanFeedStoryComment.ashx?story=" + s.id, repostURL = Base + "FanFeedStoryRepost.ashx?story=" + s.id
		});

		/// <summary>user: that member's stories (profile, trust flow), else the caller's feed (own, friends', followed, as the feed filters say).</summary>
		public object NewStoryList(Req r)
		{
			var v = r.User;
			var owner = U(r.Int("user"));
			int size = r.Int("pageSize") > 0 ? r.Int("pageSize") : 10;
			IEnumerable<Story> list = S.stories;
			if (owner != null)
				list = list.Where(s => s.user == owner.number);
			else if (v != null) {
				var groups = Ids(v.Get("glist"));
				list = list.Where(s => s.user == v.number || (v.Get("friendshown") != "0" && v.friends.Contains(s.user)) || (v.Get("fanshown") != "0" && v.following.Contains(s.user))
					|| (v.Get("influencersshown") != "0" && U(s.user).influencer)).Where(s => groups.Count == 0 || s.user == v.number || S.groups.Any(g => groups.Contains(g.id) && g.members.Contains(s.user)))
					.Where(s => s.user == v.number || (s.friends && v.friends.Contains(s.user) && (s.groups.Count == 0 || S.groups.Any(g => s.groups.Contains(g.id) && g.members.Contains(v.number))))
						|| (s.fans && (v.following.Contains(s.user) || U(s.user).influencer)));
			} else
				return new { success = false };
			long read = owner != null && v != null ? long.Parse(v.Get("read" + owner.number) ?? "0") : 0;
			list = r["filter"] switch { "share" => list.Where(s => s.type == 20), "provide" => list.Where(s => s.listing != 0), "unread" => list.Where(s => s.id > read), _ => list };
			if (r.Long("topentry") > 0)
				list = list.Where(s => s.id <= r.Long("topentry"));
			if (r.Long("older") > 0)
				list = list.Where(s => s.id < r.Long("older"));
			var page = list.OrderByDescending(s => s.id).Take(size + 1).ToList();
			var shown = page.Take(size).ToList();
			var more = "?" + string.Join("&", r.Args.Where(a => !new[] { "older", "topentry", "formCode", "fc" }.Contains(a.Key)).Select(a => a.Key + "=" + WebUtility.UrlEncode(a.Value[0])));
			return new {
				success = true, stories = shown.Select(s => Summary(s, v)), visitorStatuses = Statuses(shown, v), storySortDirection = -1,
				olderStoryURL = page.Count > size ? more + "&older=" + shown.Last().id : null, refreshSeconds = 60,
				profileUserInfo = Info(owner ?? v, v), coverPhoto = Cover(owner ?? v), relationshipStatus = owner != null && v != null ? Rel(v, owner) : null,
				UnreadMessagesBubbleCount = Unread(v), UnreadMessagesBubbleVisible = Unread(v) > 0, ONGResult = v == null ? null : NetworkGauges(r), UserFilterResult = v == null ? null : UserFilterPreference(r)
			};
		}

		public object FanFeedPost(Req r)
		{
			var u = r.User;
			if (u == null)
				return Fail(NotSignedIn);
			if (Limits(u, 1).Value<bool>("ActionReachLimit"))
				return Fail("You have reached today's limit of posts. Raise your power level to post more.");
			var photos = sessions.GetValueOrDefault(r["photoSession"] ?? "") ?? new List<long>();
			if (PhotoOf(r.Long("presetPhoto")) is Photo preset)
				photos.Add(preset.id);
			if (string.IsNullOrWhiteSpace(r["txt"]) && photos.Count == 0)
				return Fail("Please write something to post.");
			S.stories.Add(new Story { id = S.NextId(), user = u.number, type = photos.Count > 0 ? 2 : 1, date = DateTime.UtcNow, text = r["txt"], photos = photos,
				friends = r["PostFriends"] != "0", fans = r["PostFans"] != "0", groups = r.All("PostCategory").Select(long.Parse).ToList() });
			sessions.Remove(r["photoSession"] ?? "");
			return new { success = true, facebookPostSuccess = r["PublishToFacebook"] is "1" or "true" && u.Get("facebookConnected") != null, twitterPostSuccess = r["PublishToTwitter"] is "1" or "true" && u.Get("twitterConnected") != null };
		}

		public object FanFeedPostAttachmentAlbumPhotoUpload(Req r)
		{
			if (r.User == null || !r.Files.TryGetValue("photoFile", out var bytes) || Size(bytes) == null)
				return Fail(r.User == null ? NotSignedIn : "No photo was received.");
			var guid = string.IsNullOrEmpty(r["sessionGUID"]) ? Guid.NewGuid().ToString() : r["sessionGUID"];
			var p = AddPhoto(r.User, bytes, null);
			if (!sessions.ContainsKey(guid))
				sessions[guid] = new List<long>();
			sessions[guid].Add(p.id);
			return new { success = true, sessionGUID = guid, requestID = p.id.ToString(), photo = Album(p), postParameters = new Dictionary<string, string> { ["photoSession"] = guid } };
		}

		public object FeedPhotoPostPreset(Req r) => new {
			success = true, photos = S.photos.Where(p => p.owner == r.User?.number && p.id != r.User.photo && p.id != r.User.cover).Select(p => new { PhotoID = p.id, PostBoxPhotoID = p.id, Width = p.w, Height = p.h, LargeImageURL = PhotoUrl(p.id), FileExtensionWithoutPeriod = "jpg" })
		};

		public object PresetPhotoParameter(Req r) => PhotoOf(r.Long("photoID")) is Photo p ? new { success = true, postParameters = new Dictionary<string, string> { ["presetPhoto"] = p.id.ToString() } } : Fail("No such photo.");

		public object FanFeedStoryLike(Req r)
		{
			var s = StoryOf(r.Long("story"));
			if (s == null || r.User == null)
				return Fail(r.User == null ? NotSignedIn : "This post was removed.");
			s.likes.Remove(r.User.number);
			if (r["like"] == "1") {
				s.likes.Add(r.User.number);
				Notify(U(s.user), r.User, 12, 12, 11, s.id, null);
			}
			return new { success = true };
		}

		public object PhotoLike(Req r)
		{
			var p = PhotoOf(r.Long("photo"));
			if (p == null || r.User == null)
				return Fail(r.User == null ? NotSignedIn : "This photo was removed.");
			p.likes.Remove(r.User.number);
			if (r["like"] == "1") {
				p.likes.Add(r.User.number);
				Notify(U(p.owner), r.User, 2, 4, 1, p.id, null);
			}
			return new { success = true, photo = Album(p), visitorStatus = new { liked = p.likes.Contains(r.User.number), canLike = true, canComment = true } };
		}

		object AddComment(List<Comment> to, Req r, string text, User owner, int action, int entry, int type, long obj)
		{
			if (r.User == null)
				return Fail(NotSignedIn);
			if (string.IsNullOrWhiteSpace(text))
				return Fail("Please write a comment.");
			to.Add(new Comment { id = S.NextId(), user = r.User.number, text = text, date = DateTime.UtcNow });
			Notify(owner, r.User, action, entry, type, obj, text);
			return new { success = true };
		}

		public object FanFeedStoryComment(Req r) => StoryOf(r.Long("story")) is Story s ? AddComment(s.comments, r, r["txt"], U(s.user), 11, 11, 11, s.id) : Fail("This post was removed.");
		public object PhotoComment(Req r) => PhotoOf(r.Long("photo")) is Photo p ? AddComment(p.comments, r, r["commentText"], U(p.owner), 1, 1, 1, p.id) : Fail("This photo was removed.");

		public object FanFeedStoryRepost(Req r)
		{
			var q = StoryOf(r.Long("story"));
			if (q == null || r.User == null)
				return Fail(r.User == null ? NotSignedIn : "This post was removed.");
			if (Limits(r.User, 0).Value<bool>("ActionReachLimit"))
				return Fail("You have reached today's limit of shares.");
			var s = new Story { id = S.NextId(), user = r.User.number, type = 20, date = DateTime.UtcNow, text = r["caption"], quoted = q.type == 20 ? q.quoted : q.id };
			S.stories.Add(s);
			return new { success = true, story = Summary(s, r.User), visitorStatus = Statuses(new[] { s }, r.User)[s.id] };
		}

		object Comments(List<Comment> all, Req r, string kind)
		{
			int size = r.Int("pageSize") > 0 ? r.Int("pageSize") : 20;
			var newer = all.Where(c => c.id > r.Long("newer")).OrderBy(c => c.id).ToList();
			var page = newer.Take(size).ToList();
			return new {
				comments = page.Select(c => new { commentID = c.id, author = c.user, commentText = c.text, commentDate = c.date, userInfo = Info(U(c.user), r.User) }), commentSortDirection = 1,
				newerCommentURL = newer.Count > size ? "?" + kind + "=" + r[kind] + "&pageSize=" + size + "&newer=" + page[^1].id : null
			};
		}

		public object FanFeedStoryCommentList(Req r) => Comments(StoryOf(r.Long("story"))?.comments ?? new List<Comment>(), r, "story");
		public object PhotoCommentList(Req r) => Comments(PhotoOf(r.Long("photo"))?.comments ?? new List<Comment>(), r, "photo");

		public object FanFeedStoryLikeList(Req r) => new { likes = (StoryOf(r.Long("story"))?.likes ?? new List<int>()).Select(n => new { likeID = r.Long("story") * 10000 + n, liker = n }), likeSortDirection = 0 };

		public object PhotoInfo(Req r)
		{
			var photos = (r["photo"] ?? "").Split(',').Select(id => PhotoOf(long.TryParse(id, out var i) ? i : 0)).Where(p => p != null).ToList();
			return new {
				photos = photos.ToDictionary(p => p.id, Album), likerLists = photos.ToDictionary(p => p.id, p => p.likes),
				visitorStatuses = photos.ToDictionary(p => p.id, p => new { liked = r.User != null && p.likes.Contains(r.User.number), canLike = r.User != null, canComment = r.User != null })
			};
		}

		public object Profile(Req r) => U(r.Int("user")) is User u ? new { userNumber = u.number, coverPhoto = Cover(u) } : Fail("No such member.");

		object Upload(Req r, bool cover)
		{
			if (r.User == null || !r.Files.TryGetValue("photoFile", out var bytes) || Size(bytes) == null)
				return Fail(r.User == null ? NotSignedIn : "No photo was received.");
			var p = AddPhoto(r.User, bytes, cover ? "Cover photo" : "Profile photo");
			if (cover)
				r.User.cover = p.id;
			else
				r.User.photo = p.id;
			S.stories.Add(new Story { id = S.NextId(), user = r.User.number, type = 112, date = DateTime.UtcNow, photos = { p.id } });
			return new { success = true, photo = Album(p), user = Info(r.User) };
		}

		public object ProfilePhotoUpload(Req r) => Upload(r, false);
		public object CoverPhotoUpload(Req r) => Upload(r, true);

		public object HashtagSearchHandler(Req r)
		{
			var tag = "#" + (r["hashtag"] ?? "").TrimStart('#');
			if (tag.Length > 1)
				Remember(r.User, tag);
			var found = S.stories.Where(s => tag.Length > 1 && (s.text ?? "").Contains(tag, StringComparison.OrdinalIgnoreCase)).OrderByDescending(s => s.id).ToList();
			return new { Success = true, StorySummaries = found.Select(s => Summary(s, r.User)), StoryVisitorStatusList = Statuses(found, r.User) };
		}
	}
}
