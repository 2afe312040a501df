/*
 * Shows a bug-report form and sends the typed description with the shared authentication from
 * MainActivity. The activity closes only when the report succeeds or Done is pressed.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Content.PM;
using Android.Content;

namespace Velsavo.NewAndroidApp
{
	[Activity(Label = "Bug Report", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class BugReportActivity : Activity
	{
		EditText description;
		Button submitButton;
		Button doneButton;
		TextView errorMsg;

		protected override void OnCreate(Bundle bundle)
		{
			// Window features must be requested before any content is set, so this call comes
			// ahead of base.OnCreate and SetContentView.
			RequestWindowFeature (WindowFeatures.NoTitle);
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.BugReportView);

			doneButton = FindViewById<Button>(Resource.Id.DoneButton);
			doneButton.Click += delegate {
				Finish();
			};
			errorMsg = FindViewById<TextView>(Resource.Id.errorMessage);
			description = FindViewById<EditText> (Resource.Id.DescribeEditText);

			submitButton = FindViewById<Button> (Resource.Id.SubmitButton);
			submitButton.Click += async delegate {
				// Blank or whitespace-only text shows the error message and sends nothing.
				if(string.IsNullOrEmpty(description.Text) || string.IsNullOrWhiteSpace(description.Text))
				{
					errorMsg.Visibility = ViewStates.Visible;
				}
				else
				{
					errorMsg.Visibility = ViewStates.Gone;
					StatusUpdater su = new StatusUpdater();

					// A null result or one with BugReported false counts as a network error, and
					// the activity stays open so the user can submit again.
					BugReportHandlerResult bher = await su.ReportBug(description.Text, MainActivity.authentication);

					if(bher != null && bher.BugReported)
					{
						Toast.MakeText(this, "Bug reported", ToastLength.Short).Show();
						Finish();
					}
					else
					{
						Toast.MakeText(this, "Network error. Please try again.", ToastLength.Short).Show();
					}
				}
			};
		}
	}
}
