using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.App;
using Xamarin.Auth;
using Xamarin.Facebook;
using Xunit;
using static Velsavo.Tests.TestPhone;

namespace Velsavo.Tests
{
	public class PostAndProfileTests
	{
		static VelsavoServer.State S => Server.Api.S;
		static VelsavoServer.User User (string email) => S.users.Single (u => u.email == email);
		static VelsavoServer.Story Last (string email) => S.stories.Last (s => s.user == User (email).number);
		static bool IsPng (long photo) => S.Uploads [photo].Take (4).SequenceEqual (new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G' });

		/// <summary>Picks the first photo of the picker's grid (the device's Pictures folder may hold several).</summary>
		static string PickPhoto (string picker) => Tap (picker.Contains ("imgPhoto#1") ? "imgPhoto#1" : "imgPhoto");

		/// <summary>Runs a test and then takes away the stories and profile photos it made, so other tests see the seed's.</summary>
		static void Cleanly (Action test)
		{
			var before = S.stories.ToList ();
			var faces = S.users.ToDictionary (u => u, u => (u.photo, u.cover));
			try {
				test ();
			} finally {
				lock (Server.Api) {
					S.stories.RemoveAll (s => !before.Contains (s));
					foreach (var f in faces)
						(f.Key.photo, f.Key.cover) = f.Value;
				}
			}
		}

		static string Feed (string email, string password)
		{
			More (email, password);
			return Tap ("b010");
		}

		[Fact]
		public void AStatusForOneFriendCategoryReachesOnlyItsMembers ()
		{
			Cleanly (() => {
				Feed (Anna, AnnasPassword);
				Tap ("btnStatus");
				Tap ("txtFriend");
				Tap ("subscribeCheckbox#1");
				Assert.Contains ("txtFriend: TextView \"Choose friends\"", Tap ("done"));
				Type ("editPostText", "Family dinner on Sunday");
				Assert.Contains ("== NewsFeedActivity", Tap ("btnPost"));
				Assert.Equal (new long[] { 6001 }, Last (Anna).groups);
				Do (() => Phone.Back ());
				Assert.Contains ("Family dinner on Sunday", Tap ("b010"));
				Assert.Contains ("Family dinner on Sunday", Feed ("carla@velsavo.example", "Lisbon#2016"));
				Assert.DoesNotContain ("Family dinner on Sunday", Feed ("ben@velsavo.example", "Harbor#2016"));

				// Without the publish options (no network), the friends and fans buttons do nothing.
				var proxy = WebRequest.DefaultWebProxy;
				WebRequest.DefaultWebProxy = new WebProxy ("http://127.0.0.1:9");
				try {
					Do (() => Phone.Open ("PostStatusActivity", null));
					Tap ("txtFriend");
					Assert.Contains ("== PostStatusActivity", Tap ("txtFans"));
				} finally {
					WebRequest.DefaultWebProxy = proxy;
				}
			});
		}

		[Fact]
		public void PhotosPickedFromTheGalleryArePostedWithTheStatus ()
		{
			Cleanly (() => {
				Feed ("carla@velsavo.example", "Lisbon#2016");
				PickPhoto (Tap ("btnPhoto"));
				Assert.Contains ("listViewPostPhotos: ListView 1 rows", Tap ("btnDone"));
				Type ("editPostText", "At the market");
				Tap ("btnPost");
				var story = Last ("carla@velsavo.example");
				Assert.Equal ("At the market", story.text);
				Assert.True (IsPng (Assert.Single (story.photos)));
				var sent = Android.Graphics.BitmapFactory.DecodeByteArray (S.Uploads [story.photos [0]], 0, S.Uploads [story.photos [0]].Length);
				Assert.Equal ((sent.Width, sent.Height), S.photos.Where (p => p.id == story.photos [0]).Select (p => ((int) p.w, (int) p.h)).Single ());

				// A preselected camera photo with an EXIF thumbnail, posted before the publish options
				// arrive, is posted whole (at half size), not as the thumbnail.
				var path = PictureWithThumbnail ();
				try {
					Do (() => {
						Phone.Open ("PostStatusActivity", new Dictionary<string, object> { ["SelectedPhotoList"] = new List<string> { path } });
						Phone.Tap ("btnPost");
					});
					var upload = S.Uploads [Assert.Single (Last ("carla@velsavo.example").photos)];
					Assert.Equal (32, Android.Graphics.BitmapFactory.DecodeByteArray (upload, 0, upload.Length).Width);
				} finally {
					System.IO.File.Delete (path);
				}
			});
		}

		[Fact]
		public void NothingToPostIsNotPosted ()
		{
			Feed ("carla@velsavo.example", "Lisbon#2016");
			Tap ("btnStatus");
			Assert.DoesNotContain ("btnPost", Type ("editPostText", "   "));
			PickPhoto (Tap ("imgBtnCamera"));
			Tap ("btnDone");
			Tap ("imgBtnClose");
			int count = S.stories.Count;
			Assert.Contains ("== PostStatusActivity", Tap ("btnPost"));
			Assert.Equal (count, S.stories.Count);
		}

		[Fact]
		public void FacebookAndTwitterConnectOnlyThroughTheirSignIn ()
		{
			Feed ("elena@velsavo.example", "Coach#2016");
			Tap ("btnStatus");
			Assert.Contains ("-- dialog \"Facebook is not connected\"", Tap ("imgBtnFacebook"));
			Do (() => Phone.PressDialogButton ("positive"));
			AccessToken.CurrentAccessToken = new AccessToken ("fb-elena", "velsavo-android", "elena");
			try {
				var pages = Tap ("imgBtnFacebook");
				Assert.Contains ("== FacebookPageSelectionActivity", pages);
				Assert.Contains ("\"Elena Rossi page\"", pages);
			} finally {
				AccessToken.CurrentAccessToken = null;
			}
			Do (() => Phone.Pick ("listViewFacebookPages", 1));
			var status = Tap ("btnSubmit");
			Assert.Contains ("imgBtnFacebook: ImageButton @drawable/fb_on", status);
			Assert.Contains ("imgBtnTwitter: ImageButton @drawable/tw_off", status);
			Assert.Equal ("me", User ("elena@velsavo.example").Get ("facebookPage"));

			Phone.Tap ("imgBtnTwitter"); // the app waits for the sign-in screen, so it is not idle
			Assert.Contains ("== WebAuthenticatorActivity", Phone.Screen ());
			Assert.Contains ("auto-publish using Twitter", Do (() => Phone.Back ()));
			Do (() => Phone.PressDialogButton ("positive"));
			Phone.Tap ("imgBtnTwitter");
			var auth = ((WebAuthenticatorActivity) Phone.Current).Authenticator;
			var tokens = new Dictionary<string, string> { ["oauth_token"] = "tw-elena", ["oauth_token_secret"] = "secret" };
			Assert.Contains ("imgBtnTwitter: ImageButton @drawable/tw_on", Do (() => Phone.Current.RunOnUiThread (() => auth.OnSucceeded (new Account ("elena", tokens)))));
			Assert.Equal ("tw-elena", User ("elena@velsavo.example").Get ("twitterConnected"));

			// A page picture whose address does not answer leaves its row without the picture.
			var unanswered = new Dictionary<string, object> { ["userImageURL"] = "http://photos.elsewhere.example/elena.jpg" };
			Assert.Contains ("txtFBPageName", Do (() => Phone.Open ("FacebookPageSelectionActivity", unanswered)));
		}

		[Fact]
		public void TheProfileShowsTheHeaderAndChangesBothPhotos ()
		{
			Cleanly (() => {
				More ("ben@velsavo.example", "Harbor#2016");
				var profile = Tap ("BtnProfile");
				Assert.Contains ("txtFirstName: TextView \"Ben\"", profile);
				Assert.Contains ("Finished a new batch of wallets", profile);
				var ben = User ("ben@velsavo.example");
				foreach (var image in new[] { "imgUserImage", "imgCoverPhoto" }) {
					PickPhoto (Tap (image));
					Assert.Contains ("== CropActivity", Tap ("btnDone"));
					Assert.Contains ("== ProfileActivity", Tap ("cropbutton"));
				}
				Assert.True (IsPng (ben.photo) && IsPng (ben.cover));
				Do (() => Phone.Back ());
				Assert.Contains ("imgCoverPhoto: ImageView http://mobile.velsavo.com/Photos/" + ben.cover + ".jpg", Tap ("BtnProfile"));
			});
			// A crop keeps at least the frame's size when decoded: a landscape photo is sampled by its height.
			Assert.Equal (7, Velsavo.NewAndroidApp.ScallingUtilities.CalculateSampleSize (4000, 3000, 400, 400, Velsavo.NewAndroidApp.ScallingUtilities.ScalingLogic.CROP));
		}
	}
}
