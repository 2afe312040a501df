/*
 * Builds the inbox ListView rows from the conversation list it is given, showing sender name,
 * shortened subject, time stamp, star icon, read styling, trust indicators, power level and
 * profile photo. It stores the caller's List reference rather than a copy, so the owning activity
 * changes that list and calls NotifyDataSetChanged to refresh. GetView reuses recycled rows
 * through a holder kept in the view's Tag, and passes every row, new or recycled, to
 * BindInboxMessageData. For the read state and trust indicators both branches set the same
 * properties, so a recycled row does not keep the previous conversation's look for them.
 */
namespace Velsavo.NewAndroidApp
{
    using System;
    using System.Collections.Generic;
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    /// <summary>
    /// Inbox message adapter.
    /// </summary>
    public class InboxMessageAdapter : BaseAdapter<Conversation>
    {
        /// <summary>
        /// The messages.
        /// </summary>
        private List<Conversation> messages;

        /// <summary>
        /// The activity.
        /// </summary>
        private Activity activity;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Velsavo.NewAndroidApp.InboxMessageAdapter"/> class.
        /// </summary>
        /// <param name="activity">Activity.</param>
        /// <param name="messages">Messages.</param>
        public InboxMessageAdapter(Activity activity, List<Conversation> messages)
        {
            // Only the reference is stored; Count and the indexer read the list live, so rows
            // follow whatever the activity has added or cleared.
            this.messages = messages;
            this.activity = activity;
        }

        /// <summary>
        /// Gets the <see cref="T:Velsavo.NewAndroidApp.InboxMessageAdapter"/> at the specified position.
        /// </summary>
        /// <param name="position">Position.</param>
        public override Conversation this[int position]
        {
            get
            {
                return this.messages[position];
            }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get
            {
                return this.messages.Count;
            }
        }

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        /// <returns>The item identifier.</returns>
        /// <param name="position">Position.</param>
        public override long GetItemId(int position)
        {
            // The id is the row position, not the conversation id, so the same conversation can
            // get a different id after the list is cleared and reloaded.
            return position;
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            InboxMessageViewHolder holder;
            var item = this.messages[position];

            // A null convertView means no row is available for reuse: the layout is inflated with
            // attachToRoot false, which uses parent only for layout parameters, and the child
            // views are looked up once and cached in the holder.
            if (convertView == null)
            {
                holder = new InboxMessageViewHolder();

                convertView = this.activity.LayoutInflater.Inflate(Resource.Layout.InboxMessageToQuestionLayout, parent, false);
                holder.imgUserProfile = convertView.FindViewById<ImageView>(Resource.Id.imgUserProfile);
                holder.imgPowerUserLevel = convertView.FindViewById<ImageView>(Resource.Id.imgUserPowerLevel);
                holder.ringProgressView = convertView.FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgressView);
                holder.trustBuiltProgressBar = convertView.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar);
                holder.txtSenderName = convertView.FindViewById<TextView>(Resource.Id.txtSenderName);
                holder.txtMessageSubject = convertView.FindViewById<TextView>(Resource.Id.txtMessageSubject);
                holder.txtTimeStamp = convertView.FindViewById<TextView>(Resource.Id.txtTimeStamp);
                holder.imgStar = convertView.FindViewById<ImageView>(Resource.Id.imgStar);

                // The inflated row has no parent yet, so RootView here is the row itself, and
                // later background colors apply to the whole row.
                holder.rootContainer = convertView.RootView;
                convertView.Tag = holder;
            }
            else
            {
                holder = (InboxMessageViewHolder)convertView.Tag;
            }

            // Binding runs for both new and recycled rows, so every shown value must be set on
            // each call.
            this.BindInboxMessageData(holder, item);

