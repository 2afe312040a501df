/*
 * Renders notification rows for a ListView. GetView creates or reuses a row with its
 * NotificationViewHolder, and BindData fills it from one MobileAppNotification. BindData starts a
 * profile-image download only when the row's photo URL changes. It then sets the background tint,
 * description text and icon through helpers switched on NotificationType, and hides the trust ring
 * and trust bar when their percentages are zero. Surge Earnings notifications get description text
 * with a bold prefix and a colored link, built with spans.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Notification List Adapter
    /// </summary>
    public class NotificationListAdapter : BaseAdapter<MobileAppNotification>
    {
        /// <summary>
        /// Held by reference, so items the owning activity adds to this list appear after it calls
        /// NotifyDataSetChanged.
        /// </summary>
        private List<MobileAppNotification> notifications;
        private Activity activity;

        /// <summary>
        /// Initializes a new instance of the <see cref="Velsavo.NewAndroidApp.NotificationListAdapter"/> class.
        /// </summary>
        /// <param name="activity">Activity.</param>
        /// <param name="notifications">Notifications.</param>
        public NotificationListAdapter(Activity activity, List<MobileAppNotification> notifications) : base()
        {
            this.notifications = notifications;
            this.activity = activity;
        }

        /// <summary>
        /// Row ids are simply positions.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override MobileAppNotification this[int index]
        {
            get
            {
                return notifications[index];
            }
        }
        public override int Count
        {
            get
            {
                return notifications.Count;
            }
        }
        /// <summary>
        /// Get the specified position, convertView and parent.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            NotificationViewHolder holder;
            MobileAppNotification notification = notifications[position];
            var view = convertView;

            // A fresh row is inflated with the parent so its layout params resolve, but
            // attachToRoot is false because the ListView adds the row itself; the holder is cached
            // in the row's Tag.
            if (view == null)
            {
                view = activity.LayoutInflater.Inflate(Resource.Layout.NotificationListItem, parent, false);
                holder = new NotificationViewHolder
                {
                    notificaitonContainer = view.FindViewById<RelativeLayout>(Resource.Id.notificationContainer),

                    txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescription),
                    imgNotificationIcon = view.FindViewById<ImageView>(Resource.Id.imgNotificationIcon),
                    txtTimeStamp = view.FindViewById<TextView>(Resource.Id.txtTimeStamp),
                    imgUserProfile = view.FindViewById<ImageView>(Resource.Id.imgNotificationUserImage),
                    imgPowerUserLevel = view.FindViewById<ImageView>(Resource.Id.userLevel),
                    ringProgressView = view.FindViewById<ColorfulRingProgressView>(Resource.Id.TrustLoopRingProgress),
                    trustBuiltProgressBar = view.FindViewById<RoundCornerProgressBar>(Resource.Id.pbTrustBuilt),
                };
                view.Tag = holder;
            }
            else
            {
                // A recycled row takes its holder from the Tag, so the FindViewById lookups run
                // once per inflated view.
                holder = view.Tag as NotificationViewHolder;
            }
            BindData(holder, notification, activity);
            holder.imgUserProfile.Tag = notification.ActorUserInfo.profilePhotos[80];
            return view;
        }

        /// <summary>
        /// Binds the data.
        /// </summary>
        /// <param name="holder">Holder.</param>
        /// <param name="notification">Notification.</param>
        /// <param name="activity">Activity.</param>
        private static void BindData(NotificationViewHolder holder, MobileAppNotification notification, Activity activity)
        {
            // The image view's Tag holds the photo URL last requested for it, taken from
            // profilePhotos at key 80. If the Tag is empty or differs, any download still running
            // for the view is cancelled before a new one starts, so a row reused for another
            // notification stops its old request. When the URLs match, the image already shown is
            // kept and no request is made.
            string controlTag = (string)holder.imgUserProfile.Tag;
            string dataTag = notification.ActorUserInfo.profilePhotos[80];
            if (string.IsNullOrEmpty(controlTag) || (controlTag != dataTag))
            {
                if (holder.changeDefinedUserImageTask != null)
                {
                    holder.changeDefinedUserImageTask.Cancel(true);
                }

                holder.changeDefinedUserImageTask = new ChangeDefinedUserImageTask(dataTag, holder.imgUserProfile);
                holder.changeDefinedUserImageTask.Execute();

                holder.imgUserProfile.Tag = dataTag;
            }

            TrustFlowUserImageUtility.SetPowerLevel(holder.imgPowerUserLevel, notification.ActorUserInfo.powerLevel);

            SetNotificationContainerBackgroundColor(holder, notification);
            GetNotificationDescription(holder, notification);
            SetNotificationIcon(holder, notification);

            holder.txtTimeStamp.Text = Utilities.CreateTimeStamp(notification.CreationDate);

            // Zero hides the ring; any other value shows it with that percent. The trust bar below
            // follows the same rule.
            if (notification.ActorUserInfo.TrustLoopPercentage == 0)
            {
                holder.ringProgressView.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.ringProgressView.Visibility = ViewStates.Visible;
                holder.ringProgressView.SetPercent((float)notification.ActorUserInfo.TrustLoopPercentage);
            }

            if (notification.ActorUserInfo.TrustBarPercentage == 0)
            {
                holder.trustBuiltProgressBar.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                holder.trustBuiltProgressBar.SetProgress((float)notification.ActorUserInfo.TrustBarPercentage);
            }
        }

        /// <summary>
        /// Only Surge Earnings rows are tinted by status: 0, 1 and 2 each have their own RGB color,
        /// for example 1 gives Rgb(211, 245, 205). Any other status, and every other notification
        /// type, gets the same "#fffafafa" background.
        /// </summary>
        private static void SetNotificationContainerBackgroundColor(NotificationViewHolder holder, MobileAppNotification notification)
        {
            if (notification.NotificationType == NotificationEntryType.SurgeEarningsQuest)
            {
                switch (notification.SurgeEarningStatus)
                {
                    case 0:
                        holder.notificaitonContainer.SetBackgroundColor(Android.Graphics.Color.Rgb(248, 251, 182));
                        break;
                    case 1:
                        holder.notificaitonContainer.SetBackgroundColor(Android.Graphics.Color.Rgb(211, 245, 205));
                        break;
                    case 2:
                        holder.notificaitonContainer.SetBackgroundColor(Android.Graphics.Color.Rgb(255, 212, 212));
                        break;
                    default:
                        holder.notificaitonContainer.SetBackgroundColor(Android.Graphics.Color.ParseColor("#fffafafa"));
                        break;
                }

            }
            else
            {
                holder.notificaitonContainer.SetBackgroundColor(Android.Graphics.Color.ParseColor("#fffafafa"));
            }
        }

        /// <summary>
        /// Surge, fan and friend notifications each get their own icon, and the seven owned-content
        /// comment and like types share one content icon. Every other type, including tagged-photo
        /// and follow-up comments, falls to the profile icon.
        /// </summary>
        private static void SetNotificationIcon(NotificationViewHolder holder, MobileAppNotification notification)
        {
            switch (notification.NotificationType)
            {
                case NotificationEntryType.SurgeEarningsQuest:
                    holder.imgNotificationIcon.SetImageResource(Resource.Drawable.surge_icon);
                    break;
                case NotificationEntryType.BecameFan:
                    holder.imgNotificationIcon.SetImageResource(Resource.Drawable.My_Fans_Selected);
                    break;
                case NotificationEntryType.AcceptedFriend:
                    holder.imgNotificationIcon.SetImageResource(Resource.Drawable.My_Friends_Selected);
                    break;
                case NotificationEntryType.CommentOnOwnedPhoto:
                case NotificationEntryType.LikeOwnedPhoto:
                case NotificationEntryType.CommentOnOwnedWallPost:
                case NotificationEntryType.LikeOwnedWallPost:
                case NotificationEntryType.LikeOwnedVideo:
                case NotificationEntryType.CommentOnOwnedBlogPost:
                case NotificationEntryType.LikeOwnedBlogPost:
                    holder.imgNotificationIcon.SetImageResource(Resource.Drawable.My_Content_Selected);
                    break;
                default:
                    holder.imgNotificationIcon.SetImageResource(Resource.Drawable.My_Profile_Selected);
                    break;
            }
        }

        /// <summary>
        /// Sets the row text by notification type. Comment types share one template and like types
        /// another, each with the actor's name in bold. Fan and friend types have their own
        /// sentences, and any other type shows just the name without bold.
        /// </summary>
        private static void GetNotificationDescription(NotificationViewHolder holder, MobileAppNotification notification)
        {
            switch (notification.NotificationType)
            {
                case NotificationEntryType.SurgeEarningsQuest:
                    // The text must be set first, because CreateSpannableString reads it back from
                    // the view. For example, SurgeEarningText "Earn double" and button text "Go"
                    // give "Surge Earnings alert: Earn double Go", with "Go" colored.
                    holder.txtDescription.Text = "Surge Earnings alert: " + notification.SurgeEarningText + " " + notification.SurgeEarningButtonText;
                    CreateSpannableString(holder.txtDescription, "Surge Earnings alert:", notification.SurgeEarningButtonText, Android.Graphics.Color.ParseColor("#3B5998"));
                    break;
                case NotificationEntryType.CommentOnOwnedPhoto:
                case NotificationEntryType.CommentOnTaggedPhoto:
                case NotificationEntryType.CommentFollowUpOnPhotoComment:
                case NotificationEntryType.CommentOnOwnedWallPost:
                case NotificationEntryType.CommentFollowUpOnFeedStoryComment:
                case NotificationEntryType.CommentOnOwnedBlogPost:
                case NotificationEntryType.CommentFollowUpOnBlogPostComment:
                case NotificationEntryType.CommentReplyToBlogPostComment:
                case NotificationEntryType.CommentOnOwnedProvideListingCreationFeedStory:
                case NotificationEntryType.CommentOnOwnedAdvertisementCreationFeedStory:
                case NotificationEntryType.CommentOnOwnedEarningsFeedStory:
                case NotificationEntryType.CommentOnProvideAuctionOwnedBidFeedStory:
                case NotificationEntryType.CommentOnOwnedProvideAuctionReceivedBidFeedStory:
                    // IsCommentDeleted chooses between two text forms; both bold the actor's name.
                    if (notification.IsCommentDeleted)
                    {
                        holder.txtDescription.Text = notification.ActorUserInfo.name + " commmented on something you posted: \"" + notification.CommentText;
                        Utilities.SetBoldTextView(holder.txtDescription, notification.ActorUserInfo.name);
                    }
                    else
                    {
                        holder.txtDescription.Text = notification.ActorUserInfo.name + " commented on something you posted: \"" + notification.CommentText + "\"";
                        Utilities.SetBoldTextView(holder.txtDescription, notification.ActorUserInfo.name);
                    }
                    break;
                case NotificationEntryType.LikeOwnedPhoto:
                case NotificationEntryType.LikeTaggedPhoto:
                case NotificationEntryType.LikeOwnedWallPost:
                case NotificationEntryType.LikeOwnedVideo:
                case NotificationEntryType.LikeOwnedBlogPost:
                case NotificationEntryType.LikeOwnedEarningsFeedStory:
                case NotificationEntryType.LikeProvideAuctionOwnedBid:
                case NotificationEntryType.LikeOwnedListing:
                    holder.txtDescription.Text = notification.ActorUserInfo.name + " likes something you posted.";
                    Utilities.SetBoldTextView(holder.txtDescription, notification.ActorUserInfo.name);
                    break;
                case NotificationEntryType.BecameFan:
                    holder.txtDescription.Text = notification.ActorUserInfo.name + " just became your fan.";
                    Utilities.SetBoldTextView(holder.txtDescription, notification.ActorUserInfo.name);
                    break;
                case NotificationEntryType.AcceptedFriend:
                    holder.txtDescription.Text = notification.ActorUserInfo.name + " just became your friend.";
                    Utilities.SetBoldTextView(holder.txtDescription, notification.ActorUserInfo.name);
                    break;
                default:
                    holder.txtDescription.Text = notification.ActorUserInfo.name;
                    break;
            }

        }

        /// <summary>
        /// Re-reads the view's current text and applies the foreground color to the first
        /// occurrence of coloredStr and bold to the first occurrence of boldStr. Because only the
        /// first match is styled, coloredStr also appearing earlier in the text colors that earlier
        /// spot. The spanned text then replaces the plain text.
        /// </summary>
        private static void CreateSpannableString(TextView textView, string boldStr, string coloredStr, Android.Graphics.Color color)
        {
            var text = textView.Text;

            var mSpannable = new Android.Text.SpannableString(text);
            int i = text.IndexOf(coloredStr);
            mSpannable.SetSpan(new Android.Text.Style.ForegroundColorSpan(color), i, i + coloredStr.Length, Android.Text.SpanTypes.ExclusiveExclusive);
            i = text.IndexOf(boldStr);
            mSpannable.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold), i, i + boldStr.Length, Android.Text.SpanTypes.ExclusiveExclusive);
            textView.TextFormatted = mSpannable;

        }
    }
    /// <summary>
    /// Notification view holder.
    /// </summary>
    public class NotificationViewHolder :UserInfoViewHolder
    {
        /// <summary>
        /// These four views add to the image, power-level, ring and trust-bar views inherited from
        /// UserInfoViewHolder.
        /// </summary>
        public TextView txtDescription { get; set; }
        public ImageView imgNotificationIcon { get; set; }
        public TextView txtTimeStamp { get; set; }
        public RelativeLayout notificaitonContainer { get; set; }
    }
}
