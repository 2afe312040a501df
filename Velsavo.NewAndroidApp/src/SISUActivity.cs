/*
 * Shows the portrait-only start screen with sign-in and sign-up buttons. Sign-in replaces this
 * screen with SignInActivity. Sign-up opens the registration web view on top of it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Provider;
using Android.Media;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Util;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "SISUActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SISUActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The window feature is requested before SetContentView, which Android requires.
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.sisu_layout);
            Button SignInButton = FindViewById<Button>(Resource.Id.button_signIn);
            SignInButton.Click += (object sender, EventArgs e) =>
                {
                    Intent intent = new Intent(this, typeof(SignInActivity));
                    StartActivity(intent);
                    // Finishing removes this screen, so leaving SignInActivity does not return
                    // here.
                    Finish();
                };
            Button SignUpButton = FindViewById<Button>(Resource.Id.button_signUp);
            SignUpButton.Click += (object sender, EventArgs e) =>
                {
                    // This screen is not finished here, so closing the registration web view comes
                    // back to it.
                    StartActivity(new Intent(this, typeof(ShowRegistrationWebViewActivity)));
                };
        }

        /// <summary>
        /// Back sends the user to the home launcher instead of finishing, so this activity stays in
        /// its task.
        /// </summary>
        public override void OnBackPressed()
        {
            Intent intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryHome);
            StartActivity(intent);
        }
    }
}
