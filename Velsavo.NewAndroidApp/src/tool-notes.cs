/*
 * Holds a RelativeLayout subclass that takes over an existing layout in an activity, and the
 * notification list activity. RelativeLayoutButton moves the target layout's children into itself,
 * gives itself a rounded background and takes the target's place in its parent, so the whole area
 * becomes one clickable, focusable view. NotificationPageActivity loads the first page of
 * notifications and binds a NotificationListAdapter to it, then fetches further pages when the
 * list is scrolled to its end. The next date and id from each response serve as the paging cursor,
 * and swipe-to-refresh starts again from the first page. Tapping a row opens the surge web page or
 * the actor's profile.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.Support.V4.Widget;

namespace Velsavo.NewAndroidApp
{
    public class RelativeLayoutButton : RelativeLayout
    {
        /// <summary>
        /// context must be an Activity whose content already contains a view with this id. If that
        /// view is not a RelativeLayout, the new instance stays empty and is never attached.
        /// </summary>
        public RelativeLayoutButton(Context context, int id) : base(context)
        {
            var view = (context as Activity).FindViewById(id);
            if (view is RelativeLayout)
            {
                var group = (RelativeLayout)view;
                var allMy = group.LayoutParameters;
                // Reusing the original's layout params lets this view keep the same size and
                // position rules once it sits in the original's place.
                this.LayoutParameters = allMy;
                // Below API 16, the older SetBackgroundDrawable call sets the background; newer
                // versions use the Background property.
                if((int)Build.VERSION.SdkInt<16)
                {
                    SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.todo_rounded_corners));
                }
                else
                {
                    this.Background = Resources.GetDrawable(Resource.Drawable.todo_rounded_corners);
                }
                // Each child is removed from the group before AddView, because a view can have
                // only one parent; index 0 is taken each time because removal shifts the rest
                // down. Children lose clickability and focus so touches land on this container.
                while (group.ChildCount > 0)
                {
                    var linear = group.GetChildAt(0);
                    group.RemoveViewAt(0);
                    this.AddView(linear);
                    linear.Clickable = false;
                    linear.Focusable = false;
                    linear.FocusableInTouchMode = false;
                }

                group.RemoveAllViews();
                this.Clickable = true;
                this.Focusable = true;
                this.FocusableInTouchMode = true;

                // The original layout must have a ViewGroup parent. Inserting at the original's
                // index keeps its place among its siblings.
                var parentOfGroup = (ViewGroup)group.Parent;
                var indexOfGroup = parentOfGroup.IndexOfChild(group);
                parentOfGroup.RemoveView(group);
                parentOfGroup.AddView(this, indexOfGroup);
            }
        }
    }

    [Activity(Label = "Notification Page", ParentActivity = typeof(MoreActivity), ScreenOrientation = ScreenOrientation.Portrait)]
    public class NotificationPageActivity : Activity
    {
        NotificationListAdapter notificationListAdapter;
        List<MobileAppNotification> notifications;
        ListView lvNotification;
        SwipeRefreshLayout notificationRefresher;
        /// <summary>
        /// Guards paging. It is true while a request runs, after a failed request, and once the
        /// server reports no further page, so the scroll handler starts no new load while it is
        /// set.
        /// </summary>
        bool loadingNotification;
        /// <summary>
        /// Together with nextId, the cursor returned by the last successful response and sent when
        /// requesting the next page.
        /// </summary>
        long nextDate;
        long nextId;

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NotificationPage);
            lvNotification = FindViewById<ListView>(Resource.Id.lvNotification);
            notificationRefresher = FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);

            notifications = new List<MobileAppNotification>();
            // Awaited before any handler is attached, so taps, refreshes and scrolls are not
            // handled until the first page has been requested.
            await LoadNotifications();

            lvNotification.ItemClick += (sender, e) =>
            {
                // Taps outside the item range, such as on a footer view, are ignored.
                if (e.Position >= notifications.Count || e.Position < 0)
                {
                    return;
                }

                MobileAppNotification notification = notifications[e.Position];

                RedirectNotification(notification);
            };

            notificationRefresher.Refresh += async (sender, e) =>
            {
                // A new list is needed because the refresh load builds a new adapter around it;
                // the old adapter keeps its reference to the old list.
                notifications = new List<MobileAppNotification>();
                await LoadNotifications();
                notificationRefresher.Refreshing = false;
            };

            lvNotification.ScrollStateChanged += (sender, e) =>
            {
                if (notifications.Count == 0)
                {
                    return;

                }
            };
            lvNotification.Scroll += async (sender, e) =>
            {
                // Paging waits until the first page has items, which also guarantees an adapter
                // exists for the history load to notify.
                if (notifications.Count == 0)
                {
                    return;
                }

                // Loading begins when the last visible row is the last row of the list and no load
                // is running or blocked.
                if (lvNotification.LastVisiblePosition == lvNotification.Count - 1 && !loadingNotification)
                {
                    var _progressBar = new ProgressBar(this);
                    // The footer progress bar is added only on API 19 and later, and removed under
                    // the same check.
                    if ((int)Build.VERSION.SdkInt >= 19)
                    {
                        _progressBar.SetBackgroundResource(Resource.Drawable.progress_bar);
                        Utilities.AddProgressBar(lvNotification, _progressBar, "footer");
                    }
                    await LoadNotifications(true);
                    if ((int)Build.VERSION.SdkInt >= 19)
                    {
                        Utilities.RemoveProgressBar(lvNotification, _progressBar, "footer");
                    }
                }
            };

        }

        async Task LoadNotifications(bool isLoadingHistory = false)
        {
            loadingNotification = true;
            // Local offset from UTC in whole minutes; for example, a UTC−5 device sends −300.
            int timeZoneOffset = (int)(DateTime.Now - DateTime.UtcNow).TotalMinutes;
            NotificationsHandlerResult notificationResult;
            if (isLoadingHistory)
            {
                notificationResult = await new WebDataRequestHandler().GetNotificationHistory(timeZoneOffset, nextDate, nextId);
            }
            else
            {
                // A cursor of 0 and 0 requests the newest page.
                notificationResult = await new WebDataRequestHandler().GetNotificationHistory(timeZoneOffset, 0, 0);
            }


            // On failure the list and cursor stay unchanged and the guard stays true, so scrolling
            // loads nothing more until a later load succeeds.
            if (notificationResult.Success)
            {
                foreach (DateGroupedNotifications dg in notificationResult.notificationGroupList)
                {
                    foreach (MobileAppNotification n in dg.notificationList)
                    {
                        notifications.Add(n);
                    }
                }
                nextDate = notificationResult.nextPageNotificationDate;
                nextId = notificationResult.nextPageNotificationID;
                // A next-page date of 0 means no further page, so the guard stays true and
                // scrolling stops fetching.
                if (notificationResult.nextPageNotificationDate == 0)
                {
                    loadingNotification = true;
                }
                else
                {
                    loadingNotification = false;
                }
                // Only a first-page load creates and binds a new adapter; history pages are
                // appended to the list that adapter already holds.
                if (!isLoadingHistory)
                {
                    notificationListAdapter = new NotificationListAdapter(this, notifications);
                    lvNotification.Adapter = notificationListAdapter;
                }
                notificationListAdapter.NotifyDataSetChanged();


            }

        }

        /// <summary>
        /// Surge Earnings notifications open their URL in a push-notification web view, and every
        /// other type, whichever case matches, opens the actor's profile page.
        /// </summary>
        async void RedirectNotification(MobileAppNotification notification)
        {
            switch (notification.NotificationType)
            {
                case NotificationEntryType.SurgeEarningsQuest:
                    StartActivity(new Intent(this, typeof(PushNotificationWebViewActivity)).PutExtra("IsFromNotificationPage", true).PutExtra("initialURL", notification.SurgeEarningURL).PutExtra("IsFromNotificationPage", true));
                    break;
                case NotificationEntryType.CommentOnOwnedPhoto:
                case NotificationEntryType.CommentOnTaggedPhoto:
                case NotificationEntryType.LikeOwnedPhoto:
                case NotificationEntryType.LikeTaggedPhoto:
                case NotificationEntryType.CommentFollowUpOnPhotoComment:
                case NotificationEntryType.CommentOnOwnedWallPost:
                case NotificationEntryType.LikeOwnedWallPost:
                case NotificationEntryType.CommentFollowUpOnFeedStoryComment:
                case NotificationEntryType.LikeOwnedVideo:
                case NotificationEntryType.CommentOnOwnedBlogPost:
                case NotificationEntryType.LikeOwnedBlogPost:
                case NotificationEntryType.CommentFollowUpOnBlogPostComment:
                case NotificationEntryType.CommentReplyToBlogPostComment:
                case NotificationEntryType.CommentOnOwnedProvideListingCreationFeedStory:
                case NotificationEntryType.CommentOnOwnedAdvertisementCreationFeedStory:
                case NotificationEntryType.CommentOnOwnedEarningsFeedStory:
                case NotificationEntryType.LikeOwnedEarningsFeedStory:
                case NotificationEntryType.CommentOnProvideAuctionOwnedBidFeedStory:
                case NotificationEntryType.LikeProvideAuctionOwnedBid:
                case NotificationEntryType.CommentOnOwnedProvideAuctionReceivedBidFeedStory:
                case NotificationEntryType.LikeOwnedListing:
                    await TrustFlowUtility.RedirectToUserProfilePage(this, notification.ActorUserNumber);
                    break;
                case NotificationEntryType.BecameFan:
                case NotificationEntryType.AcceptedFriend:
                    await TrustFlowUtility.RedirectToUserProfilePage(this, notification.ActorUserNumber);
                    break;
                default:
                    await TrustFlowUtility.RedirectToUserProfilePage(this, notification.ActorUserNumber);
                    break;
            }
        }
    }
}
