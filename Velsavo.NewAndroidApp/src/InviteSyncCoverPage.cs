using System;
using Android;
using Android.App;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using System.Runtime;
using Xamarin.Contacts;


namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// SingleTop reuses an instance already on top instead of stacking a second copy.
    /// </summary>
    [Activity(Label = "Who's on?", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class InviteSyncCoverPage : Activity
    {
        private Button btnSync;
        private TextView txtSkip;
        private ImageView imgHowMuchTrust;
        private GifWebView webFriends;
        const int RequestPermissionId = 0;
        /// <summary>
        /// Both permissions are requested together, and a denial of either hides the Sync button.
        /// </summary>
        private readonly string[] ContactPermission = { Manifest.Permission.ReadContacts, Manifest.Permission.SendSms };
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.InviteSyncCoverPage);

            btnSync = FindViewById<Button>(Resource.Id.btnSync);
            txtSkip = FindViewById<TextView>(Resource.Id.txtSkip);
            imgHowMuchTrust = FindViewById<ImageView>(Resource.Id.imgHowMuchTrust);
            webFriends = FindViewById<GifWebView>(Resource.Id.webFriends);

            btnSync.Click += (sender, e) =>
            {
                // The registration flag is passed on so the contacts screen knows where to go
                // next.
                if (Intent.GetBooleanExtra("FromRegistration", false))
                {
                    StartActivity(new Intent(this, typeof(InviteAllContactsActivity)).PutExtra("FromRegistration", true));
                }
                else
                {
                    StartActivity(new Intent(this, typeof(InviteAllContactsActivity)));
                }

            };

            txtSkip.Click += async (sender, e) =>
            {
                if (Intent.GetBooleanExtra("FromRegistration", false))
                {
                    StartActivity(new Intent(this, typeof(TrustFlowGeoLocationPageActivity)));
                }
                else
                {
                    // A cached auto-login URL is reused. Otherwise it is fetched and cached, and
                    // if the fetch returns an empty URL, no screen is started.
                    if (!string.IsNullOrEmpty(MainActivity.AutoLoginCOTURL))
                    {
                        // NewTask with ClearTask empties the back stack, so Back cannot return to
                        // this flow.
                        StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                    }
                    else
                    {
                        var cotResponse = await WebDataRequest.GetMobileCOTAutoLoginURL(string.Empty);
                        if (!string.IsNullOrEmpty(cotResponse.autoLoginCOTURL))
                        {
                            MainActivity.AutoLoginCOTURL = cotResponse.autoLoginCOTURL;
                            StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                        }
                    }

                }
            };

            Com.Squareup.Picasso.Picasso.With(this)
                .Load("https://cdn.example/images/syncHowMuchTrust.png")
                .Into(imgHowMuchTrust);

            webFriends.SetGifImage("https://cdn.example/images/syncCotAnim.gif");

            // Runtime permission checks exist only from API 23 (M). Earlier versions grant
            // permissions at install.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (CheckSelfPermission(Manifest.Permission.ReadContacts) != Permission.Granted || CheckSelfPermission(Manifest.Permission.SendSms) != Permission.Granted)
                {
                    RequestPermissions(ContactPermission, RequestPermissionId);
                }
            }

            // Logged every time the screen is created.
            WebDataRequest.LogIniteSyncStats(EmailSyncStatActionCode.SyncInvitationLand, 1);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // The first denial hides Sync, shows one toast and stops, so the toast never repeats.
            foreach (var result in grantResults)
            {
                if (result == Permission.Denied)
                {
                    btnSync.Visibility = ViewStates.Invisible;
                    Toast.MakeText(this, "Permission is denied.", ToastLength.Short).Show();
                    return;
                }
            }
        }
    }
}
