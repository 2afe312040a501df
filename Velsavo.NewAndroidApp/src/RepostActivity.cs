/*
 * Shows a repost screen for a story passed in by intent extras and sends the repost with the
 * user's typed response. The screen first loads the signed-in user's info, with the user number
 * taken from shared preferences and the request using MainActivity.authentication. It then fills
 * the avatar and power level from that info, the trust ring and bar from the extras, and shows
 * either a profile panel or a story image loaded by VLoader. A successful repost raises static
 * counters read elsewhere, flags the profile page for update and closes the screen.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using System.Net.Http;

using Newtonsoft.Json;
using Xamarin.Auth;
using Android.Content.PM;
using Android.Util;
using Android.Webkit;

namespace Velsavo.NewAndroidApp
{
	[Activity(Label = "RepostActivity", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class RepostActivity : Activity
    {
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.Finish();
        }
        /// <summary>
        /// async void, so the layout is set and the Cancel handler attached before the user info
        /// request is awaited. If that request fails, a toast tells the user and the screen closes.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.NewFanFeedActivityLayout);
            Title = "";
            ActionBar.SetCustomView(Resource.Layout.NewStoryActionBar);
            ActionBar.SetDisplayShowCustomEnabled(true);

            Button cs = FindViewById<Button>(Resource.Id.buttonBack);
            Button postButton = FindViewById<Button>(Resource.Id.buttonNewPost);

            cs.SetText(Resource.String.Cancel);
            cs.Click += delegate 
            {
                this.Finish();
            };
            

            // Preferences file "MyApp" is read in private mode; a missing "UserNumber" gives 0,
            // and that number is both sent to the server and used to index the returned users.
            ISharedPreferences prefs = Application.Context.GetSharedPreferences(
            "MyApp", FileCreationMode.Private);

            int ownusernumber = prefs.GetInt("UserNumber", 0);

            // GetUserInfo takes a list of user numbers as strings; only the signed-in user is
            // requested here.
            List<string> UserNumberList = new List<string> { ownusernumber.ToString() };

            UserInfoGetter UserFollowRequest = new UserInfoGetter();
            UserInfoHandlerResult UserInfoList;
            try
            {
                UserInfoList = await UserFollowRequest.GetUserInfo(UserNumberList, MainActivity.authentication);
            }
            catch (System.Net.WebException e)
            {
                Toast.MakeText(this, e.Message, ToastLength.Short).Show();
                Finish();
                return;
            }
            // GetUserInfo reports a failed request as a result without users.
            if (UserInfoList.users == null)
            {
                Toast.MakeText(this, Resource.String.GeneralNetworkError, ToastLength.Short).Show();
                Finish();
                return;
            }
            var profileImageUrl = UserInfoList.users[ownusernumber].profilePhotos[80];


            var repostStoryImage = Intent.GetStringExtra("StoryImage");
            var category = Intent.GetStringExtra("StoryCategory");
            var username = Intent.GetStringExtra("StoryUserName");
            var postText = Intent.GetStringExtra("StoryPostText");
            var RepostURL = Intent.GetStringExtra("RepostURL");

            var isProfilePhoto = Intent.GetBooleanExtra("isProfilePhoto",false);
            var ownerUserNumber = Intent.GetIntExtra("StoryUserNumber", 0);
            var OwnerTrustLoopPercentage = Intent.GetDoubleExtra("OwnerTrustLoopPercentage",0);
            var OwnerTrustBuiltPercentage = Intent.GetDoubleExtra("OwnerTrustBuiltPercentage", 0);

            //set owner info
            UserInfoViewHolder OwnerholderImage = new UserInfoViewHolder()
            {
                imageButton = FindViewById<RelativeLayout>(Resource.Id.userInfo_parentview),
            };

            // The views are looked up inside the container rather than the whole activity, so the
            // shared ids resolve to this container's own children.
            OwnerholderImage.imgUserProfile = OwnerholderImage.imageButton.FindViewById<ImageView>(Resource.Id.userSmallProfileImage);
            OwnerholderImage.imgPowerUserLevel = OwnerholderImage.imageButton.FindViewById<ImageView>(Resource.Id.mainImageView);
            OwnerholderImage.ringProgressView = OwnerholderImage.imageButton.FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgress);
            OwnerholderImage.trustBuiltProgressBar = OwnerholderImage.imageButton.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar);

            // Percentages arrive as doubles in the extras, defaulting to 0 when absent, and are
            // narrowed to float for the progress views.
            OwnerholderImage.ringProgressView.SetPercent((float)OwnerTrustLoopPercentage);
            OwnerholderImage.trustBuiltProgressBar.SetProgress((float)OwnerTrustBuiltPercentage);


            // The photo and gender come from the signed-in user's info, while the ring and bar
            // above show the story owner's percentages from the extras.
            TrustFlowUserImageUtility.SetUserImage(OwnerholderImage.imgUserProfile, UserInfoList.users[ownusernumber].profilePhotos[50],UserInfoList.users[ownusernumber].gender);
            TrustFlowUserImageUtility.SetPowerLevel(OwnerholderImage.imgPowerUserLevel, UserInfoList.users[ownusernumber].powerLevel);

            //get the reponse info
            var RepostResponse = FindViewById<EditText>(Resource.Id.repostReponse);


            // A second holder over a different container that reuses the same child ids; the
            // container is shown only when the story is a profile photo.
            UserInfoViewHolder UserholderImage = new UserInfoViewHolder()
            {
                imageButton = FindViewById<RelativeLayout>(Resource.Id.userInfoProfileImage),
            };

            UserholderImage.imgUserProfile = UserholderImage.imageButton.FindViewById<ImageView>(Resource.Id.userSmallProfileImage);
            UserholderImage.imgPowerUserLevel = UserholderImage.imageButton.FindViewById<ImageView>(Resource.Id.mainImageView);
            UserholderImage.ringProgressView = UserholderImage.imageButton.FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgress);
            UserholderImage.trustBuiltProgressBar = UserholderImage.imageButton.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar);

            var RepostStoryImage = FindViewById<ImageView>(Resource.Id.repostImageView);
            var Category = FindViewById<TextView>(Resource.Id.repostImageViewsubText);
            var Username = FindViewById<TextView>(Resource.Id.repostImageViewtext);
            var PostText = FindViewById<TextView>(Resource.Id.repostText);


            // Exactly one of the two views is shown; the story image is downloaded only when it
            // will be visible.
            if (isProfilePhoto)
            {
                UserholderImage.imageButton.Visibility = ViewStates.Visible;
                RepostStoryImage.Visibility = ViewStates.Gone;
            }
            else
            {
                UserholderImage.imageButton.Visibility = ViewStates.Gone;
                RepostStoryImage.Visibility = ViewStates.Visible;
                // Loads the bitmap off the UI thread; the image view keeps its current content
                // until OnPostExecute runs.
                new VLoader(RepostStoryImage, repostStoryImage).Execute();            
            }

            Category.Text = category;
            Username.Text = username;
            PostText.Text = postText;


            // The handler reads RepostResponse.Text at tap time, so whatever the user typed before
            // tapping is sent.
            postButton.Click += async delegate 
            {
                // Hiding the button while the request runs keeps a second tap from sending a
                // duplicate repost; each failing path shows it again.
                postButton.Visibility = ViewStates.Invisible;
            
                StatusUpdater UserFollowRequest2 = new StatusUpdater();
                FanFeedStoryRepostHandlerResult result;
                try
                {
                    result = await UserFollowRequest2.RepostAStory(RepostURL, RepostResponse.Text, MainActivity.authentication);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception", e.Message);
                    postButton.Visibility = ViewStates.Visible;
                    return;
                }

                // On failure the screen stays open with the typed response intact so the user can
                // retry.
                if (result.success)
                {
                    // These static counters and the flag are shared with other classes;
                    // incrementing them before Finish lets the profile page see the new action
                    // when it next checks.
                    TrustFlowUserInfoDownloader.ShareActionsTaken++;
                    TrustFlowProfilePageActivity.NumOfActions++;
                    TrustFlowProfilePageActivity.ProfilePageNeedUpdate = true;
                    Finish();
                }
                else
                {
                    postButton.Visibility = ViewStates.Visible;
                }
            };
        }
	}

	/// <summary>
	/// Loads one bitmap by path on a background thread, then scales it into the given ImageView on
	/// the UI thread, falling back to a placeholder drawable.
	/// </summary>
	public class VLoader : AsyncTask
    {
        public ImageView v;
        private string path;
        Bitmap bm;

        public VLoader(ImageView v, string path) 
        {
            this.v = v;
            this.path = path;
        }
	
		/// <summary>
		/// Runs off the UI thread, so it only fetches the bitmap into a field; the boxed true
		/// return value is not read by OnPostExecute.
		/// </summary>
		protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            this.bm = ImageAssetManager.Get(path);
			return true;
		}
	
		protected override void OnPostExecute(Java.Lang.Object result)
        {
            try
            {
                // The scaled size uses the view's Width and Height at the moment the task
                // finishes; if the bitmap is null the placeholder is set instead.
                if (this.bm != null && this.v != null)
                {
                    v.SetImageBitmap(ScallingUtilities.CreateScaledBitmap(this.bm, this.v.Width, this.v.Height, ScallingUtilities.ScalingLogic.CROP));

                }
                else
                {
                    v.SetImageResource(Resource.Drawable.loading_small_velsavo);
                }
            }
            catch (Exception e)
            {
                // Any failure while scaling or setting the image is only written to the console,
                // leaving the view as it was.
                Console.WriteLine(e.Message);
            }
		}
	}
}
