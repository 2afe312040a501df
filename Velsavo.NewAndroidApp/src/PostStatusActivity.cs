/*
 * Lets the user write a status post with optional photos, choose its audience (friend groups and
 * fans) and whether it is also published to Facebook and Twitter, then hands the post to a
 * background task and closes the screen. OnCreate builds the views, starts loading the server's
 * publish options into statusResult and wires the click handlers; until that load finishes
 * statusResult is null and the friends and fans handlers return early. statusResult is the shared
 * state: the friend-group picker result, the fans toggle and the Facebook and Twitter sign-in
 * flows all write into it, and StatusPostTask takes its values when the post is sent. The Facebook
 * and Twitter buttons keep their on/off state in their view Tag as a boxed bool. StatusPostTask
 * uploads the photos one at a time, carrying the server's session ID and post parameters forward,
 * and then posts the text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Text;
using Java.Util;
using Newtonsoft.Json;
using Xamarin;
using Xamarin.Auth;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Org.Json;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Up navigation returns to the profile web-view screen, and the screen stays in portrait.
    /// </summary>
    [Activity(ParentActivity=typeof(MobileProfileWebViewActivity), ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Label = "Write Post")]
	public class PostStatusActivity : Activity
	{
		/// <summary>
		/// The request codes let OnActivityResult tell the friend-group picker and the photo picker
		/// apart; any other code is handed to the Facebook callback manager.
		/// </summary>
		private const int FRIEND_CATEGORY_ACTIVITY_REQUEST_CODE = 101;
		private const int PHOTO_PICKER_ACTIVITY_REQUEST_CODE = 102;
        private EditText editPostText;
        private ListView listViewPostPhotos;
        private ImageButton imgBtnCamera;
        private ImageButton imgBtnFacebook;
		private ImageButton imgBtnTwitter;
		private TextView txtFans;
		private TextView txtFriendStatus;
		private TextView txtFriend;
		private Button btnPost;

        /// <summary>
        /// Paths of the attached photos; replaced wholesale by the photo picker's result and read
        /// back from the adapter when posting, because the adapter removes photos from its own
        /// copy.
        /// </summary>
        private IList<string> photoPathList;
        /// <summary>
        /// Created only when Facebook sign-in starts; OnActivityResult forwards unmatched results
        /// to it so the login callback runs.
        /// </summary>
        private ICallbackManager callbackManager;
		/// <summary>
		/// Server publish options, null until GetAutoPublishStatus finishes or when the load
		/// returns nothing; the audience and sign-in handlers change it in place.
		/// </summary>
		private WallPostPublishOptionHandlerResult statusResult;
        private PostStatusAdapter photoListAdapter;
        /// <summary>
        /// First visible list row at the previous scroll event, so the keyboard is hidden only when
        /// the list moves to another row.
        /// </summary>
        private int previousVisiblePosition;
        /// <summary>
        /// Read from the "MyApp" preferences; 0 when no user number was stored.
        /// </summary>
        private int visitorUserNumber;
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
        }
        /// <summary>
        /// InitViews must run first, because GetAutoPublishStatus and HandleButtonClickAction both
        /// use the view fields it fills.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActionBar.SetCustomView(Resource.Layout.PostStatusLayout);
            ActionBar.SetDisplayShowCustomEnabled(true);
            SetContentView(Resource.Layout.VelsavoStatusLayout);
            InitViews();
            GetAutoPublishStatus();
            HandleButtonClickAction();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Results that are not OK or carry no Intent are dropped for every request code, the
            // Facebook one included.
            if (resultCode == Result.Ok && data != null)
            {
                switch (requestCode)
                {
                    case FRIEND_CATEGORY_ACTIVITY_REQUEST_CODE:
                        var numOfGroup = data.GetIntExtra("NUMOFGROUP", 0);
                        // The long[] of group IDs becomes the List<long> stored as the selected
                        // groups that StatusPostTask later sends.
                        var selectedFriendCategory = data.GetLongArrayExtra("SELECTED").ToList();
                        statusResult.SelectedGroup = selectedFriendCategory;
                        // numOfGroup defaults to 0 when the extra is missing, making the float
                        // ratio infinity or NaN; the ratio is passed as a percentage, so 3 of 4
                        // groups gives 75.
                        SetFriendButtonUsage((float) selectedFriendCategory.Count / (float) numOfGroup * 100);
                        // Friends count as shown once at least one group is picked, and as all
                        // friends only when every group is picked, e.g. 4 of 4.
                        SetFriendButtonShownLogic(selectedFriendCategory.Count != 0, selectedFriendCategory.Count == numOfGroup);
                        break;
                    case PHOTO_PICKER_ACTIVITY_REQUEST_CODE:
                        // The picker returns the whole selection, so it replaces the list rather
                        // than adding to it.
                        photoPathList = data.GetStringArrayListExtra("SelectedPhotoList").ToList();
                        UpdatePhotoPathList();
                        break;
				    default:
					    if (callbackManager != null)
					    {
						    callbackManager.OnActivityResult(requestCode, (int)resultCode, data);
					    }
					    break;
                }
            }
        }

        private void UpdatePhotoPathList()
        {
            // A new adapter gets its own copy of the list, so photos removed with its close
            // buttons leave photoPathList unchanged until PostButtonOnClick reads imageList back.
            photoListAdapter = new PostStatusAdapter(this, photoPathList.ToList());
            listViewPostPhotos.Adapter = photoListAdapter;
            btnPost.Visibility = ShowPostButton() ? ViewStates.Visible : ViewStates.Invisible;
        }

        private void InitViews()
        {
            editPostText = FindViewById<EditText>(Resource.Id.editPostText); 
            listViewPostPhotos = FindViewById<ListView>(Resource.Id.listViewPostPhotos); 
            imgBtnCamera = FindViewById<ImageButton>(Resource.Id.imgBtnCamera); 
            imgBtnFacebook = FindViewById<ImageButton>(Resource.Id.imgBtnFacebook); 
			imgBtnTwitter = FindViewById<ImageButton>(Resource.Id.imgBtnTwitter); 
			txtFans = FindViewById<TextView>(Resource.Id.txtFans); 
			txtFriendStatus = FindViewById<TextView>(Resource.Id.txtFriendStatus); 
			txtFriend = FindViewById<TextView>(Resource.Id.txtFriend); 
			btnPost = FindViewById<Button>(Resource.Id.btnPost); 

            btnPost.Visibility = ViewStates.Invisible;

            // Another screen can start this one with photos already chosen in a SelectedPhotoList
            // extra; otherwise the list starts empty.
            photoPathList = Intent.GetStringArrayListExtra("SelectedPhotoList") ?? new List<string>();
            photoListAdapter = new PostStatusAdapter(this, photoPathList.ToList());
            listViewPostPhotos.Adapter = photoListAdapter;

            // Photos passed in the Intent are enough to show the Post button straight away.
            btnPost.Visibility = ShowPostButton() ? ViewStates.Visible : ViewStates.Invisible;

            // The same "MyApp" preferences also hold the Twitter app ID and secret read in
            // TwitterButtonOnClick.
            var sharedPreferences = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
            visitorUserNumber = sharedPreferences.GetInt("UserNumber", 0);
        }

		/// <summary>
		/// async void: the screen is usable before the options load; the friends and fans
		/// buttons do nothing until then.
		/// </summary>
		private async void GetAutoPublishStatus()
		{
			// The options are fetched only when not already loaded, using the shared
			// authentication held by MainActivity.
			if (statusResult == null)
			{
				statusResult = await new StatusUpdater().GetAutoPublishStatus(MainActivity.authentication);
			} 

			// When no options come back, both share buttons are hidden and their Tag set to false,
			// so PostButtonOnClick reads them as off.
			if (statusResult != null)
			{
				SetAutoPublishStatus();
			} 
			else 
			{
				imgBtnFacebook.Visibility = ViewStates.Gone;
				imgBtnFacebook.Tag = false;
				imgBtnTwitter.Visibility = ViewStates.Gone;
				imgBtnTwitter.Tag = false;
			}
		}

        private bool ShowPostButton()
        {
            // TrimStart makes text of only whitespace count as empty; one attached photo is enough
            // on its own.
            return !string.IsNullOrEmpty(editPostText.Text.TrimStart()) || photoPathList.Count != 0;
        }

        private void HandleButtonClickAction()
        {
			// Opens the friend-group picker with the current selection; its answer returns through
			// OnActivityResult under FRIEND_CATEGORY_ACTIVITY_REQUEST_CODE.
			txtFriend.Click += (sender, e) => {
				if (statusResult == null)
					return;
				StartActivityForResult(new Intent(this, typeof(FriendCategoryActivity)).PutExtra("FROMSTATUS", false).PutExtra("SELECTED",statusResult.SelectedGroup.ToArray()), FRIEND_CATEGORY_ACTIVITY_REQUEST_CODE);
			};

			txtFans.Click += (sender, e) => {
				if (statusResult == null)
					return;
				// Toggling writes straight into statusResult, so the new value is the one
				// StatusPostTask sends.
				statusResult.FansShown = !statusResult.FansShown;
				SetFanButtonShownLogic(statusResult.FansShown);
			};

			imgBtnFacebook.Click += (sender, e) => {
				FacebookButtonOnClick();
			};

			imgBtnTwitter.Click += (sender, e) => {
				TwitterButtonOnClick();
			};

            // Rechecked on every edit, so clearing the text hides the Post button again when no
            // photos are attached.
            editPostText.TextChanged += (sender, e) =>
            {
                btnPost.Visibility = ShowPostButton() ? ViewStates.Visible : ViewStates.Invisible;  
            };
            editPostText.Click += (sender, e) =>
                {
                    // ShowFlags.Forced asks the input method to show the keyboard and keep it up
                    // until it is explicitly hidden.
                    var inputMethodManager = (InputMethodManager)GetSystemService(Activity.InputMethodService);
                    inputMethodManager.ShowSoftInput(editPostText, ShowFlags.Forced);
                };
            imgBtnCamera.Click += CameraButtonOnClick;
            btnPost.Click += PostButtonOnClick;
            listViewPostPhotos.Scroll += (sender, e) =>
                {
                    // Scroll fires many times while moving within a row; comparing first-visible
                    // rows hides the keyboard only after the list has moved by at least one row.
                    if (listViewPostPhotos.FirstVisiblePosition != previousVisiblePosition)
                    {
                        var inputMethodManager = (InputMethodManager)GetSystemService(Activity.InputMethodService);
                        inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
                    }
                    previousVisiblePosition = listViewPostPhotos.FirstVisiblePosition;  
                };
        }

        /// <summary>
        /// At the hit limit the server's notification is shown and nothing toggles; an on button
        /// turns off; an off button either starts Facebook sign-in, which turns it on later in
        /// UploadExternalAppCredential, or, when already connected, turns on and opens the page
        /// picker.
        /// </summary>
        private void FacebookButtonOnClick()
        {
			if (statusResult.facebookHitLimit)
			{
				Utilities.ShowAlertDialog(this, GetString(Resource.String.app_name), statusResult.notification);
			} 
			else 
			{
	            // Unboxing expects Tag to hold a bool, as written by SetFacebookButtonShownLogic
	            // or the failed-load branch of GetAutoPublishStatus.
	            if ((bool)imgBtnFacebook.Tag)
	            {
	                imgBtnFacebook.Tag = false;
					imgBtnFacebook.SetImageResource(Resource.Drawable.fb_off);
	            }
	            else
	            {
		            if (!statusResult.facebookConnected)
	                {
	                    AuthenticateFacebook();
	                }
	                else
	                {
	                    imgBtnFacebook.Tag = true;
						imgBtnFacebook.SetImageResource(Resource.Drawable.fb_on);
	                    // false makes GetFacebookPages fetch the pages from the server instead of
	                    // using a sign-in reply.
	                    GetFacebookPages(false, null);
	                }
	            }
			}

        }

        /// <summary>
        /// Same three states as the Facebook button, except that turning on an already connected
        /// account opens no page picker.
        /// </summary>
        private void TwitterButtonOnClick()
        {
			if (statusResult.twitterHitLimit)
			{
				Utilities.ShowAlertDialog(this, GetString(Resource.String.app_name), statusResult.notification);
			}
			else 
			{
	            if ((bool)imgBtnTwitter.Tag)
	            {
	                imgBtnTwitter.Tag = false;
					imgBtnTwitter.SetImageResource(Resource.Drawable.tw_off);
	            }
				else
				{
					if (!statusResult.twitterConnected)
					{
						var sharedPreferences = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
						// Missing preference keys come back as empty strings.
						var twitterAppId = sharedPreferences.GetString("TwitterAppId", "");
						var twitterAppSecret = sharedPreferences.GetString("TwitterAppSecret", "");
						AuthenticateTwitter(twitterAppId, twitterAppSecret);
					}
					else
					{
						imgBtnTwitter.Tag = true;
						imgBtnTwitter.SetImageResource(Resource.Drawable.tw_on);
					}
				}
			}
        }

		/// <summary>
		/// Applies every loaded option to the buttons in one pass, once the options have arrived.
		/// </summary>
		private void SetAutoPublishStatus()
		{
			SetFriendButtonUsage((float)statusResult.UsagePercentage);
			SetFriendButtonShownLogic(statusResult.FriendsShown, statusResult.AllFriends);
			SetFanButtonShownLogic(statusResult.FansShown);	
			SetFacebookButtonShownLogic();
			SetTwitterButtonShownLogic();
		}

		/// <summary>
		/// Writes FriendsShown back into statusResult as well as restyling the button, so the
		/// picker path in OnActivityResult also changes what is posted; the label depends only on
		/// allFriends.
		/// </summary>
		private void SetFriendButtonShownLogic(bool friendShown, bool allFriends)
		{
			if (friendShown)
			{
				statusResult.FriendsShown = true;
				txtFriend.SetBackgroundResource(Resource.Drawable.add_friends_button);
				txtFriend.SetTextColor(Android.Graphics.Color.ParseColor("#3B5998"));
			}
			else
			{
				statusResult.FriendsShown = false;
				txtFriend.SetBackgroundResource(Resource.Drawable.add_friends_off);
				txtFriend.SetTextColor(Android.Graphics.Color.ParseColor("#AAACAE"));
			}
			if (allFriends)
			{
				txtFriend.Text = GetString(Resource.String.all_friends);
			}
			else
			{
				txtFriend.Text = GetString(Resource.String.choose_friends);
			}
		}

		private void SetFanButtonShownLogic(bool fanShown)
		{
			if (fanShown)
			{
				txtFans.SetBackgroundResource(Resource.Drawable.add_friends_button);
				txtFans.SetTextColor(Android.Graphics.Color.ParseColor("#3B5998"));
			}
			else
			{
				txtFans.SetBackgroundResource(Resource.Drawable.add_friends_off);
				txtFans.SetTextColor(Android.Graphics.Color.ParseColor("#AAACAE"));
			}
		}

		/// <summary>
		/// Visibility follows facebookAllowed, while the on/off state needs a connection and no hit
		/// limit, with Tag and icon kept in step.
		/// </summary>
		private void SetFacebookButtonShownLogic()
		{
			if (statusResult.facebookAllowed)
			{
				imgBtnFacebook.Visibility = ViewStates.Visible;
			}
			else 
			{
				imgBtnFacebook.Visibility = ViewStates.Gone;
				imgBtnFacebook.Tag = false;
			}
			if (statusResult.facebookConnected && !statusResult.facebookHitLimit)
			{
				imgBtnFacebook.Tag = true;
				imgBtnFacebook.SetImageResource(Resource.Drawable.fb_on);
			}
			else
			{
				imgBtnFacebook.Tag = false;
				imgBtnFacebook.SetImageResource(Resource.Drawable.fb_off);
			}
		}

		private void SetTwitterButtonShownLogic()
		{
            if (statusResult.twitterAllowed)
			{
				imgBtnTwitter.Visibility = ViewStates.Visible;
			}
			else 
			{
				imgBtnTwitter.Visibility = ViewStates.Gone;
				imgBtnTwitter.Tag = false;
			}
            // As for Facebook, the on state needs a connection and no hit limit.
            if (statusResult.twitterConnected && !statusResult.twitterHitLimit)
			{
				imgBtnTwitter.SetImageResource(Resource.Drawable.tw_on);
				imgBtnTwitter.Tag = true;
			}
			else
			{
				imgBtnTwitter.SetImageResource(Resource.Drawable.tw_off);
				imgBtnTwitter.Tag = false;
			}
		}

		private void SetFriendButtonUsage(float usagePercentage)
		{
			// usagePercentage is on a 0–100 scale: 50 on a 200px friend button gives a 100px bar.
			// Width is 0 before layout, which gives a zero-width bar.
			var layoutParams = new RelativeLayout.LayoutParams((int)(usagePercentage / 100 * txtFriend.Width), -1);
			txtFriendStatus.LayoutParameters = layoutParams;
			// The cast truncates: 100.0 and 100.7 both give 100 and set the all-friends text,
			// while 99.9 gives 99 and leaves the label alone.
			if ((int)usagePercentage == 100)
			{
				txtFriend.Text = GetString(Resource.String.all_friends);
			}
		}

		private  void AuthenticateFacebook()
		{
			// The login result comes back through OnActivityResult to this callback manager, which
			// then calls the callback registered below.
			callbackManager = CallbackManagerFactory.Create();

			LoginManager.Instance.LogInWithPublishPermissions(this , new List<string> {"publish_actions", "manage_pages", "publish_pages"});

			var loginCallback = new FacebookCallback<LoginResult>() {
				HandleSuccess = loginResult => {
					// On success the new access token is sent to the server, which decides whether
					// the button can turn on.
					UploadExternalAppCredential();
				},
				HandleCancel = () => {
					Utilities.ShowAlertDialog(this, GetString(Resource.String.facebook_not_authenticated), GetString(Resource.String.post_to_facebook_failed));
				},
				HandleError = loginError => {
					Utilities.ShowAlertDialog(this, GetString(Resource.String.facebook_not_authenticated), GetString(Resource.String.post_to_facebook_failed));
					// On error the Facebook session is also logged out, so the next attempt starts
					// a fresh login; a cancel leaves the session as it is.
					LoginManager.Instance.LogOut();
				}   
			};

			LoginManager.Instance.RegisterCallback(callbackManager, loginCallback);
		}
        /// <summary>
        /// Runs OAuth 1.0 sign-in through AuthHelper, then sends the token and token secret to the
        /// server; the button turns on and statusResult is marked connected only when the server
        /// accepts them.
        /// </summary>
        private async void AuthenticateTwitter(string twitterAppId, string twitterAppSecret)
        {
			Account twitterAccount = null;
			// A failed sign-in is reported as a warning and leaves twitterAccount null, which
			// shows the same message as a refused login.
			try 
			{ 
	            twitterAccount = await AuthHelper.OAuth1(this, 
	                twitterAppId,
	                twitterAppSecret, 
	                new Uri("https://api.twitter.com/oauth/request_token"),
	                new Uri("https://api.twitter.com/oauth/authorize"),
	                new Uri("https://api.twitter.com/oauth/access_token"),
	                new Uri("http://mobile.twitter.com")); 
			}
			catch (Exception e)
			{
				Dictionary<string, string> attributes = new Dictionary<string, string>();
				attributes.Add("StatusPostActivity", "uploadExternalAppCredentials");
				Insights.Report(e, attributes, Insights.Severity.Warning);
			}

			if (twitterAccount == null)
			{
				Utilities.ShowAlertDialog(this, this.GetString(Resource.String.app_name), "Sorry, you don't have permission to auto-publish using Twitter at this time.");
				return;
			}

			// oauth_token and oauth_token_secret are the access-token field names of OAuth 1.0.
			var oauthToken = twitterAccount.Properties["oauth_token"];
            var oauthSecretToken = twitterAccount.Properties["oauth_token_secret"];
            var appPostLoginResult = await new StatusUpdater().uploadExternalAppCredentials("twitter", oauthToken, oauthSecretToken, MainActivity.authentication);
			if (appPostLoginResult != null && appPostLoginResult.success)
			{
                imgBtnTwitter.Tag = true;
				imgBtnTwitter.SetImageResource(Resource.Drawable.tw_on);
				statusResult.twitterConnected = true;
				statusResult.twitterHitLimit = false;
			} 
			else 
			{
				Utilities.ShowAlertDialog(this, this.GetString(Resource.String.app_name), "Sorry, you don't have permission to auto-publish using Twitter at this time.");
			}
        }

		/// <summary>
		/// With isFirstTimeLogin false the pages are fetched from the server; with true the result
		/// from the sign-in upload is used as passed. The page picker starts only when the result
		/// reports success.
		/// </summary>
		private async void GetFacebookPages(bool isFirstTimeLogin, FacebookPostPageSelectionResult pageSelectionResult)
		{
			var progress = Utilities.BuildProgressDialog(this, "Loading Facebook pages");
			if (!isFirstTimeLogin)
			{
				pageSelectionResult = new FacebookPostPageSelectionResult();
				try
				{
					// A failed fetch is only logged, leaving the empty result created above for
					// the check below.
					pageSelectionResult = await new StatusUpdater().getFacebookPostPage("review", "", MainActivity.authentication);
				}
				catch (Exception e)
				{
					Log.Debug("PostStatusActivity", e.Message);
				}
			}
			if (pageSelectionResult != null && pageSelectionResult.Success)
			{
				var fbPagesSelectionActivity = new Intent(this, typeof(FacebookPageSelectionActivity));
				GetExtraData(fbPagesSelectionActivity, pageSelectionResult);
				this.StartActivity(fbPagesSelectionActivity);
			}
            // The progress dialog is closed whether or not the picker was started.
            progress.Dismiss();
		}

        /// <summary>
        /// Adds only fields that have content: the user image URL when set, and the pages as
        /// parcelables when there is at least one, so the picker may receive either extra, both or
        /// neither.
        /// </summary>
        private static void GetExtraData(Intent fbPagesSelectionActivity, FacebookPostPageSelectionResult pageSelectionResult)
        {
            if (!string.IsNullOrEmpty(pageSelectionResult.userImageURL))
            {
                fbPagesSelectionActivity.PutExtra("userImageURL", pageSelectionResult.userImageURL);
            }
            if (pageSelectionResult.facebookPages != null && pageSelectionResult.facebookPages.Count > 0)
            {
                IList<IParcelable> fbPageList = new List<IParcelable>();
                foreach (var fbPage in pageSelectionResult.facebookPages)
                {
                    // Each page travels with its ID, name, thumbnail URL and token.
                    IParcelable fbItem = new ParcelableFacebookPage(fbPage.id, fbPage.name, fbPage.thumbnailURL, fbPage.token);
                    fbPageList.Add(fbItem);
                }
                fbPagesSelectionActivity.PutParcelableArrayListExtra("facebookPages", fbPageList);
            }
        }

		/// <summary>
		/// Sends the current Facebook access token to the server after login; on success it marks
		/// Facebook connected and under its limit, turns the button on and opens the page picker
		/// with the pages returned in the same reply.
		/// </summary>
		private async void UploadExternalAppCredential()
		{
            // If the upload throws, this empty result is what the check below sees.
            ExternalAppPostLoginResult appPostingLoginResult = new ExternalAppPostLoginResult();
			try
			{
                appPostingLoginResult = await new StatusUpdater().uploadExternalAppCredentials("facebook", AccessToken.CurrentAccessToken.Token, null, MainActivity.authentication);
			}
			catch (Exception e)
			{
				Dictionary<string, string> attributes = new Dictionary<string, string>();
				attributes.Add("StatusPostActivity", "UploadExternalAppCredential");
				Insights.Report(e, attributes, Insights.Severity.Warning);
			}
            if (appPostingLoginResult != null && appPostingLoginResult.success)
            {
				statusResult.facebookConnected = true;
				statusResult.facebookHitLimit = false;
                imgBtnFacebook.Tag = true;
				imgBtnFacebook.SetImageResource(Resource.Drawable.fb_on);
                GetFacebookPages(true, appPostingLoginResult.pageSelectionResult);
            }
            else
            {
				Utilities.ShowAlertDialog(this, null, "Sorry, you don't have permission to auto-publish using facebook at this time.");
            }
		}

        /// <summary>
        /// Writes to the console only when the response carries a JSON body.
        /// </summary>
        public void OnCompleted(JSONObject json, GraphResponse response)
        {
            if (json != null)
            {
                System.Console.WriteLine("Response Goes Here");
            }
        }

        /// <summary>
        /// The same test as ShowPostButton, public so that PostStatusAdapter can call it after its
        /// last photo is removed.
        /// </summary>
        public void HidePostButton()
        {
            if (!string.IsNullOrEmpty(editPostText.Text.TrimStart()) || photoPathList.Count != 0)
            {
                btnPost.Visibility = ViewStates.Visible;
            }
            else
            {
                btnPost.Visibility = ViewStates.Invisible;
            }
        }

        private void CameraButtonOnClick(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(PhotoPickerActivity));
            intent.PutExtra("Action", 3);
            // Sends the current selection so the picker can start from it.
            intent.PutStringArrayListExtra("SelectedPhotoList", photoPathList);
            StartActivityForResult(intent, PHOTO_PICKER_ACTIVITY_REQUEST_CODE);
        }

        private void PostButtonOnClick(object sender, EventArgs e)
        {
            // Counts rows in the list view, which follow removals made in the adapter, rather than
            // photoPathList.
            if (string.IsNullOrEmpty(editPostText.Text.TrimStart()) && listViewPostPhotos.Count == 0) 
            { 
                return; 
            }
            if (photoListAdapter != null)
            {
                // After the user removes photos with their close buttons, the adapter's list is
                // the current selection.
                photoPathList =  photoListAdapter.imageList;
            }
			if (photoPathList.Count != 0) 
			{
				// Set on the static flag whenever the post has photos, before any upload has run.
				TrustFlowUserInfoDownloader.PhotoPostSuccess = true;
			}
            // The task gets a copy of the photo list and the current Tag flags, off before the
            // options have set them; the screen closes without waiting for it.
            new StatusPostTask(visitorUserNumber, editPostText.Text.TrimStart(), photoPathList.ToList(), (bool)(imgBtnFacebook.Tag ?? false), (bool)(imgBtnTwitter.Tag ?? false), statusResult).Execute();
            // The keyboard is hidden before finishing so it does not stay up over the previous
            // screen.
            var inputMethodManager = (InputMethodManager)GetSystemService(InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);

			// Tells the caller a post was started, not that it succeeded; the outcome is only
			// tracked in stats by StatusPostTask.
			SetResult(Result.Ok, new Intent().PutExtra("StatusPostSuccess", true));
            Finish();
        }

        /// <summary>
        /// Carries the post and its audience options into the background; all fields are fixed at
        /// construction except sessionID and postParameters, which each successful photo upload
        /// replaces.
        /// </summary>
        public class StatusPostTask : AsyncTask
        {
            private static readonly string TAG = "StatusPostTask";
            private List<string> photoPathList;
            /// <summary>
            /// Set only by a successful photo upload, so a text-only post sends null.
            /// </summary>
            private Dictionary<string, string> postParameters;
            /// <summary>
            /// Null for the first upload; each successful upload returns the session ID passed with
            /// the next one.
            /// </summary>
            private string sessionID;
            private int visitorUserNumber;

            private bool facebookEnable;
            private bool twitterEnable;
			private bool friendShown;
			private bool fanShown;
			private List<long> selectedGroup;
            private string postText;

			public StatusPostTask(int visitorUserNumber, string postText, List<string> photoPathList, bool facebookEnable, bool twitterEnable, WallPostPublishOptionHandlerResult statusResult)
            {
                this.postText = postText;
                this.photoPathList = photoPathList;
                this.visitorUserNumber = visitorUserNumber;
				// With no loaded options the post goes out with friends and fans off and no groups
				// selected.
				friendShown = statusResult == null ? false : statusResult.FriendsShown;
				fanShown = statusResult == null ? false : statusResult.FansShown;
				// The group list is shared with statusResult by reference, not copied.
				selectedGroup = statusResult == null ? new List<long>() : statusResult.SelectedGroup;
				this.facebookEnable = facebookEnable;
				this.twitterEnable = twitterEnable;
            }

            /// <summary>
            /// UploadPhotos is async void, so the call returns at its first await and this method
            /// reports true without waiting for the uploads or the post.
            /// </summary>
            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
            {
                try
                {
                    UploadPhotos();
                }
                catch (System.Exception e)
                {
                    Log.Error("VelsavoAndroid", e.Message);
                }
                return true;
            }

            private async void UploadPhotos()
            {

                Log.Error(TAG, "Photo to upload count: " + photoPathList.Count);
                // With no photos the status is posted straight away, with null postParameters.
                if (photoPathList.Count == 0)
                {
                    PostStatus();
                    return;
                }
                // Each upload is awaited before the next, so each can carry the sessionID from the
                // one before. A failed or throwing upload is logged and skipped, and the post
                // still goes out afterwards with the parameters of the last successful upload.
                foreach (var photoPath in photoPathList)
                {
                    try
                    {
                        var photoStreamByteArray  = GetPhotoStreamByteArray(photoPath);
                        var startTime = System.DateTime.Now;
                        FanFeedPostAttachmentAlbumPhotoUploadHandlerResult result = await new StatusUpdater().PostPhotos(
                            MainActivity.authentication,
                            null,
                            photoStreamByteArray, 
                            sessionID
                            );
                        if (result != null && result.success)
                        {
                            sessionID = result.sessionGUID;
                            postParameters = result.postParameters;
                            StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.FeedStatusUpdatePhotoUpload,
                                                             StatsTracker.MobileStatusCode.Success,
                                                             startTime,
                                                             "");
                            StatsTracker.TrackAppPerformance(visitorUserNumber,
                                                             StatsTracker.LoadingActivityType.MobilePhotoUploadSuccess,
                                                             startTime,
                                                             System.DateTime.Now);
                        }
                        else
                        {
                            StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.FeedStatusUpdatePhotoUpload,
                                                             StatsTracker.MobileStatusCode.GenericFailure,
                                                             startTime,
                                                             "");
                            StatsTracker.TrackAppPerformance(visitorUserNumber,
                                                             StatsTracker.LoadingActivityType.MobilePhotoUploadFailure,
                                                             startTime,
                                                             System.DateTime.Now);

                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(TAG, "Upload Photo: " + e.StackTrace);
                    }
                }
                PostStatus();
            }

            private async void PostStatus()
            {
                // The share flags are sent as "1" or "0" strings.
                var postFacebook = facebookEnable ? "1" : "0";
                var postTwitter = twitterEnable ? "1" : "0";
                var startTime = DateTime.Now;
                var result = await WebDataRequest.PostStatus(postText, visitorUserNumber, postParameters, postFacebook, postTwitter, friendShown, fanShown,
					selectedGroup, false);
                if (result.success)
                {
		            // Only a successful post increments the static PostActionsTaken counter.
		            TrustFlowUserInfoDownloader.PostActionsTaken++;
                    StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.FeedStatusUpdatePost,
                                                     StatsTracker.MobileStatusCode.Success,
                                                     startTime,
                                                     "");
                    StatsTracker.TrackAppPerformance(visitorUserNumber,
                                                     StatsTracker.LoadingActivityType.MobileStatusPostSuccess,
                                                     startTime,
                                                     System.DateTime.Now);
                }
                else
                {
                    StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.FeedStatusUpdatePost,
                                                     StatsTracker.MobileStatusCode.GenericFailure,
                                                     startTime,
                                                     "");
                    StatsTracker.TrackAppPerformance(visitorUserNumber,
                                                     StatsTracker.LoadingActivityType.MobileStatusPostFailure,
                                                     startTime,
                                                     System.DateTime.Now);
                }
            }

            /// <summary>
            /// Decodes the file at half size (InSampleSize 2 halves each side, so 4000x3000 becomes
            /// 2000x1500), rotates it upright from its EXIF orientation and encodes it as PNG,
            /// where the quality value has no effect because PNG is lossless. Any failure is logged
            /// and an empty stream is returned.
            /// </summary>
            private MemoryStream GetPhotoStreamByteArray(string photoPath)
            {
                var stream = new MemoryStream();

                var options = new BitmapFactory.Options { InJustDecodeBounds = true };
                options.InSampleSize = 2;

                // InJustDecodeBounds ends false, so the decode below returns pixels rather than
                // only the size.
                options.InJustDecodeBounds = false;

                try
                {
                    
                    var ei = new ExifInterface(photoPath);
                    int orientation = ei.GetAttributeInt(ExifInterface.TagOrientation, (int) Android.Media.Orientation.Normal);
                    Bitmap bmp = BitmapFactory.DecodeFile (photoPath, options);
                    
                    Bitmap bp = rotateBitmap(bmp, orientation);
                    bp.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    // The PNG bytes are already in stream, so the rotated bitmap's pixels can be
                    // freed.
                    bp.Recycle();
                }
                catch (Exception e)
                {
                    Log.Debug(TAG, e.Message);
                }
                // A fresh MemoryStream built from the bytes starts at position 0, ready to be
                // read, while the one written by Compress is left at its end.
                return new MemoryStream(stream.ToArray());

            }
            /// <summary>
            /// EXIF orientation values 6, 3 and 8 map to clockwise turns of 90, 180 and 270
            /// degrees; any other value keeps the identity matrix, so the bitmap is copied
            /// unrotated.
            /// </summary>
            private static Bitmap rotateBitmap(Bitmap bitmap, int orientation) {

                Matrix matrix = new Matrix();
                if (orientation == 6) {
                    matrix.SetRotate(90);
                } else if (orientation == 3) {
                    matrix.SetRotate(180);
                } else if (orientation == 8) {
                    matrix.SetRotate(270);
                }
                return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
            }
        }
    }
}
