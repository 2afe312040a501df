/*
 * Drives the PayPal step of the security flow. OnCreate decorates two instruction texts with the
 * PayPal logo and a bold span, then fetches the PayPal URL from SecurityFlow. After that it wires
 * three buttons: Approve opens the URL in WebViewActivity and reveals Continue; Continue asks
 * checkPayPal whether the account is approved and, on "approved", opens
 * MobileProfileWebViewActivity on a fresh task; Skip goes there directly. Continue stays disabled
 * until Approve has been tapped.
 */
using System;
using Android.App;
using Android.Util;
using System.Net;
using Newtonsoft.Json;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text.Style;
using Android.Text;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// The declared parent is the identity-validation screen, which OnBackPressed also navigates to
    /// explicitly.
    /// </summary>
    [Activity(ParentActivity = typeof(SecurityFlowValidateIdentityActivity), Label="Back", ScreenOrientation = ScreenOrientation.Portrait)]	
	public class SecurityFlowPayPalActivity : Android.App.Activity
	{
		private Button ContinueButton;
		private Button ApproveButton;
		
		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			//UI
			SetTitle(Resource.String.security_flow_paypal_title);
			SetContentView(Resource.Layout.security_flow_paypal);
            TextView step1 = FindViewById<TextView>(Resource.Id.security_flow_paypal_step1);
            SpannableStringBuilder step1String = new SpannableStringBuilder(GetString(Resource.String.security_flow_paypal_step1) + "   " + GetString(Resource.String.security_flow_paypal_step1_link));
            Bitmap bitmap1 = BitmapFactory.DecodeResource(Resources, Resource.Drawable.paypallogo);
            // Span offsets are fixed character positions in the combined text, so they depend on
            // the exact wording of the string resources; SetSpan throws if the text is shorter
            // than the end offset. Here the logo replaces the character at index 9.
            step1String.SetSpan(new ImageSpan(bitmap1, SpanAlign.Baseline), 9, 10, SpanTypes.InclusiveInclusive);
            step1.SetText(step1String, TextView.BufferType.Spannable);
			TextView step2 = FindViewById<TextView>(Resource.Id.security_flow_paypal_step2);
            SpannableString step2String = new SpannableString(GetString(Resource.String.security_flow_paypal_step2) + "   " + GetString(Resource.String.security_flow_paypal_step2_velsavo));
            Bitmap bitmap2 = BitmapFactory.DecodeResource(Resources, Resource.Drawable.paypallogo);
            var boldSpan = new StyleSpan(Android.Graphics.TypefaceStyle.Bold);
            // The bold span covers indices 10 to 13 and the logo replaces index 48, so the
            // combined step-two text must be at least 49 characters long.
            step2String.SetSpan(boldSpan, 10, 13, SpanTypes.InclusiveInclusive);
            step2String.SetSpan(new ImageSpan(bitmap2, SpanAlign.Baseline), 48, 49, SpanTypes.InclusiveInclusive);
            step2.TextFormatted = step2String;


            string PaypalUrl = string.Empty;
            SecurityFlow sf = new SecurityFlow();
            SecurityFlowPayPalResult res;
            try
            {
                // OnCreate is async void, so the button handlers below are attached only after
                // this request finishes or fails; until then taps do nothing.
                res = await sf.getPayPalUrl(MainActivity.authentication);
            }
            catch (WebException e)
            {
                Console.Out.WriteLine("SercurityFlowPayPalActivity" + e.Message);
                res = null;
            }          
            // PaypalUrl stays string.Empty when the request throws a WebException or reports
            // failure.
            if (res != null && res.success)
            {
                PaypalUrl = res.PayPalURL;
            }

            TextView ErrorMessage = FindViewById<TextView>(Resource.Id.security_paypal_error_msg);
            ApproveButton = FindViewById<Button>(Resource.Id.securityflow_continue_to_paypal);
            ContinueButton = FindViewById<Button>(Resource.Id.securityflow_check_paypal_link);

            // Both buttons are disabled and any old error is hidden while the status check runs,
            // then both are re-enabled at the end.
            ContinueButton.Click += async delegate (object sender, System.EventArgs e) {
                ApproveButton.Enabled = false;
                ContinueButton.Enabled = false;
                ErrorMessage.Visibility = ViewStates.Gone;

                SecurityPayPalCheckResult result = new SecurityPayPalCheckResult();
                try {
                    result = await sf.checkPayPal(MainActivity.authentication);
                } catch (WebException we) {
                    Console.Out.WriteLine("SercurityFlowPayPalActivity" + we.Message);
                    result = null;
                }

                // A WebException leaves result null: Continue is hidden and Approve shown again
                // with the error, so the user repeats the approval.
                if (result == null) {
                    ContinueButton.Visibility = ViewStates.Gone;
                    ApproveButton.Visibility = ViewStates.Visible;
                    ErrorMessage.Visibility = ViewStates.Visible;
                    ErrorMessage.SetText(Resource.String.security_flow_paypal_check_error);
                } else if (result.success && result.status == "approved") {
                    NavUtils.NavigateUpTo(this, new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL)
                            .AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask));
                } else {
                    // Any other reply shows the error but keeps Continue visible for another
                    // check.
                    ErrorMessage.Visibility = ViewStates.Visible;
                    ErrorMessage.SetText(Resource.String.security_flow_paypal_check_error);
                }
				ApproveButton.Enabled = true;
				ContinueButton.Enabled = true;
			};

			// Opens the fetched URL in WebViewActivity and swaps Approve for Continue, so the
			// status can be checked on return.
			ApproveButton.Click += (object sender, System.EventArgs e) => {
				var activity2 = new Intent (this, typeof(WebViewActivity));
				activity2.PutExtra ("URL", PaypalUrl);
				ContinueButton.Visibility = ViewStates.Visible;
				ContinueButton.Enabled = true;
				ApproveButton.Visibility = ViewStates.Gone;
                StartActivity(activity2);
			};

			Button SkipButton = FindViewById<Button>(Resource.Id.securityflow_check_skip);
			// Continue starts disabled; only Approve's handler enables it.
			ContinueButton.Enabled = false;
			SkipButton.Click += delegate {
                NavUtils.NavigateUpTo(this, new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL)
					.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask));
			};
		}

		public override void OnBackPressed()
		{
			// The base call finishes this activity, then the user is sent up to the
			// identity-validation screen.
			base.OnBackPressed();
			NavUtils.NavigateUpTo(this, new Intent(this, typeof(SecurityFlowValidateIdentityActivity)));
		}
	}
}
