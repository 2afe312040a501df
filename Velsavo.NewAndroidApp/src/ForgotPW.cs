/*
 * Lets a user ask for account recovery by email and shows the outcome on the same screen. The back
 * button returns to sign-in. The update button calls the recovery service and, on success, hands
 * an OK result back to whichever activity is waiting for one.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text.Method;
using Android.Widget;
using Android.Views;
using Android.App;
using System.Net;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "ForgotPW")]
    public class ForgotPW : Activity
    {
        private EditText emailInput;
        private TextView errorMessageTextview;

        protected override void OnCreate(Bundle bundle)
        {
            // Window features must be requested before any content is added, so this call comes
            // ahead of SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ForgotPassword);

            emailInput = FindViewById<EditText>(Resource.Id.EmailInput);
            errorMessageTextview = FindViewById<TextView>(Resource.Id.ErrorMessage);

            // create back to login button
            Button btn = FindViewById<Button>(Resource.Id.backbutton);

            btn.Click += (object sender, EventArgs e) =>
            {
                // When the button is clicked, we launch the login activity
                Intent intent = new Intent(this, typeof(SignInActivity));
                // Calling Finish after starting sign-in removes this screen from the back stack,
                // so pressing Back from sign-in does not return here.
                StartActivity(intent);
                Finish();
            };

            //Event for reset password
            btn = FindViewById<Button>(Resource.Id.UpdateButton);

            btn.Click += async (object sender, EventArgs e) =>
            {
                SignInValidation h = new SignInValidation();
                AccountRecoveryResult result;
                try
                {
                    result = await h.accountRecovery(emailInput.Text);
                }
                catch (WebException)
                {
                    // A network failure is treated like a null response, so it shows the same
                    // error view as a rejected request.
                    result = null;
                }
                if (result == null)
                {
                    errorMessageTextview.Visibility = ViewStates.Visible;
                }
                else if (result.success)
                {
                    //send back
                    Intent middle = new Intent(this, typeof(SignInActivity));
                    // The result intent reaches the caller only if that caller started this
                    // activity for a result; Finish then closes the screen.
                    this.SetResult(Result.Ok, middle);
                    Finish();
                }
                else
                {
                    errorMessageTextview.Visibility = ViewStates.Visible;
                }
            };
        }
    }
}
