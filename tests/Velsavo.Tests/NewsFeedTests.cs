using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.App;
using Velsavo.NewAndroidApp;
using Story = VelsavoServer.Story;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class NewsFeedTests
	{
		static VelsavoServer.State S => TestPhone.Server.Api.S;
		static VelsavoServer.User AnnaOnServer => S.users.Find (u => u.number == 1001);

		/// <summary>Changes the server's state as the server does, one change at a time.</summary>
		static void Change (Action change)
		{
			lock (TestPhone.Server.Api)
				change ();
		}

		static string Feed ()
		{
			More ();
			return Tap ("b010");
		}

		/// <summary>The row of a list that shows text (a feed row that is not a repost).</summary>
		static string Row (string screen, string text) => TestPhone.Row (screen, text, "outterUserName");

		static int Likes (string row) => int.Parse (Regex.Match (row, "LikeNum(#\\d+)?: TextView \"(\\d+) like").Groups [2].Value);

		static int Rows (string screen) => int.Parse (Regex.Match (screen, @"lvNewsFeed: ListView (\d+) rows").Groups [1].Value);

		[Fact]
		public void TheFeedListsTheServersStoriesAndAFilterChangesThem ()
		{
			var keys = new [] { "friendshown", "fanshown", "influencersshown", "glist" };
			var saved = keys.ToDictionary (k => k, k => AnnaOnServer.Get (k));
			try {
				var ben = Row (Feed (), "Finished a new batch of wallets");
				Assert.Contains ("\"Ben Okafor posted a status\"", ben);
				Assert.Matches ("LikeNum(#\\d+)?: TextView \"2 likes\"", ben);
				Assert.Matches ("CommentNum(#\\d+)?: TextView \"\\d+ comments?\"", ben);
				var fans = Tap ("filter_fans");
				Assert.Contains ("New strings, new songs.", fans);
				Assert.DoesNotContain ("Evening walk by the river.", fans);
				Tap ("filter_friends");
				var friends = Tap ("done");
				Assert.DoesNotContain ("New strings, new songs.", friends);
				Assert.Contains ("== ZoomInActivity", Tap (Id (Row (friends, "Evening walk by the river."), "StatusPost")));
			} finally {
				Change (() => {
					foreach (var k in keys)
						AnnaOnServer.settings [k] = saved [k];
				});
			}
		}

		[Fact]
		public void ScrollingToTheEndLoadsOlderStoriesUntilThereAreNone ()
		{
			Change (() => S.stories.AddRange (Enumerable.Range (1, 100).Select (i => new Story { id = i, user = 1001, date = new DateTime (2015, 1, 1).AddHours (i), text = "Older story " + i })));
			try {
				var feed = Feed ();
				Assert.Equal (101, Rows (feed));
				Assert.DoesNotContain ("\"Older story 1\"", feed);
				var older = Do (() => Phone.Pick ("lvNewsFeed", 100));
				Assert.True (Rows (older) > 101);
				Assert.Contains ("\"Older story 1\"", older);
				Assert.Contains ("-- toast: Your feeds are already updated", Do (() => Phone.Pick ("lvNewsFeed", Rows (older) - 1)));
			} finally {
				Change (() => S.stories.RemoveAll (s => s.id <= 100));
			}
		}

		[Fact]
		public void LikingAStoryOrAPhotoChangesItsCountAndLikingAgainUndoesIt ()
		{
			var story = S.stories.Find (s => s.id == 3006);
			var photo = S.photos.Find (p => p.id == 2102);
			var row = Row (Feed (), "New strings, new songs.");
			int n = Likes (row);
			bool liked = story.likes.Contains (1001);
			Assert.Equal (liked ? n - 1 : n + 1, Likes (Row (Tap (Id (row, "like_button")), "New strings, new songs.")));
			Assert.NotEqual (liked, story.likes.Contains (1001));
			Assert.Equal (n, Likes (Row (Tap (Id (row, "like_button")), "New strings, new songs.")));
			Assert.Equal (liked, story.likes.Contains (1001));

			Tap (Id (row, "StatusPost"));
			bool photoLiked = photo.likes.Contains (1001);
			var detail = Tap ("storyDetailListview_like#2");
			Assert.Contains (photoLiked ? "button_like_unlit" : "button_like_lit", Row (detail, "Photos/2102"));
			Assert.NotEqual (photoLiked, photo.likes.Contains (1001));
			Tap ("storyDetailListview_like#2");
			Assert.Equal (photoLiked, photo.likes.Contains (1001));
		}

		[Fact]
		public void CommentsAreListedANewOneAppearsAndAnEmptyOneIsNotSent ()
		{
			var story = S.stories.Find (s => s.id == 3003);
			var comments = Tap (Id (Row (Feed (), "Trying Velsavo's trust flow"), "comment_button"));
			Assert.Contains ("commentTextView: TextView \"Welcome aboard!\"", comments);
			int n = story.comments.Count;
			Tap ("PostButton");
			Assert.Equal (n, story.comments.Count);
			Type ("InputArea", "Thanks, Carla!");
			Assert.Contains ("\"Thanks, Carla!\"", Tap ("PostButton"));
			Assert.Equal ("Thanks, Carla!", story.comments.Last ().text);

			var feed = Tap ("BackButton");
			Tap (Id (Row (feed, "New strings, new songs."), "StatusPost"));
			Tap ("storyDetailListview_comment#2");
			Type ("InputArea", "Nice studio");
			Assert.Contains ("\"Nice studio\"", Tap ("PostButton"));
			Assert.Equal ("Nice studio", S.photos.Find (p => p.id == 2102).comments.Last ().text);

			// A page of comments that failed to load is asked for again on the next scroll.
			var added = Enumerable.Range (1, 55).Select (i => new VelsavoServer.Comment { id = S.NextId (), user = 1003, text = "Note " + i, date = DateTime.UtcNow }).ToList ();
			Change (() => story.comments.AddRange (added));
			try {
				Assert.Contains ("CommentListView: ListView 50 rows", Tap (Id (Row (Feed (), "Trying Velsavo's trust flow"), "comment_button")));
				var proxy = WebRequest.DefaultWebProxy;
				WebRequest.DefaultWebProxy = new WebProxy ("http://127.0.0.1:9"); // no network
				try {
					Do (() => Phone.Scroll ("CommentListView", 49));
				} finally {
					WebRequest.DefaultWebProxy = proxy;
				}
				Assert.Contains ("CommentListView: ListView " + story.comments.Count + " rows", Do (() => Phone.Scroll ("CommentListView", 49)));
			} finally {
				Change (() => story.comments.RemoveAll (added.Contains));
			}
		}

		[Fact]
		public void TwoCommentsOnAPhotoAreBothListed ()
		{
			Tap (Id (Row (Feed (), "New strings, new songs."), "StatusPost"));
			Tap ("storyDetailListview_comment#2");
			Type ("InputArea", "Warm light");
			Tap ("PostButton");
			Type ("InputArea", "Which strings?");
			var comments = Tap ("PostButton");
			Assert.Contains ("CommentListView: ListView " + S.photos.Find (p => p.id == 2102).comments.Count + " rows", comments);
			Assert.Contains ("\"Warm light\"", comments);
		}

		[Fact]
		public void WhoLikedListsThePeopleWithFanAndFriendActions ()
		{
			var likers = Tap (Id (Row (Feed (), "New strings, new songs."), "LikeNum"));
			Assert.DoesNotContain ("FanButton", Row (likers, "\"Anna Berg\""));
			var elena = Row (likers, "\"Elena Rossi\"");
			Assert.Contains ("@drawable/not_fan", elena);
			Assert.Contains ("ImageButton @drawable/fan", Row (Tap (Id (elena, "FanButton")), "\"Elena Rossi\""));
			Assert.Contains (1005, AnnaOnServer.following);
			Assert.Contains ("@drawable/not_fan", Row (Tap (Id (elena, "FanButton")), "\"Elena Rossi\""));
			Assert.DoesNotContain (1005, AnnaOnServer.following);
			Assert.Contains ("== FriendCategoryActivity", Tap (Id (elena, "FriendButton")));
		}

		[Fact]
		public void TappingALikerOpensThatLikersProfile ()
		{
			var likers = Tap (Id (Row (Feed (), "New strings, new songs."), "LikeNum"));
			Assert.Contains ("NewCustomProfile.aspx?u=elenarossi", Tap (Id (Row (likers, "\"Elena Rossi\""), "likerInfoBar")));
		}

		[Fact]
		public void ARepostAppearsInTheFeed ()
		{
			try {
				var repost = Tap (Id (Row (Feed (), "Evening walk by the river."), "share_button"));
				Assert.Contains ("repostImageViewtext: TextView \"Carla Mendes\"", repost);
				Type ("repostReponse", "What a view");
				Assert.Contains ("== NewsFeedActivity", Tap ("buttonNewPost"));
				Do (Phone.Back);
				var feed = Tap ("b010");
				Assert.Matches ("outterUserName(#\\d+)?: TextView \"Anna Berg shared a post\"\n.*\n.*OutterPostText(#\\d+)?: TextView \"What a view\"", feed);
			} finally {
				Change (() => S.stories.RemoveAll (s => s.text == "What a view"));
			}
		}

		[Fact]
		public void AStorysDetailShowsItsPhotosAPhotoZoomsAndItsHashtagListsSimilarStories ()
		{
			var jam = new Story { id = S.NextId (), user = 1002, date = DateTime.UtcNow, text = "Jam session tonight #music" };
			Change (() => S.stories.Add (jam));
			try {
				var feed = Feed ();
				Assert.DoesNotContain ("similarStories", Row (feed, "Evening walk by the river."));
				var row = Row (feed, "New strings, new songs.");
				var detail = Tap (Id (row, "StatusPost"));
				Assert.Contains ("storyDetailListview_image#1: ImageView http://mobile.velsavo.com/Photos/2102.jpg", detail);
				Assert.Contains ("storyDetailListview_image#2: ImageView http://mobile.velsavo.com/Photos/2103.jpg", detail);
				var proxy = WebRequest.DefaultWebProxy;
				WebRequest.DefaultWebProxy = new WebProxy ("http://127.0.0.1:9"); // no network
				try {
					Assert.Contains ("== StoryDetailActivity", Tap ("storyDetailListview_userName"));
				} finally {
					WebRequest.DefaultWebProxy = proxy;
				}
				Assert.Contains ("== ZoomInActivity", Tap ("storyDetailListview_image#2"));
				Assert.NotNull (Phone.Current.FindViewById<PhotoView> (Resource.Id.image).bm);
				Do (Phone.Back);
				Do (Phone.Back);
				var similar = Tap (Id (row, "similarStories"));
				Assert.Contains ("== SimilarStoriesActivity", similar);
				Assert.Contains ("\"Jam session tonight #music\"", similar);
			} finally {
				Change (() => S.stories.Remove (jam));
			}
		}
	}
}
