/*
 * Asks the user to pick a security question and type an answer, then submits the pair to the
 * security flow service. The question list is fetched asynchronously into a spinner whose first
 * row is a placeholder. Selecting a row stores the matching key in QuestionKey, which the submit
 * handler reads. Each submission's timing is reported to the stats tracker; success opens the next
 * screen, and errors appear in the shared error text view. Back presses are ignored, so the user
 * can leave only by finishing the flow.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.Util;

namespace Velsavo.NewAndroidApp
{
    [Activity (Label = "velsavo")]
    public class SecurityFlowSecurityQuestionActivity : Activity
    {
        /// <summary>
        /// Key of the selected question: null until the spinner reports a selection, and
        /// "NullSelection" while the placeholder row is chosen.
        /// </summary>
        string QuestionKey;
        ImageView arrow;
        Spinner spinner;
        TextView ErrorMessage;

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Touches that reach the activity itself close the soft keyboard. CurrentFocus is
            // checked first because a focused view is needed to supply the window token.
            if (CurrentFocus != null)
                ((InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
            return base.OnTouchEvent(e);
        }
        protected override void
        OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SecurityFlowSecurityQuestion);
            Utilities.LogTrackInfo(this, "OnCreate", "Launched");
            Utilities.RecordRegistration(this, Utilities.VelsavoMobileBrowserActionCode.MicroSecurityQuestionsLand);

            Button SubmitButton = FindViewById<Button>(Resource.Id.SubmitButton);
            EditText AnswerTextView = FindViewById<EditText> (Resource.Id.AnswerInput);
            ErrorMessage = FindViewById<TextView>(Resource.Id.ErrorMessage);
            spinner = FindViewById<Spinner> (Resource.Id.QuestionsList);
            arrow = FindViewById<ImageView> (Resource.Id.arrow_spinner);

            // This call is not awaited, so OnCreate goes on to wire the submit handler before the
            // questions arrive.
            LoadSecurityQuestions ();

            SubmitButton.Click += async delegate (object sender, EventArgs e) {
                Button cb = sender as Button;
                // The button stays disabled while the request is pending, so repeat taps cannot
                // send duplicate submissions; every branch below falls through to enable it again.
                cb.Enabled = false;
                ErrorMessage.Visibility = ViewStates.Invisible;
                if(QuestionKey == null || QuestionKey.Equals("NullSelection")){
                    ErrorMessage.SetText(Resource.String.NoQuestionSelectedError);
                    ErrorMessage.Visibility = ViewStates.Visible;
                    // A missing adapter means the earlier load failed, so this tap also retries
                    // fetching the questions.
                    if (spinner.Adapter == null) {
                        LoadSecurityQuestions ();
                    }
                } else if (String.IsNullOrEmpty(AnswerTextView.Text)){
                    ErrorMessage.SetText(Resource.String.PleaseEnterAnswerError);
                    ErrorMessage.Visibility = ViewStates.Visible;
                } else {
                    DateTime startTime = DateTime.Now;
                    // Stored user number, used only for stats; it is 0 when nothing has been
                    // saved.
                    int visitorUserNumber = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);
                    SecurityFlow ch = new SecurityFlow();
                    SecurityQuestionAndAnswerHandlerResult result;
                    try
                    {
                        // The answer is sent exactly as typed, together with the shared
                        // authentication held by MainActivity.
                        result = await ch.submitSecurityQuestionAnswer(QuestionKey, AnswerTextView.Text, MainActivity.authentication);
                    }
                    catch (WebException wex)
                    {
                        Log.Debug("Error", wex.Message);
                        StatsTracker.TrackAppPerformance(visitorUserNumber, StatsTracker.LoadingActivityType.MobileSubmitSecurityQuestionAnswerFailure, startTime, DateTime.Now);
                        result = null;
                    }
                    StatsTracker.TrackAppPerformance(visitorUserNumber, StatsTracker.LoadingActivityType.MobileSubmitSecurityQuestionAnswerSuccess, startTime, DateTime.Now);

                    // A null result comes from a caught network failure or an empty service
                    // response and gets the generic network message; a rejected answer shows the
                    // server's own message instead.
                    if(result == null)
                    {
                        ErrorMessage.SetText(Resource.String.GeneralNetworkError);
                        ErrorMessage.Visibility = ViewStates.Visible;
                    }else if(result.success){
                        // This activity is not finished, so it stays beneath the next screen.
                        StartActivity(new Intent(this, typeof(MoreActivity)));
                    }   else {
                        ErrorMessage.Text = result.errorMessage;
                        ErrorMessage.Visibility = ViewStates.Visible;
                    }
                }
                cb.Enabled = true;
            };
            Utilities.LogTrackInfo(this, "OnCreate", "Closed");
        }
        protected async void LoadSecurityQuestions(){
            Utilities.LogTrackInfo(this, "LoadSercurityQuestions", "Launched");
            SecurityFlow sq = new SecurityFlow ();
            SecurityQuestionsHandlerResult result;
            try
            {
                 result = await sq.getSecurityQuestionsList();
            }
            catch (WebException)
            {
                ErrorMessage.SetText(Resource.String.GeneralNetworkError);
                ErrorMessage.Visibility = ViewStates.Visible;
                // Returning here leaves the spinner without an adapter, which the submit handler
                // detects and uses to retry.
                return;
            }
            List<String> QuestionList = new List<String> ();
            List<String> QuestionKeyList = new List<String> ();
            if(result != null){
				QuestionList = result.SecurityQuestionsList.Select (x => x.Value).ToList ();
				QuestionKeyList = result.SecurityQuestionsList.Select (x => x.Key.ToString ()).ToList ();
			}
            // The placeholder goes in at index 0 of both lists so spinner positions line up with
            // keys. Picking position 2 yields the second server key, while position 0 yields
            // "NullSelection".
            QuestionList.Insert(0, "Select a security question");
            QuestionKeyList.Insert(0, "NullSelection");

            var adapter = new ArrayAdapter (this, Android.Resource.Layout.SimpleSpinnerItem, QuestionList);
            adapter.SetDropDownViewResource (Resource.Layout.StateLotSpinner);
            spinner.Adapter = adapter;
            spinner.ItemSelected += (object sender, AdapterView.ItemSelectedEventArgs e) => {
				ErrorMessage.Visibility = ViewStates.Invisible;
				QuestionKey = QuestionKeyList [e.Position];
			};
            Utilities.LogTrackInfo(this, "LoadSercurityQuestions", "Closed");
        }

        /// <summary>
        /// This empty override swallows the back key.
        /// </summary>
        public override void OnBackPressed() { }
    }
}
