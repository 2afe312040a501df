/*
 * Runs a compose-message screen in which the user gathers recipients as removable tags, then sends
 * a subject and a body to all of them. Typing in the recipient field starts a server lookup; the
 * reply replaces the suggestion list and its adapter together, and tapping a suggestion adds a
 * participant to recipients and a tag view to recipientTextViewList. UpdateRecipientContainer then
 * rebuilds the tag layout from that list, wrapping tags onto new rows by an estimated character
 * width. When the starting intent carries a non-zero SuccessCoachNumber or MarketUserNumber,
 * PrePopulateRecipient fetches that user first and the screen is locked to that single recipient.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "Compose Message", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ComposeMsgActivity : Activity
    {
        private EditText recipientInputText;
        private ListView suggestionListView;

        private RecipientAutoCompleteAdapter suggestionAdapter;
        private RelativeLayout receiverContainer;

        /// <summary>
        /// Always the same list the current suggestionAdapter shows, so an ItemClick position
        /// indexes straight into it; LoadMessageRecipientsResult replaces the two together.
        /// </summary>
        private List<Participent> suggestions;
        /// <summary>
        /// Chosen recipients, kept free of repeated user numbers by Contains; each entry gets one
        /// tag view in recipientTextViewList, added in the same step.
        /// </summary>
        private List<Participent> recipients;
        private List<TextView> recipientTextViewList;

        private Activity context;
        private Participent populatedRecipient;
        /// <summary>
        /// Counter bumped on every lookup so that a reply for older text can be recognised and
        /// dropped.
        /// </summary>
        private int suggestionRequestId;

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = "";
            context = this;
            SetContentView(Resource.Layout.coachings_composemsg_contents);

            ActionBar.SetCustomView(Resource.Layout.custom_actionbar);
            ActionBar.SetDisplayShowCustomEnabled(true);

            var cancelButton = FindViewById<Button>(Resource.Id.left_btn);
            cancelButton.SetText(Resource.String.compose_new_message);
            cancelButton.Click += delegate
            {
                Finish();
            };

            // Keeps the keyboard closed when the screen opens, until the user taps a field.
            Window.SetSoftInputMode(SoftInput.StateHidden);
            suggestions = new List<Participent>();

            recipients = new List<Participent>();
            recipientTextViewList = new List<TextView>();
            suggestionAdapter = new RecipientAutoCompleteAdapter(this, suggestions);
            receiverContainer = FindViewById<RelativeLayout>(Resource.Id.receiverContainer);
            recipientInputText = FindViewById<EditText>(Resource.Id.recepientInputText);
            suggestionListView = FindViewById<ListView>(Resource.Id.suggestionListView);
            suggestionListView.Adapter = suggestionAdapter;
            suggestionListView.SetSelection(0);
            // Stays hidden until the recipient field holds text.
            suggestionListView.Visibility = ViewStates.Invisible;
            Button sendButton = FindViewById<Button>(Resource.Id.sendButton);
            EditText subjectText = FindViewById<EditText>(Resource.Id.subject);
            EditText messageText = FindViewById<EditText>(Resource.Id.message);
            // Every keystroke starts a lookup; visibility is read from the text after the await,
            // so clearing the field hides the list even though no lookup is made for empty text.
            recipientInputText.TextChanged += async (c, e) =>
            {

                await LoadMessageRecipientsResult(recipientInputText.Text);
                suggestionListView.Visibility = recipientInputText.Text.Length == 0 ? ViewStates.Invisible : ViewStates.Visible;
            };

            // A non-zero value in either extra means the screen was opened for one known user.
            if (Intent.GetIntExtra("SuccessCoachNumber", 0) != 0 || Intent.GetIntExtra("MarketUserNumber", 0) != 0)
            {
                await PrePopulateRecipient();
                // recipients is still empty here, so Contains returns false without touching
                // UserInfo; the outcome rests on the null check, which PrePopulateRecipient sets
                // when its lookup fails. Hiding the input then keeps any other recipient from
                // being added.
                if (!Contains(populatedRecipient) && populatedRecipient.UserInfo != null)
                {
                    recipientInputText.Visibility = ViewStates.Gone;
                    recipients.Add(populatedRecipient);
                    AddRecipientTextView(populatedRecipient);
                    subjectText.RequestFocus();
                }
            }
            // Adds a tapped suggestion only once per user number and hides the list; the tag is
            // created in AddRecipientTextView, which also clears the input.
            suggestionListView.ItemClick += (sender, e) =>
            {
                if (suggestions != null && suggestions.Count != 0)
                {
                    var participant = suggestions[e.Position];
                    if (!Contains(participant))
                    {
                        recipients.Add(participant);
                        AddRecipientTextView(participant);
                        suggestionListView.Visibility = ViewStates.Invisible;
                    }
                }
            };
            // Needs at least one recipient and either a subject or a body; an empty subject with a
            // non-empty body is accepted.
            sendButton.Click += async (c, e) =>
            {
                if (recipients.Count == 0)
                {
                    Toast.MakeText(this, Resource.String.composeNoRecipient, ToastLength.Short).Show();
                    return;
                }
                if (string.IsNullOrEmpty(subjectText.Text) && string.IsNullOrEmpty(messageText.Text))
                {
                    Toast.MakeText(this, Resource.String.composeNoSubjectMsg, ToastLength.Short).Show();
                    return;
                }
                string recipientsUserNumbers = GetRecipientUserNumbers();
                await SendMessage(recipientsUserNumbers, subjectText.Text, messageText.Text);
                // The screen closes after the result toast, whether or not the send succeeded.
                Finish();
            };
        }

        /// <summary>
        /// Activity.OnTouchEvent only sees touches that no view consumed, so tapping empty space
        /// closes the keyboard.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            //Hide Keyboard
            if (CurrentFocus != null)
                ((InputMethodManager)this.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);

            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Joins the recipients' user numbers with commas and no trailing comma, for example 12 and
        /// 34 give "12,34" and a single recipient gives "12". IndexOf finds the right last entry
        /// because Contains keeps each participant in the list once.
        /// </summary>
        private string GetRecipientUserNumbers()
        {
            StringBuilder stringBuilder = new Java.Lang.StringBuilder();
            foreach (var recipient in recipients)
            {
                if (recipients.IndexOf(recipient) == recipients.Count - 1)
                {
                    stringBuilder.Append(recipient.UserInfo.userNumber);
                }
                else
                {
                    stringBuilder.Append(recipient.UserInfo.userNumber).Append(',');
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Matches on user number only, so two Participent objects for the same user count as the
        /// same recipient.
        /// </summary>
        private bool Contains(Participent targetParticipant)
        {
            foreach (var recipient in recipients)
            {
                if (recipient.UserInfo.userNumber == targetParticipant.UserInfo.userNumber)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates a tag for the participant and rebuilds the layout with it; a tap on the tag
        /// opens a dialog that can remove the participant again.
        /// </summary>
        private void AddRecipientTextView(Participent participant)
        {
            TextView recipientTextView = new TextView(this);
            recipientTextView.Id = View.GenerateViewId();
            recipientTextView.Text = " " + participant.UserInfo.name + " ";
            recipientTextView.TextSize = 16;
            recipientTextView.Gravity = GravityFlags.Center;
            recipientTextView.SetTextColor(Color.White);
            recipientTextView.Background = ContextCompat.GetDrawable(this, Resource.Drawable.msg_tagtext);
            recipientTextView.Enabled = true;
            recipientTextViewList.Add(recipientTextView);
            // The layout is rebuilt before the input is cleared, so the width estimate for the
            // input still uses the typed text.
            UpdateRecipientContainer();
            recipientInputText.Text = "";

            // With either extra set, the tag is disabled and a tap never opens the removal dialog.
            if (Intent.GetIntExtra("SuccessCoachNumber", 0) != 0 || Intent.GetIntExtra("MarketUserNumber", 0) != 0)
            {
                recipientTextView.Enabled = false;
            }

            recipientTextView.Click += (c, e) =>
           {
               AlertDialog.Builder removeRecipientBuilder = new AlertDialog.Builder(context);
               View removeRecipientView = context.LayoutInflater.Inflate(Resource.Layout.fb_compose_removerecipient, null);
               TextView removeRecipientButton = removeRecipientView.FindViewById<TextView>(Resource.Id.removeRecipientButton);
               TextView cancelButton = removeRecipientView.FindViewById<TextView>(Resource.Id.cancelButton);

               removeRecipientBuilder.SetView(removeRecipientView);

               var recipientPopUpDialog = removeRecipientBuilder.Create();
               recipientPopUpDialog.Show();

               removeRecipientButton.Click += (sender, args) =>
               {
                   // Removes both the view and the participant, each by its own index, so the two
                   // lists stay in step.
                   recipientTextViewList.RemoveAt(recipientTextViewList.IndexOf(recipientTextView));
                   recipients.RemoveAt(recipients.IndexOf(participant));
                   // UpdateRecipientContainer reads the first tag, so it cannot run on an empty
                   // list.
                   if (recipientTextViewList.Count != 0)
                   {
                       UpdateRecipientContainer();
                   }
                   else
                   {
                       // With no tags left, the container holds the input at index 0 and the last
                       // tag at index 1, so only that tag is taken out.
                       receiverContainer.RemoveViewAt(1);
                   }

                   recipientPopUpDialog.Dismiss();
               };

               cancelButton.Click += (sender, args) =>
               {
                   recipientPopUpDialog.Dismiss();
               };
           };
        }

        /// <summary>
        /// Clears the container, re-adds the input as the first child, then places each tag to the
        /// right of the one before, or on a new row when its estimated width no longer fits. Widths
        /// are in dp and come from GetEstimatedWidth, not from measurement.
        /// </summary>
        private void UpdateRecipientContainer()
        {
            // Screen width in dp, for example 1080 px at density 3 gives 360.
            int displayWidth = (int)(this.Resources.DisplayMetrics.WidthPixels / this.Resources.DisplayMetrics.Density);
            TextView recipientInputText = FindViewById<TextView>(Resource.Id.recepientInputText);
            receiverContainer.RemoveAllViews();
            receiverContainer.AddView(recipientInputText);
            // Room left on the first row after the input, for example 360 - 10 - 0 = 350 when the
            // input is empty.
            double availableWidth = (displayWidth - 10 - GetEstimatedWidth(recipientInputText));
            int anchor = Resource.Id.recepientInputText;
            // Starts as the first tag's id so the first wrapped row is placed below the first tag.
            int lastViewId = recipientTextViewList[0].Id;
            int lastViewLine = 0;
            int lineCount = 0;
            foreach (var textView in recipientTextViewList)
            {
                RelativeLayout.LayoutParams relativeLayoutParams = new RelativeLayout.LayoutParams
                    (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                relativeLayoutParams.LeftMargin = 20;
                var tempWidth = GetEstimatedWidth(textView) + 20;
                // Example: with 30 dp left, a tag " Maria " (7 chars, 49 + 20 = 69) wraps; it is
                // indented 115 and its row starts with the full screen width, so 360 - (115 + 49)
                // = 196 dp remain.
                if (tempWidth > availableWidth)
                {
                    relativeLayoutParams.LeftMargin = 115;
                    relativeLayoutParams.TopMargin = 10;
                    tempWidth = relativeLayoutParams.LeftMargin + GetEstimatedWidth(textView);
                    // A wrapped row sits below the first tag of the row before it; lastViewId then
                    // marks this tag as the start of the new row.
                    lastViewLine = lastViewId;
                    lastViewId = textView.Id;
                    availableWidth = displayWidth;
                    lineCount++;
                }
                else
                {
                    relativeLayoutParams.AddRule(LayoutRules.RightOf, anchor);
                }

                // Tags after the first wrap stay below the previous row's first tag, and their
                // RightOf rule keeps them beside one another on the current row.
                if (lineCount > 0 && lastViewLine != 0)
                {
                    relativeLayoutParams.TopMargin = 10;
                    relativeLayoutParams.AddRule(LayoutRules.Below, lastViewLine);
                }
                receiverContainer.AddView(textView, relativeLayoutParams);
                // The next tag is anchored to this one, and the room left on the row shrinks by
                // this tag's width and margin.
                anchor = textView.Id;
                availableWidth = availableWidth - tempWidth;
            }
        }
        /// <summary>
        /// Rough width of 7 dp per character, for example " Ann " (5 chars) is 35.
        /// </summary>
        private int GetEstimatedWidth(TextView textView)
        {
            return textView.Text.Length * 7;
        }
        private async System.Threading.Tasks.Task LoadMessageRecipientsResult(
            string searchText)
        {
            MessageRecipientAutoCompleteResult result = new MessageRecipientAutoCompleteResult();
            MessengerUpdater messengerUpdater = new MessengerUpdater();
            // The counter is bumped before the empty check, so clearing the text also makes any
            // reply still in flight stale.
            int requestId = ++suggestionRequestId;
            if (!string.IsNullOrEmpty(searchText))
            {
                try
                {
                    // On a WebException the fresh result from the start of this method is kept,
                    // and its success flag decides what follows.
                    result = await messengerUpdater
                        .getMessageRecipientAutoComplete(searchText, MainActivity.authentication);
                }
                catch (System.Net.WebException e)
                {
                    Log.Warn("Velsavo.Android", e.StackTrace);
                }

                // A reply for older text, answered after a newer request, is dropped.
                if (requestId != suggestionRequestId)
                {
                    return;
                }

                if (result != null && result.success)
                {
                    // A failed or unsuccessful reply leaves an empty list, so old suggestions do
                    // not linger.
                    suggestions = result.suggestions;
                }
                else
                {
                    suggestions = new List<Participent>();
                }

                // A new adapter is bound instead of refreshing the old one, because suggestions
                // now refers to a different list.
                suggestionAdapter = new RecipientAutoCompleteAdapter(this, suggestions);
                suggestionListView.Adapter = suggestionAdapter;
                // Jumping to the end and then to position 0 leaves the new list scrolled to its
                // first row.
                suggestionListView.SetSelection(suggestions.Count);
                suggestionListView.SetSelection(0);
                suggestionAdapter.NotifyDataSetChanged();
            }
        }
        /// <summary>
        /// Sends the comma-joined user numbers with the subject and body, and reports the result in
        /// a toast.
        /// </summary>
        private async System.Threading.Tasks.Task SendMessage(string userNumbers, string subjectText, string messageText)
        {
            NewsFeedUpdater newsFeedUpdater = new NewsFeedUpdater();

            MessageComposeHandlerResult result;

            try
            {
                result = await newsFeedUpdater.SendMessage(userNumbers, subjectText, messageText, null);
            }
            catch (System.Net.WebException e)
            {
                Log.Warn("Velsavo.Android", e.StackTrace);
                // A network failure is swapped for a fresh result, and its success flag picks the
                // toast.
                result = new MessageComposeHandlerResult();
            }

            if (!result.success)
            {
                Toast.MakeText(this, Resource.String.messageText_fail, ToastLength.Short).Show();
            }
            else
            {
                Toast.MakeText(this, Resource.String.messageText_success, ToastLength.Short).Show();
            }
        }
        /// <summary>
        /// Looks up both numbers from the intent in a single request; SuccessCoachNumber wins when
        /// both are set. A value of 0 in either extra is still sent as "0".
        /// </summary>
        private async System.Threading.Tasks.Task PrePopulateRecipient()
        {
            populatedRecipient = new Participent();
            int successCoachUserNumber = Intent.GetIntExtra("SuccessCoachNumber", 0);
            int marketUserNumber = Intent.GetIntExtra("MarketUserNumber", 0);

            UserInfoGetter userInfoGetter = new UserInfoGetter();
            List<string> userNumbers = new List<string>(1);


            UserInfoHandlerResult userInfoResult = new UserInfoHandlerResult();

            userNumbers.Add(successCoachUserNumber.ToString());
            userNumbers.Add(marketUserNumber.ToString());

            try
            {
                // After a WebException the default result is kept, and reading its users below is
                // left to the catch that follows.
                userInfoResult = await userInfoGetter
                        .GetUserInfo(userNumbers, MainActivity.authentication);
            }
            catch (System.Net.WebException e)
            {
                Log.Warn("Velsavo.Android", e.StackTrace);
            }

            try
            {
            if (successCoachUserNumber != 0)
            {
                UserInfo userInfo = userInfoResult.users[successCoachUserNumber];
                populatedRecipient.UserInfo = userInfo;
                // Appends the label to the stored name, so the tag shows it.
                populatedRecipient.UserInfo.name = populatedRecipient.UserInfo.name + " (Your Success Coach)";

            }
            else if (marketUserNumber != 0)
            {
                UserInfo userInfo = userInfoResult.users[marketUserNumber];
                populatedRecipient.UserInfo = userInfo;
            }
            }
            catch (System.Exception e)
            {
                // Any failure while reading the result, such as a missing user, leaves UserInfo
                // null, and OnCreate then adds no recipient.
                Log.Warn("Velsavo.Android", e.StackTrace);
                populatedRecipient.UserInfo = null;
            }
        }
    }
}
