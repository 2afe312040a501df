// Stand-in for the back end's database: users, stories, photos, listings, conversations, notifications and money, in memory, seeded from seed.json (or kept in a file between starts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VelsavoServer
{
	public class State
	{
		public string secret, minAppVersion;
		public List<User> users;
		public List<Photo> photos;
		public List<Story> stories;
		public List<Listing> listings;
		public List<Feedback> feedback;
		public List<Conversation> conversations;
		public List<Notification> notifications;
		public List<Txn> transactions;
		public List<Group> groups;
		public Dictionary<string, int> limits;
		public Dictionary<int, string> securityQuestions, dialingCodes, durations;
		public Dictionary<long, string> countries, states;
		public JArray locations;
		/// <summary>Pass-through shapes: listing defaults, listing categories by group, web view pages ({u} = user number), app settings.</summary>
		public JObject listingDefaults, listingCategories, pages, externalApplication;
		/// <summary>The device's signed-in user: the last one who logged in.</summary>
		[JsonIgnore] public User SignedIn;
		/// <summary>What was uploaded (photo id to bytes) and what was only recorded (stats, reports, feedback, invites).</summary>
		public readonly Dictionary<long, byte[]> Uploads = new Dictionary<long, byte[]>();
		public readonly List<Record> Records = new List<Record>();
		[JsonProperty] long last = 100000;
		[JsonProperty] int signedIn;

		/// <summary>The state saved in file if there is one, else the seed.</summary>
		public static State Load(string file = null)
		{
			using var s = file != null && File.Exists(file) ? File.OpenText(file) : new StreamReader(typeof(State).Assembly.GetManifestResourceStream("seed.json"));
			var state = JsonConvert.DeserializeObject<State>(s.ReadToEnd());
			state.SignedIn = state.users.Find(u => u.number == state.signedIn);
			foreach (var l in state.listings.Where(l => l.auction && l.ends == default))
				l.ends = DateTime.UtcNow.AddDays(l.days);
			return state;
		}

		public void Save(string file)
		{
			signedIn = SignedIn?.number ?? 0;
			File.WriteAllText(file + ".new", JsonConvert.SerializeObject(this));
			File.Move(file + ".new", file, true);
		}

		public long NextId() => ++last;
	}

	public class User
	{
		public int number, age, coach;
		public string id, email, password, name, gender, location, token;
		public short power;
		public decimal trust;
		public bool influencer, verified, isCoach;
		public long photo, cover;
		public DateTime joined;
		/// <summary>friends are mutual; requests are the users this one asked; following, favorites, hidden and visited are one-way.</summary>
		public List<int> friends = new List<int>(), requests = new List<int>(), following = new List<int>(), favorites = new List<int>(), hidden = new List<int>(), visited = new List<int>();
		/// <summary>Settings the app stores: device token, push status, filters, location, security steps, connected accounts...</summary>
		public Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public string First => name.Split(' ')[0];
		public string Last => name.Contains(' ') ? name.Substring(name.IndexOf(' ') + 1) : "";
		public string Get(string key) => settings.GetValueOrDefault(key);
	}

	public class Photo
	{
		public long id;
		public int owner;
		public short w = 640, h = 480;
		public string title;
		public List<int> likes = new List<int>();
		public List<Comment> comments = new List<Comment>();
	}

	public class Comment
	{
		public long id;
		public int user;
		public string text;
		public DateTime date;
	}

	public class Story
	{
		public long id, quoted;
		public int user, type = 1, listing;
		public DateTime date;
		public string text;
		public List<long> photos = new List<long>();
		public List<int> likes = new List<int>();
		public List<Comment> comments = new List<Comment>();
		/// <summary>Who a post is for: friends (in these friend categories, if any) and fans.</summary>
		public bool friends = true, fans = true;
		public List<long> groups = new List<long>();
	}

	public class Listing
	{
		/// <summary>A seeded auction ends this many days after the server starts from the seed.</summary>
		public int id, seller, quantity = 1, days, sponsorDays;
		public string name, description, category, group = "Product", notes, location;
		public decimal price, shipping, reserve;
		public bool auction;
		public DateTime created, ends;
		public long version = 1;
		public List<long> photos = new List<long>();
		public List<Bid> bids = new List<Bid>();
		public List<int> buyers = new List<int>();
		/// <summary>The shipping targets the seller chose (LocationIDs of countries, states, cities or postal codes); none is worldwide.</summary>
		public List<long> targets = new List<long>();
		public decimal Current => bids.Count > 0 ? bids.Max(b => b.amount) : price;
	}

	public class Bid
	{
		public int id, user;
		public decimal amount;
		public DateTime date;
	}

	public class Feedback
	{
		public long id;
		public int seller, buyer, listing, rating;
		public decimal price;
		public string text;
		public DateTime date;
	}

	public class Conversation
	{
		public long id;
		public int source;
		public string subject;
		public List<int> users = new List<int>(), read = new List<int>(), starred = new List<int>(), deleted = new List<int>();
		public List<Msg> messages = new List<Msg>();
	}

	public class Msg
	{
		public long id;
		public int from;
		public string text;
		public DateTime date;
	}

	public class Notification
	{
		public long id, obj;
		public int to, from, action, entry, objectType;
		public bool read;
		public string text;
		public DateTime date;
	}

	public class Txn
	{
		public long id;
		public int user;
		public decimal amount;
		public string description, explanation;
		public DateTime date;
	}

	public class Group
	{
		public long id;
		public int owner;
		public string name;
		public List<int> members = new List<int>();
	}

	/// <summary>A call the app made only to be recorded (a stat, a report, feedback, an invite): who, what, and its fields.</summary>
	public class Record
	{
		public string Name;
		public int User;
		public DateTime Date;
		public Dictionary<string, string> Fields;
	}
}
