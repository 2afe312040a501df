// Stand-in for the back end's handlers, shared part: finds the caller and builds the shapes of the app's result classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace VelsavoServer
{
	/// <summary>
	/// Every public method is a handler, named as its .ashx, taking the request and returning the answer
	/// (serialized as JSON). Helpers are internal.
	/// </summary>
	public partial class Api
	{
		internal const string NotSignedIn = "Please sign in again.";
		internal const string Base = "/MobileAppServices/";
		static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mP4//8/AAX+Av4zEpUUAAAAAElFTkSuQmCC");
		public readonly State S;

		internal Api(State state)
		{
			S = state;
		}

		/// <summary>By form code, else by a VelsavoSession cookie, else the device's session; a user found by code or cookie becomes the device's session.</summary>
		internal User FindUser(Req r)
		{
			var fc = r.FormCode;
			var cookie = r.Cookie?.Split(';').Select(c => c.Trim()).FirstOrDefault(c => c.StartsWith("VelsavoSession="))?.Substring(15);
			var user = S.users.Find(u => FormCode(u) == fc) ?? S.users.Find(u => FormCode(u) == cookie);
			return user == null ? S.SignedIn : S.SignedIn = user;
		}

		/// <summary>A user's form code, stable while the password stays the same (a new password ends old sessions).</summary>
		internal string FormCode(User u) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(S.secret + ":" + u.number + ":" + u.password))).Substring(0, 32).ToLowerInvariant();

		internal byte[] PhotoBytes(string name, out string type)
		{
			var b = long.TryParse(name, out var id) && S.Uploads.TryGetValue(id, out var up) ? up : Blank;
			type = b[0] == 0x89 ? "image/png" : "image/jpeg";
			return b;
		}

		internal object Rec(Req r)
		{
			S.Records.Add(new Record { Name = r.Name, User = r.User?.number ?? 0, Date = DateTime.UtcNow, Fields = r.Args.ToDictionary(a => a.Key, a => string.Join(",", a.Value)) });
			return new { success = true };
		}

		internal static object Fail(string message) => new { success = false, errorMessage = message, Message = message, errorText = message };
		internal User U(long number) => S.users.Find(u => u.number == number);
		internal Story StoryOf(long id) => S.stories.Find(s => s.id == id);
		internal Photo PhotoOf(long id) => S.photos.Find(p => p.id == id);
		internal Listing ListingOf(long id) => S.listings.Find(l => l.id == id);
		internal static string PhotoUrl(long id) => "http://mobile.velsavo.com/Photos/" + id + ".jpg";
		internal decimal Balance(User u) => S.transactions.Where(t => t.user == u.number).Sum(t => t.amount);
		internal static int Gauge(User u) => (int)Math.Min(4, u.trust / 20);

		/// <summary>An image's width and height from its header (a PNG's IHDR, a JPEG's start-of-frame marker); null when it is neither.</summary>
		internal static (short w, short h)? Size(byte[] b)
		{
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[12] == 'I' && b[13] == 'H')
				return ((short)(b[18] << 8 | b[19]), (short)(b[22] << 8 | b[23]));
			for (int i = 2; b.Length > 2 && b[0] == 0xFF && b[1] == 0xD8 && i + 8 < b.Length && b[i] == 0xFF; i += 2 + (b[i + 2] << 8 | b[i + 3]))
				if (b[i + 1] >= 0xC0 && b[i + 1] <= 0xCF && b[i + 1] != 0xC4 && b[i + 1] != 0xC8 && b[i + 1] != 0xCC)
					return ((short)(b[i + 7] << 8 | b[i + 8]), (short)(b[i + 5] << 8 | b[i + 6]));
			return null;
		}

		/// <summary>Stores an uploaded photo at the size its header gives (the caller checked it has one).</summary>
		internal Photo AddPhoto(User u, byte[] bytes, string title)
		{
			var (w, h) = Size(bytes).Value;
			var p = new Photo { id = S.NextId(), owner = u.number, title = title, w = w, h = h };
			S.photos.Add(p);
			S.Uploads[p.id] = bytes;
			return p;
		}

		internal void Notify(User to, User from, int action, int entry, int objectType, long obj, string text)
		{
			if (to != null && from != null && to != from)
				S.notifications.Add(new Notification { id = S.NextId(), to = to.number, from = from.number, action = action, entry = entry, objectType = objectType, obj = obj, text = text, date = DateTime.UtcNow });
		}

		internal object Info(User u, User v = null) => u == null ? null : new {
			userNumber = u.number, userID = u.id, u.name, firstName = u.First, lastName = u.Last, titleBadge = u.isCoach ? "Success Coach" : u.influencer ? "Influencer" : null,
			u.gender, powerLevel = u.power, u.age, u.location, color = Gauge(u), relationshipStatus = v == null ? null : Rel(v, u),
			TrustBarPercentage = u.trust, TrustLoopPercentage = u.trust, TrustGaugeColorValue = Gauge(u), isInfluencer = u.influencer, isVerified = u.verified,
			publicAddressDescription = u.Get("publicAddress") ?? u.location, TransactionCount = v == null ? 0 : Deals(v, u).Count(), TrustDate = u.joined,
			profilePhotos = new Dictionary<int, string> { [50] = PhotoUrl(u.photo), [80] = PhotoUrl(u.photo), [200] = PhotoUrl(u.photo) }
		};

		internal object Rel(User v, User u) => new {
			userNumber = u.number, followedByVisitor = v.following.Contains(u.number),
			friendshipStatus = v.friends.Contains(u.number) ? 1 : v.requests.Contains(u.number) ? 3 : u.requests.Contains(v.number) ? 2 : 0
		};

		/// <summary>What v did with u's things: bids on and purchases of u's listings.</summary>
		internal IEnumerable<(string what, decimal amount, DateTime date)> Deals(User v, User u) => S.listings.Where(l => l.seller == u.number).SelectMany(l =>
			l.bids.Where(b => b.user == v.number).Select(b => ("bid", b.amount, b.date)).Concat(S.transactions.Where(t => t.user == v.number && t.explanation == "purchase:" + l.id).Select(t => ("buy", -t.amount, t.date))));

		internal object Album(Photo p) => new {
			photoID = p.id, albumID = p.owner, ownerUser = p.owner, p.title, likeCount = p.likes.Count, commentCount = p.comments.Count,
			images = new Dictionary<int, object> { [700] = new { imageURL = PhotoUrl(p.id), width = p.w, height = p.h } }
		};

		internal object Cover(User u) => u.cover == 0 || PhotoOf(u.cover) == null ? null : new { photo = Album(PhotoOf(u.cover)), offsetX = 0.0, offsetY = 0.0 };

		internal static readonly string[] Actions = { "Share", "Post", "List", "Bid" };

		internal int[] Taken(User u)
		{
			var today = DateTime.UtcNow.Date;
			return new[] {
				S.stories.Count(s => s.user == u.number && s.type == 20 && s.date >= today),
				S.stories.Count(s => s.user == u.number && s.type <= 2 && s.date >= today),
				S.listings.Count(l => l.seller == u.number && l.created >= today),
				S.listings.Sum(l => l.bids.Count(b => b.user == u.number && b.date >= today))
			};
		}

		internal int[] Max(User u) => Actions.Select(a => S.limits[a] * (1 + u.power)).ToArray();

		internal JObject Limits(User u, int action)
		{
			int[] taken = Taken(u), max = Max(u);
			var o = new JObject();
			for (int i = 0; i < 4; i++) {
				o[Actions[i] + "LimitMax"] = max[i];
				o[Actions[i] + "ActionsTaken"] = taken[i];
			}
			o["ActionReachLimit"] = action >= 0 && action < 4 && taken[action] >= max[action];
			return o;
		}
	}
}
