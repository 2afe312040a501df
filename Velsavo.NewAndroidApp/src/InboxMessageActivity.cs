/*
 * Shows the inbox as a paged list of conversations with All, Unread and Starred tabs, and a
 * long-press popup that sends mark read, star, spam or delete actions through WebDataRequest.
 * Selecting a tab clears messageList, resets the paging cursor currentTimeStamp and the
 * isLoadingMore flag, then fetches the first page. Scrolling to the last row fetches the next page
 * with the same cursor. Each fetch takes a new loadRequestId, so a reply from an earlier fetch is
 * dropped rather than appended. messageList is the same object held by InboxMessageAdapter, so
 * each change to it is followed by NotifyDataSetChanged, and every popup action except Cancel
 * reloads a tab from its first page.
 */
namespace Velsavo.NewAndroidApp
{
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Support.V4.Content;
    using System.Collections.Generic;
    using Android.Widget;
    using Android.Views;
    using Android.Graphics;

    /// <summary>
    /// Inbox message activity.
    /// </summary>
    [Activity(Theme = "@style/Theme.TrustFlowNavigation", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Label = "Inbox Message")]
    public class InboxMessageActivity : Activity
    {
        /// <summary>
        /// The inbox message detail page request code.
        /// </summary>
        public static readonly int InboxMessageDetailPageRequestCode = 100;

        /// <summary>
        /// The compose message page request code.
        /// </summary>
        public static readonly int ComposeMessagePageRequestCode = 101;

        /// <summary>
        /// The lv messages.
        /// </summary>
        private ListView lvMessages;

        /// <summary>
        /// The txt all.
        /// </summary>
        private TextView txtAll;

        /// <summary>
        /// The txt unread.
        /// </summary>
        private TextView txtUnread;

        /// <summary>
        /// The txt starred.
        /// </summary>
        private TextView txtStarred;

        /// <summary>
        /// The txt read.
        /// </summary>
        private TextView txtRead;

        /// <summary>
        /// The txt star.
        /// </summary>
        private TextView txtStar;

        /// <summary>
        /// The txt report spam.
        /// </summary>
        private TextView txtReportSpam;

        /// <summary>
        /// The txt delete.
        /// </summary>
        private TextView txtDelete;

        /// <summary>
        /// The txt cancel.
        /// </summary>
        private TextView txtCancel;

        /// <summary>
        /// The btn new message.
        /// </summary>
        private Button btnNewMessage;

        /// <summary>
        /// The messages adapter.
        /// </summary>
        private InboxMessageAdapter messagesAdapter;

        /// <summary>
        /// The type of the current message.
        /// </summary>
        private InboxMessageType currentMessageType;

        /// <summary>
        /// The message list.
        /// </summary>
        private List<Conversation> messageList;

        /// <summary>
        /// The inbox message alert dialog.
        /// </summary>
        private Dialog inboxMessageAlertDialog;

        /// <summary>
        /// The is loading more.
        /// </summary>
        private bool isLoadingMore;

        /// <summary>
        /// The current time stamp.
        /// </summary>
        private string currentTimeStamp;

        /// <summary>
        /// The selected conversation identifier.
        /// </summary>
        private long selectedConversationId;

        /// <summary>
        /// The identifier of the most recent message list load.
        /// </summary>
        private int loadRequestId;

        /// <summary>
        /// Raises the create event.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // InitilizeLayout must run before HandleButtonClickAction and the first load, because
            // the handlers attach to the views it looks up and the load appends to the messageList
            // it creates.
            this.InitilizeLayout();
            this.HandleButtonClickAction();
            // The first page is loaded directly instead of through TabButtonOnClick, so no tab
            // styling is applied here and the list is not cleared first; currentMessageType keeps
            // its default value, All.
            this.LoadCurrentSelectMessageList(InboxMessageType.All);
        }

