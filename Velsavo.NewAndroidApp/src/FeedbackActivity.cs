/*
 * Collects an app feedback score from a seek bar plus two optional free-text fields, and uploads
 * them with MainActivity's authentication. The submit button appears only after the user moves the
 * seek bar. Submitting swaps the form for a thank-you section before the upload runs. Touches that
 * reach the activity dismiss the soft keyboard.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using System.Net;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content.PM;

namespace Velsavo.NewAndroidApp
{
	[Activity(Label = "FeedbackActivity", ScreenOrientation = ScreenOrientation.Portrait)]
	public class FeedbackActivity : Activity
	{
		
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.FeedbackView);

			Title = "";
			ActionBar.SetCustomView (Resource.Layout.SearchTopBarWithSearchButton);
			ActionBar.SetDisplayShowCustomEnabled (true); 

			Button cb = FindViewById<Button> (Resource.Id.Cancelbutton);
			cb.SetText (Resource.String.givefeedback);
			cb.Click += delegate {
				this.OnBackPressed ();
				this.Finish ();
			};

			TextView FeedbackScoreTextView = FindViewById<TextView> (Resource.Id.textView3);
			SeekBar feedbackScoreSeekBar = FindViewById<SeekBar> (Resource.Id.HappyFeedbackScoreSeekBar);
			EditText PositiveFeedbackField = FindViewById<EditText> (Resource.Id.PositiveFeedbackEditText);
			EditText NegativeFeedbackField = FindViewById<EditText> (Resource.Id.PositiveFeedbackEditText2);
			Button SubmitButton = FindViewById<Button> (Resource.Id.SubmitFeedbackButton);
			LinearLayout ContentSection = FindViewById<LinearLayout> (Resource.Id.feedbackform);
			LinearLayout ThankYouSection = FindViewById<LinearLayout> (Resource.Id.ThankYou);


			// Only user drags count, so the score label and submit button change only after real
			// input.
			feedbackScoreSeekBar.ProgressChanged += delegate(object sender, SeekBar.ProgressChangedEventArgs e) {
				if (e.FromUser) {
					FeedbackScoreTextView.Text = e.Progress.ToString ();
					SubmitButton.Visibility = ViewStates.Visible;
				}
			};


			// The thank-you section is shown at once, before the upload finishes or fails.
			SubmitButton.Click += async delegate {
				ContentSection.Visibility = ViewStates.Gone;
				ThankYouSection.Visibility = Android.Views.ViewStates.Visible;

				string positive = "";
				string negative = "";

				// Empty fields are sent as empty strings rather than null.
				if (!(String.IsNullOrEmpty (PositiveFeedbackField.Text))) {
					positive = PositiveFeedbackField.Text;
				}
				if (!(String.IsNullOrEmpty (NegativeFeedbackField.Text))) {
					negative = NegativeFeedbackField.Text;
				}

				// The upload runs only when the score label has text, which the seek bar handler
				// supplies.
				if (!(String.IsNullOrEmpty (FeedbackScoreTextView.Text))) {
					FeedbackUploader feedbackuploader = new FeedbackUploader();
					ApplicationFeedbackHandlerResult result;
					try { 
						result = await feedbackuploader.submitFeedback(FeedbackScoreTextView.Text, positive, negative, MainActivity.authentication);
					} catch (WebException ex) {
						return;
					}
				}
				var imm = (InputMethodManager)GetSystemService (Context.InputMethodService);
				if (CurrentFocus != null) {
					imm.HideSoftInputFromWindow (CurrentFocus.WindowToken, 0);
				}
			};
		}

		public override void OnBackPressed ()
		{
			base.OnBackPressed ();
			this.Finish ();

		}

		/// <summary>
		/// Touches not consumed by a child view hide the keyboard and then fall through to the
		/// default handling.
		/// </summary>
		public override bool OnTouchEvent (MotionEvent e)
		{
			InputMethodManager imm = (InputMethodManager)GetSystemService (Context.InputMethodService);
			if (CurrentFocus != null) {
				imm.HideSoftInputFromWindow (CurrentFocus.WindowToken, 0);
			}
			return base.OnTouchEvent(e);
		}
	}
}