            return convertView;
        }

        #region private_method

        /// <summary>
        /// Binds the user data.
        /// </summary>
        /// <param name="holder">Holder.</param>
        /// <param name="message">Message.</param>
        private void BindInboxMessageData(InboxMessageViewHolder holder, Conversation message)
        {
            // The subject is passed to Utilities.Truncate with a limit of 30.
            holder.txtTimeStamp.Text = Utilities.CreateTimeStamp(message.lastMessageDate);
            holder.txtSenderName.Text = TrustFlowUtility.GetUserName(message.profileUserInfo);
            holder.txtMessageSubject.Text = Utilities.Truncate(message.subject, 30);

            // A null starredConversation and the None reason both show the outline star; Starred
            // shows the filled star and SuccessCoachClientSatisfactionRating the red filled star.
            // Any other reason sets no image, so a recycled row keeps the icon it last showed.
            if (message.starredConversation != null)
            {
                switch (message.starredConversation.Reason)
                {
                    case HighPriorityConversationReason.None:
                        holder.imgStar.SetImageResource(Resource.Drawable.Star);
                        break;
                    case HighPriorityConversationReason.Starred:
                        holder.imgStar.SetImageResource(Resource.Drawable.StarFilled);
                        break;
                    case HighPriorityConversationReason.SuccessCoachClientSatisfactionRating:
                        holder.imgStar.SetImageResource(Resource.Drawable.StarFilledRed);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                holder.imgStar.SetImageResource(Resource.Drawable.Star);
            }

            // Both branches set the typeface of name and subject, the time color and the row
            // background, so read and unread styling never carries over between recycled rows.
            if (message.isRead == true)
            {
                holder.txtSenderName.SetTypeface(Typeface.Default, TypefaceStyle.Normal);
                holder.txtMessageSubject.SetTypeface(Typeface.Default, TypefaceStyle.Normal);
                holder.txtTimeStamp.SetTextColor(Color.ParseColor("#6D6D6D"));
                holder.rootContainer.SetBackgroundColor(Color.White);
            }
            else
            {
                holder.txtSenderName.SetTypeface(Typeface.Default, TypefaceStyle.Bold);
                holder.txtMessageSubject.SetTypeface(Typeface.Default, TypefaceStyle.Bold);
                holder.txtTimeStamp.SetTextColor(Utilities.VelsavoBlue);
                holder.rootContainer.SetBackgroundColor(Color.ParseColor("#ffe0e0e0"));
            }

            // Set user Profile Image
            var userNumber = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);
            // The signed-in user's number comes from the "MyApp" preferences under "UserNumber",
            // defaulting to 0, and is compared against the sender's userNumber.
            var messageNumber = message.profileUserInfo.userNumber;

            // The ring is hidden when the sender is the signed-in user, when TrustLoopPercentage
            // is 0, or when the sender's name is "The Velsavo Team"; Invisible keeps its space in
            // the row. Otherwise the percentage is shown as a float.
            if (userNumber == messageNumber || message.profileUserInfo.TrustLoopPercentage == 0 || TrustFlowUtility.GetUserName(message.profileUserInfo) == "The Velsavo Team")
            {
                holder.ringProgressView.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.ringProgressView.Visibility = ViewStates.Visible;
                holder.ringProgressView.SetPercent((float)message.profileUserInfo.TrustLoopPercentage);
            }

            // Uses the same three hiding rules as the ring, with TrustBarPercentage.
            if (userNumber == messageNumber || message.profileUserInfo.TrustBarPercentage == 0 || TrustFlowUtility.GetUserName(message.profileUserInfo) == "The Velsavo Team")
            {
                holder.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                holder.trustBuiltProgressBar.SetProgress((float)message.profileUserInfo.TrustBarPercentage);
            }

            // The ImageView's Tag holds the URL last requested for it, so a recycled row rebound
            // to the same sender keeps its photo and starts no new download.
            var previousUrl = (string)holder.imgUserProfile.Tag;
            var newUrl = message.profileUserInfo.profilePhotos[50];

            if (string.IsNullOrEmpty(previousUrl) || previousUrl != newUrl)
            {
                // Cancelling first keeps two tasks from both targeting this holder's image view
                // when the row is rebound to a different URL.
                if (holder.changeDefinedUserImageTask != null)
                {
                    holder.changeDefinedUserImageTask.Cancel(true);
                }

                holder.changeDefinedUserImageTask = new ChangeDefinedUserImageTask(newUrl, holder.imgUserProfile);
                holder.changeDefinedUserImageTask.Execute();

                // The Tag is set as soon as the task starts, not when the image arrives, so a
                // quick rebind to the same URL does not start a second download.
                holder.imgUserProfile.Tag = newUrl;
            }

            // The power level badge is set on every bind, whether or not the photo changed.
            TrustFlowUserImageUtility.SetPowerLevel(holder.imgPowerUserLevel, message.profileUserInfo.powerLevel);
        }
        #endregion

        #region Helper class

        /// <summary>
        /// Inbox message view holder.
        /// </summary>
        public class InboxMessageViewHolder : UserInfoViewHolder
        {
            /// <summary>
            /// Gets or sets the txt sender name.
            /// </summary>
            /// <value>The txt sender name.</value>
            public TextView txtSenderName { get; set; }

            /// <summary>
            /// Gets or sets the txt message subject.
            /// </summary>
            /// <value>The txt message subject.</value>
            public TextView txtMessageSubject { get; set; }

            /// <summary>
            /// Gets or sets the txt time stamp.
            /// </summary>
            /// <value>The txt time stamp.</value>
            public TextView txtTimeStamp { get; set; }

            /// <summary>
            /// Gets or sets the image star.
            /// </summary>
            /// <value>The image star.</value>
            public ImageView imgStar { get; set; }

            /// <summary>
            /// Gets or sets the root container.
            /// </summary>
            /// <value>The root container.</value>
            public View rootContainer { get; set; }
        }
        #endregion
    }
}