        /// <summary>
        /// Raises the back pressed event.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.Finish();
        }

        /// <summary>
        /// Raises the activity result event.
        /// </summary>
        /// <param name="requestCode">Request code.</param>
        /// <param name="resultCode">Result code.</param>
        /// <param name="data">Data.</param>
        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Whatever the request code or result code, returning from the detail or compose page
            // reselects the All tab, which clears the list and reloads it from the first page.
            this.TabButtonOnClick(InboxMessageType.All);
        }

        #region init

        /// <summary>
        /// Initilizes the layout.
        /// </summary>
        private void InitilizeLayout()
        {
            this.LoadCustomizeActionbar();

            // Set our view from the inbox layout resource
            this.SetContentView(Resource.Layout.InboxMessage);

            // These lookups only find views after SetContentView has set the inbox layout; before
            // that they would return null.
            this.lvMessages = this.FindViewById<ListView>(Resource.Id.lvMessages);
            this.txtAll = this.FindViewById<TextView>(Resource.Id.txtAll);
            this.txtUnread = this.FindViewById<TextView>(Resource.Id.txtUnread);
            this.txtStarred = this.FindViewById<TextView>(Resource.Id.txtStarred);
            this.btnNewMessage = this.FindViewById<Button>(Resource.Id.btnNewMessage);

            // This list is created once and never reassigned, because the adapter keeps a
            // reference to this same object; later code only clears it or appends to it.
            this.messageList = new List<Conversation>();
        }

        /// <summary>
        /// Handles the button click action.
        /// </summary>
        private void HandleButtonClickAction()
        {
            this.btnNewMessage.Click += (sender, e) =>
                {
                    // The compose page is started for a result so that OnActivityResult runs when
                    // it closes and refreshes the list.
                    this.StartActivityForResult(new Intent(this, typeof(ComposeMsgActivity)), ComposeMessagePageRequestCode);
                };

            this.txtAll.Click += (sender, e) => 
                {
                    this.TabButtonOnClick(InboxMessageType.All);
                };

            this.txtUnread.Click += (sender, e) =>
                {
                    this.TabButtonOnClick(InboxMessageType.Unread);
                };

            this.txtStarred.Click += (sender, e) =>
                {
                    this.TabButtonOnClick(InboxMessageType.Starred);
                };

            this.lvMessages.Scroll += (sender, e) =>
                {
                    // The Scroll event can fire many times while the last row stays visible;
                    // isLoadingMore keeps a second page request from starting while one is
                    // pending. The next page uses currentMessageType, which a load only sets once
                    // its reply arrives as the latest request.
                    if (this.lvMessages.LastVisiblePosition == this.lvMessages.Count - 1)
                    {
                        if (!this.isLoadingMore)
                        {
                            this.LoadCurrentSelectMessageList(this.currentMessageType);
                        }
                    }
                };

            this.lvMessages.ItemClick += this.MessageListItemOnClick;
            this.lvMessages.ItemLongClick += this.MessageListItemOnLongClick;
        }
        #endregion

        #region private_method

        /// <summary>
        /// Tabs the button on click.
        /// </summary>
        /// <param name="messageType">Message type.</param>
        private void TabButtonOnClick(InboxMessageType messageType)
        {
            switch (messageType)
            {
                // Selecting comes first because SelectMessageTab is also what clears and reloads
                // the list; the two unselect calls only restyle the other tabs. A value outside
                // the three cases does nothing.
                case InboxMessageType.All:
                    this.SelectMessageTab(InboxMessageType.All);
                    this.UnselectMessageTab(InboxMessageType.Unread);
                    this.UnselectMessageTab(InboxMessageType.Starred);
                    break;

                case InboxMessageType.Starred:
                    this.SelectMessageTab(InboxMessageType.Starred);
                    this.UnselectMessageTab(InboxMessageType.Unread);
                    this.UnselectMessageTab(InboxMessageType.All);
                    break;

                case InboxMessageType.Unread:
                    this.SelectMessageTab(InboxMessageType.Unread);
                    this.UnselectMessageTab(InboxMessageType.Starred);
                    this.UnselectMessageTab(InboxMessageType.All);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Selecteds the message list item.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void MessageListItemOnClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes messageList directly, and isRead is set on the shared object
            // before opening the detail page; the list is reloaded from the server when that page
            // returns.
            var item = this.messageList[e.Position];
            item.isRead = true;

            // The Star extra is true for any reason other than None, so a conversation whose
            // reason is SuccessCoachClientSatisfactionRating is also passed as starred.
            this.StartActivityForResult(new Intent(this, typeof(InboxMessageDetailActivity))
                .PutExtra("Subject", item.subject)
                .PutExtra("Star", item.starredConversation.Reason != HighPriorityConversationReason.None)
                .PutExtra("ConversationID", item.conversationID), InboxMessageDetailPageRequestCode);
        }

        /// <summary>
        /// Messages the list item on long click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void MessageListItemOnLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // The id is kept in a field because the popup handlers read selectedConversationId
            // when they run instead of receiving the conversation.
            this.selectedConversationId = this.messageList[e.Position].conversationID;
            var item = this.messageList[e.Position];

            // A long press while the popup is already showing only closes it; the next long press
            // opens a new popup.
            if (this.inboxMessageAlertDialog != null && this.inboxMessageAlertDialog.IsShowing == true)
            {
                this.inboxMessageAlertDialog.Dismiss();
                return;
            }

            this.ShowInboxMessagePopUpAlert(item);
        }

        /// <summary>
        /// Shows the inbox message pop up alert.
        /// </summary>
        /// <param name="message">Message.</param>
        private void ShowInboxMessagePopUpAlert(Conversation message)
        {
            // A fresh header view is inflated for every popup, and the txtRead, txtStar and other
            // fields are rebound to its views, so the handlers below attach only to this popup's
            // views.
            var headerView = ((LayoutInflater)this.GetSystemService(LayoutInflaterService)).Inflate(Resource.Layout.InboxMessageToPopupAlertDialog, null);

            this.txtRead = headerView.FindViewById<TextView>(Resource.Id.txtRead);
            this.txtStar = headerView.FindViewById<TextView>(Resource.Id.txtStar);
            this.txtReportSpam = headerView.FindViewById<TextView>(Resource.Id.txtReportSpam);
            this.txtDelete = headerView.FindViewById<TextView>(Resource.Id.txtDelete);
            this.txtCancel = headerView.FindViewById<TextView>(Resource.Id.txtCancel);

            // These exact label strings are what MarkReadButtonOnClick and MarkStarButtonOnClick
            // compare against to decide which action to send, so changing a wording here means
            // changing it there too.
            this.txtRead.Text = message.isRead == true ? "Mark as unread" : "Mark as read";
            this.txtStar.Text = message.starredConversation.Reason == HighPriorityConversationReason.None ? "Mark as starred" : "Mark as unstarred";

            this.txtRead.Click += this.MarkReadButtonOnClick;
            this.txtStar.Click += this.MarkStarButtonOnClick;

            // After the server call completes, Result.Ok is set for whichever activity started
            // this one, then the popup closes and the current tab is reloaded from its first page.
            this.txtReportSpam.Click += async (sender, e) =>
                {
                    await WebDataRequest.PerformInboxMessageAction(this.selectedConversationId, InboxMessageAction.MarkSpam.ToString(), null);
                    this.SetResult(Result.Ok, new Intent());
                    this.inboxMessageAlertDialog.Dismiss();
                    this.TabButtonOnClick(this.currentMessageType);
                };

            this.txtDelete.Click += async (sender, e) =>
                {
                    await WebDataRequest.PerformInboxMessageAction(this.selectedConversationId, InboxMessageAction.Delete.ToString(), null);
                    this.SetResult(Result.Ok, new Intent());
                    this.inboxMessageAlertDialog.Dismiss();
                    this.TabButtonOnClick(this.currentMessageType);
                };

            this.txtCancel.Click += (sender, e) =>
                {
                    this.inboxMessageAlertDialog.Dismiss();
                };

            // The dialog has no buttons of its own; every action lives in the custom header view.
            var alert = new AlertDialog.Builder(this, AlertDialog.ThemeHoloLight);
            alert.SetCustomTitle(headerView);
            this.inboxMessageAlertDialog = alert.Create();
            this.inboxMessageAlertDialog.Show();
        }

        /// <summary>
        /// Selects the message tab.
        /// </summary>
        /// <param name="messageType">Message type.</param>
        private void SelectMessageTab(InboxMessageType messageType)
        {
            // Clearing and notifying before the load stops the adapter from showing the previous
            // tab's rows, and means the new first page is appended to an empty list.
            this.messageList.Clear();
            if (this.messagesAdapter != null)
            {
                this.messagesAdapter.NotifyDataSetChanged();
            }

            this.isLoadingMore = false;
            // An empty cursor asks for the first page; LoadCurrentSelectMessageList also compares
            // this value against the reply's messageDates.
            this.currentTimeStamp = string.Empty;

            switch (messageType)
            {
                case InboxMessageType.All:
                    // LoadCurrentSelectMessageList is async void and returns at its first await,
                    // so the tab styling below is applied at once while the request is still
                    // pending.
                    this.LoadCurrentSelectMessageList(InboxMessageType.All);
                    this.txtAll.SetTextColor(Color.White);
                    this.txtAll.SetBackgroundResource(Resource.Drawable.SilverSegmentedSelectBackground);

                    break;
                case InboxMessageType.Unread:
                    this.LoadCurrentSelectMessageList(InboxMessageType.Unread);
                    this.txtUnread.SetTextColor(Color.White);
                    this.txtUnread.SetBackgroundColor(Utilities.VelsavoBlue);
                    break;
                case InboxMessageType.Starred:
                    this.LoadCurrentSelectMessageList(InboxMessageType.Starred);
                    this.txtStarred.SetTextColor(Color.White);
                    this.txtStarred.SetBackgroundResource(Resource.Drawable.SilverSegmentedSelectRightBackground);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unselects the message tab.
        /// </summary>
        /// <param name="messageType">Message type.</param>
        private void UnselectMessageTab(InboxMessageType messageType)
        {
            switch (messageType)
            {
                case InboxMessageType.All:
                    this.txtAll.SetTextColor(Utilities.VelsavoBlue);
                    // Resource id 0 removes the background set when the tab was selected.
                    this.txtAll.SetBackgroundResource(0);
                    break;
                case InboxMessageType.Unread:
                    this.txtUnread.SetTextColor(Utilities.VelsavoBlue);
                    this.txtUnread.SetBackgroundResource(0);
                    break;
                case InboxMessageType.Starred:
                    this.txtStarred.SetTextColor(Utilities.VelsavoBlue);
                    this.txtStarred.SetBackgroundResource(0);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads the type of the current select message list.
        /// </summary>
        /// <param name="messageType">Message type.</param>
        private async void LoadCurrentSelectMessageList(InboxMessageType messageType)
        {
            // isLoadingMore is set to false again only when a non-empty new page is accepted, or
            // by SelectMessageTab; after an empty reply, a dropped reply, or a reply whose
            // messageDates equals the current cursor, scrolling loads nothing more until a tab is
            // selected again.
            this.isLoadingMore = true;
            // Each call takes the next id; only the call whose id still matches loadRequestId
            // after the await may change the list.
            var requestId = ++this.loadRequestId;

            var progressBar = new ProgressBar(this);
            // The footer progress bar is used only on KitKat and later; removal below checks the
            // same version so it removes exactly the ProgressBar instance added here.
            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.Kitkat)
            {
                Utilities.AddProgressBar(this.lvMessages, progressBar, "footer");
            }

            // currentTimeStamp is the paging cursor: empty for a first page, otherwise the
            // messageDates of the last page accepted.
            var result = await WebDataRequest.GetMessageList(messageType.ToString(), this.currentTimeStamp);

            // Example: tapping All starts request 1 and tapping Unread before it replies starts
            // request 2; when reply 1 arrives, 1 is not 2, so All conversations are not appended
            // to the Unread list. A reply whose messageDates equals the current cursor is treated
            // as a page already shown and is not appended again.
            if (requestId == this.loadRequestId && result.messageList != null && result.messageList.Count > 0 && this.currentTimeStamp != result.messageDates)
            {
                this.currentTimeStamp = result.messageDates;

                this.isLoadingMore = false;
                this.messageList.AddRange(result.messageList);

                // The adapter is created on the first non-empty page and reused afterwards, only
                // being told that the shared list changed.
                if (this.messagesAdapter == null)
                {
                    this.messagesAdapter = new InboxMessageAdapter(this, this.messageList);
                    this.lvMessages.Adapter = this.messagesAdapter;
                }
                else
                {
                    this.messagesAdapter.NotifyDataSetChanged();
                }
            }

            // Runs whether or not the reply was accepted, so the footer is removed after every
            // load.
            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.Kitkat)
            {
                Utilities.RemoveProgressBar(this.lvMessages, progressBar, "footer");
            }

            // Scroll paging and popup reloads use the type of the latest load, which is recorded
            // only once its reply arrives.
            if (requestId == this.loadRequestId)
            {
                this.currentMessageType = messageType;
            }
        }

        /// <summary>
        /// Loads the customize actionbar.
        /// </summary>
        private void LoadCustomizeActionbar()
        {
            this.ActionBar.SetDisplayShowCustomEnabled(true);
            this.ActionBar.SetDisplayShowHomeEnabled(false);
            this.ActionBar.SetDisplayShowTitleEnabled(false);

            // The custom view is given MatchParent in both directions so it fills the whole action
            // bar in place of the hidden title and home icon.
            var headerView = ((LayoutInflater)this.ApplicationContext.GetSystemService(LayoutInflaterService)).Inflate(Resource.Layout.CustomizeActionbarForNewApp, null);
            ActionBar.LayoutParams layoutParams = new ActionBar.LayoutParams(ActionBar.LayoutParams.MatchParent, ActionBar.LayoutParams.MatchParent);
            this.ActionBar.SetCustomView(headerView, layoutParams);

            var txtTitle = headerView.FindViewById<TextView>(Resource.Id.txtTitle);
            var txtToolbarTitle = headerView.FindViewById<TextView>(Resource.Id.txtToolbarTitle);
            var imgMenu = headerView.FindViewById<ImageView>(Resource.Id.imgMenu);
            var imgToolbarMessage = headerView.FindViewById<ImageView>(Resource.Id.imgToolbarMessage);
            var imgInvite = headerView.FindViewById<ImageView>(Resource.Id.imgInvite);
            var imgCashOut = headerView.FindViewById<ImageView>(Resource.Id.imgCashOut);
            var imgMore = headerView.FindViewById<ImageView>(Resource.Id.imgMore);

            imgMenu.Click += (sender, e) =>
            {
                // NewTask with ClearTask clears the current task before the profile page starts,
                // so Back from there does not return to this inbox; the other icons start their
                // pages on top of this one.
                this.StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
            };

            imgInvite.Click += (sender, e) =>
                {
                    this.StartActivity(new Intent(this, typeof(InviteCoverPageActivity)));
                };

            imgCashOut.Click += (sender, e) =>
                {
                    this.StartActivity(new Intent(this, typeof(BalanceActivity)));
                };

            imgMore.Click += (sender, e) =>
                {
                    this.StartActivity(new Intent(this, typeof(MoreActivity)));
                };

            imgToolbarMessage.SetImageDrawable(ContextCompat.GetDrawable(this, Resource.Drawable.LightBulbUnderline));
            txtToolbarTitle.Visibility = ViewStates.Invisible;
            txtTitle.Text = "Inbox";
        }

        /// <summary>
        /// Marks the read button on click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private async void MarkReadButtonOnClick(object sender, System.EventArgs e)
        {
            // The action is chosen from the label text set in ShowInboxMessagePopUpAlert, and the
            // label is flipped before the request is awaited.
            if (this.txtRead.Text == "Mark as read")
            {
                this.txtRead.Text = "Mark as unread";
                await WebDataRequest.PerformInboxMessageAction(this.selectedConversationId, InboxMessageAction.MarkRead.ToString(), null);
            }
            else
            {
                this.txtRead.Text = "Mark as read";
                await WebDataRequest.PerformInboxMessageAction(this.selectedConversationId, InboxMessageAction.MarkUnread.ToString(), null);
            }

            // The popup closes and the current tab reloads from its first page only after the
            // server call has completed.
            this.inboxMessageAlertDialog.Dismiss();
            this.TabButtonOnClick(this.currentMessageType);
        }

        /// <summary>
        /// Marks the star button on click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private async void MarkStarButtonOnClick(object sender, System.EventArgs e)
        {
            // Works like MarkReadButtonOnClick: the label text picks Star or Unstar, flips before
            // the request, then the popup closes and the tab reloads.
            if (this.txtStar.Text == "Mark as starred")
            {
                this.txtStar.Text = "Mark as unstarred";
                await WebDataRequest.PerformInboxMessageAction(this.selectedConversationId, InboxMessageAction.Star.ToString(), null);
            }
            else
            {
                this.txtStar.Text = "Mark as starred";
                await WebDataRequest.PerformInboxMessageAction(this.selectedConversationId, InboxMessageAction.Unstar.ToString(), null);
            }

            this.inboxMessageAlertDialog.Dismiss();
            this.TabButtonOnClick(this.currentMessageType);
        }
        #endregion

        #region Helper enum class

        /// <summary>
        /// Inbox message type.
        /// </summary>
        private enum InboxMessageType
        {
            /// <summary>
            /// All messages.
            /// </summary>
            All = 0,

            /// <summary>
            /// The unread message.
            /// </summary>
            Unread = 1,

            /// <summary>
            /// The starred message.
            /// </summary>
            Starred = 2
        }
        #endregion
    }
}
