/*
 * Shows one conversation's message thread and lets the user reply to it or act on it. The
 * conversation is identified by the ID passed in the launching intent. OnCreate wires the handlers
 * and builds the action popup, then awaits the history and loads it into the messages list. The
 * adapter holds that same list instance, so messages that RefreshMessages appends appear once it
 * calls NotifyDataSetChanged. While the activity is resumed, a timer polls for messages newer than
 * the last loaded one. Each row is laid out as self or other by comparing the sender's user number
 * with the number stored in shared preferences.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Text;
using Android.Views;
using System.Collections.Generic;
using Android.Graphics;
using System.Timers;
using System;

namespace Velsavo.NewAndroidApp
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Label = "Back", ParentActivity = typeof(InboxMessageActivity))]			
	public class InboxMessageDetailActivity : Activity
	{
		TextView txtBack;
		TextView txtReceipientName;
		TextView txtSend;
		TextView txtInboxSubject;
		TextView txtRead;
		TextView txtStar;
		TextView txtReportSpam;
		TextView txtDelete;
		TextView txtCancel;
		ImageView imgMore;

		ListView lvMessages;

		EditText editReplyMessage;

		HorizontalScrollView containerReceivers;

		/// <summary>
		/// Stays null until LoadInboxMessageData accepts a history result; RefreshMessages only
		/// reaches it once messages is non-empty, which happens in the same method.
		/// </summary>
		InboxMessageDetailAdapter messageAdapter;

		PopupWindow inboxMessagePopUpWindow;

		Timer timer;

		/// <summary>
		/// Only ever appended to, never cleared. The last element's messageID is the cursor that
		/// RefreshMessages sends to fetch newer messages.
		/// </summary>
		List<Message> messages = new List<Message>();

		long conversationID;
		/// <summary>
		/// Set when the user picks Mark as unread, so OnBackPressed does not mark the conversation
		/// read again on the way out.
		/// </summary>
		bool unreadMessageActionTaken;
		/// <summary>
		/// Set before the refresh request and cleared after it, so a timer tick or a send that
		/// arrives while a request is pending returns at once instead of fetching the same batch
		/// twice.
		/// </summary>
		bool isRefreshing;
		/// <summary>
		/// Falls back to 0 when no UserNumber is stored. Messages whose sender number equals it are
		/// treated as the user's own.
		/// </summary>
		int visitorUserNumber;
        
		/// <summary>
		/// Async void: OnCreate returns at the history await, so every handler is live before any
		/// messages exist.
		/// </summary>
		protected async override void OnCreate (Bundle savedInstanceState)
		{
			// Android requires window features to be requested before SetContentView adds content.
			RequestWindowFeature(WindowFeatures.NoTitle);

			base.OnCreate (savedInstanceState);

			SetContentView(Resource.Layout.MessageDetailsActivity);

			// The popup rows are looked up in this separately inflated view, not in the activity
			// layout, because they are not part of the content view.
			View inboxMessagePopUpView = (LayoutInflater.From(this).Inflate(Resource.Layout.PopUpWindowMessage, null));
			visitorUserNumber = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);

			txtBack = FindViewById<TextView> (Resource.Id.msgdetails_back);
			txtReceipientName = FindViewById<TextView> (Resource.Id.msgdetails_txtReceiver);
			txtRead = inboxMessagePopUpView.FindViewById<TextView>(Resource.Id.popup_tv_read);
			txtStar = inboxMessagePopUpView.FindViewById<TextView>(Resource.Id.popup_tv_star);
			txtReportSpam = inboxMessagePopUpView.FindViewById<TextView>(Resource.Id.popup_tv_report_spam);
			txtDelete = inboxMessagePopUpView.FindViewById<TextView>(Resource.Id.popup_tv_delete);
			txtCancel = inboxMessagePopUpView.FindViewById<TextView>(Resource.Id.popup_tv_cancel);

			containerReceivers = FindViewById<HorizontalScrollView> (Resource.Id.msgdetails_containerReceivers);
			imgMore = FindViewById<ImageView> (Resource.Id.msgdetails_more);

			lvMessages = FindViewById<ListView> (Resource.Id.msgdetails_lvMessages);

			editReplyMessage = FindViewById<EditText>(Resource.Id.msgdetails_editReply);
			txtSend = FindViewById<TextView>(Resource.Id.msgdetails_tvSend);

			txtInboxSubject = FindViewById<TextView>(Resource.Id.msgdetails_tvSubject);
			txtInboxSubject.Text = Intent.GetStringExtra("Subject") ?? "";
			// The label text itself is the star state; MarkStarButtonOnClick reads it to decide
			// whether to star or unstar.
			txtStar.Text = Intent.GetBooleanExtra("Star", false) ? "Mark as unstarred" : "Mark as starred";
			// A missing extra yields conversation 0.
			conversationID = Intent.GetLongExtra("ConversationID", 0);

			if (Intent.GetBooleanExtra("IsNotification", false))
			{
				string text = Intent.GetStringExtra("SettingText") ?? "";
				string setting = Intent.GetStringExtra("SettingType") ?? "";
				RelativeLayout layout_setting = FindViewById<RelativeLayout>(Resource.Id.content_wrapper);

				Utilities.LoadNotificationArea(this, layout_setting, setting, text);
			}


			txtSend.Click += SendButtonOnClick;
			txtBack.Click += (sender, e) => 
			{
				OnBackPressed ();
			};
			txtRead.Click += MarkReadButtonOnClick;
			txtStar.Click += MarkStarButtonOnClick;
			// Spam and delete set Result.Ok, which the parent receives when this activity
			// finishes, but they leave the activity open.
			txtReportSpam.Click += async (sender, e) => 
			{
				await WebDataRequest.PerformInboxMessageAction (conversationID, InboxMessageAction.MarkSpam.ToString(), null);
				SetResult (Result.Ok, new Intent ());
				inboxMessagePopUpWindow.Dismiss ();
			};
			txtDelete.Click += async (sender, e) => 
			{
				await WebDataRequest.PerformInboxMessageAction (conversationID, InboxMessageAction.Delete.ToString(), null);
				SetResult (Result.Ok, new Intent ());
				inboxMessagePopUpWindow.Dismiss ();
			};
			txtCancel.Click += (sender, e) => 
			{
				inboxMessagePopUpWindow.Dismiss ();
			};

			imgMore.Click += delegate 
			{
				ShowInboxMessageActionPopUpWindow ();
			};

			// TrimStart turns an all-whitespace reply into an empty string. For example "   "
			// greys Send out, while " hi" turns it blue; SendButtonOnClick uses the same test.
			editReplyMessage.TextChanged += delegate 
			{
				if (String.IsNullOrEmpty (editReplyMessage.Text.TrimStart ())) 
				{
					txtSend.SetTextColor (Color.ParseColor ("#ffbdbdbd"));
				} 
				else 
				{
					txtSend.SetTextColor (Color.ParseColor ("#ff5790ff"));
				}
			};

			lvMessages.ItemClick += InboxMessageItemOnClick;

			// WrapContent sizes the popup to its inflated content.
			inboxMessagePopUpWindow = new PopupWindow (inboxMessagePopUpView, WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent);

			// LoadInboxMessageData returns early on an empty result. The list then stays empty,
			// which also keeps polling off, since RefreshMessages returns when Count is 0.
			ConversationHistoryResult inboxMessageHistoryResult = await WebDataRequest.GetInboxMessageHistory(conversationID, String.Empty);
			LoadInboxMessageData (inboxMessageHistoryResult);
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			// A fresh timer is built on each resume because OnPause stops and closes the previous
			// one.
			timer = new System.Timers.Timer();
			timer.Interval = 3000;
			// Elapsed fires on a thread-pool thread every 3000 ms; the tick is posted to the UI
			// thread so RefreshMessages runs there.
			timer.Elapsed += delegate 
			{
				RunOnUiThread (() => RefreshMessages());
			};

			timer.Start ();
		}

		protected override void OnPause ()
		{
			if (timer != null) 
			{
				// A tick already posted to the UI thread may still run after this point;
				// RefreshMessages guards itself with isRefreshing and the empty-list check.
				timer.Stop ();
				timer.Close ();
			}

			base.OnPause ();
		}

		/// <summary>
		/// The untrimmed text is sent. Clearing the box fires TextChanged, which greys Send again.
		/// RefreshMessages then pulls the new reply; if a poll is already in flight it returns, and
		/// the reply appears on the next tick.
		/// </summary>
		async void SendButtonOnClick (object sender, EventArgs e)
		{
			if (String.IsNullOrEmpty (editReplyMessage.Text.TrimStart ())) 
			{
				return;
			}

			await WebDataRequest.PerformInboxMessageAction (conversationID, InboxMessageAction.Reply.ToString(), editReplyMessage.Text);

			editReplyMessage.Text = String.Empty;

			RefreshMessages ();
		}

		/// <summary>
		/// The label doubles as state. "Mark as read" sends MarkRead and flips the label to the
		/// unread option, and otherwise the reverse. The label changes before the request is
		/// awaited, while the popup is dismissed only after it completes.
		/// </summary>
		async void MarkReadButtonOnClick (object sender, EventArgs e)
		{
			if (txtRead.Text == "Mark as read") 
			{
				txtRead.Text = "Mark as unread";
				await WebDataRequest.PerformInboxMessageAction (conversationID, InboxMessageAction.MarkRead.ToString(), null);
			} 
			else 
			{
				txtRead.Text = "Mark as read";
				await WebDataRequest.PerformInboxMessageAction (conversationID, InboxMessageAction.MarkUnread.ToString(), null);
				// Without this flag, leaving the screen would undo the unread choice, because
				// OnBackPressed marks the conversation read.
				unreadMessageActionTaken = true;

			}
			inboxMessagePopUpWindow.Dismiss ();
		}

		async void MarkStarButtonOnClick (object sender, EventArgs e)
		{
			if (txtStar.Text == "Mark as starred") 
			{
				txtStar.Text = "Mark as unstarred";
				await WebDataRequest.PerformInboxMessageAction (conversationID, InboxMessageAction.Star.ToString(), null);
			} 
			else 
			{
				txtStar.Text = "Mark as starred";
				await WebDataRequest.PerformInboxMessageAction (conversationID, InboxMessageAction.Unstar.ToString(), null);
			}
			inboxMessagePopUpWindow.Dismiss ();
		}

		/// <summary>
		/// e.Position indexes messages directly because the adapter's Count is messages.Count. Only
		/// other people's messages that need a web view open the full view; taps on the user's own
		/// messages do nothing.
		/// </summary>
		void InboxMessageItemOnClick (object sender, AdapterView.ItemClickEventArgs e) 
		{
			Message message = messages [e.Position];

			if (message.profileUserInfo.userNumber != visitorUserNumber) 
			{
				if (message.needWebView) 
				{
					this.StartActivity (new Intent (this, typeof(GeneralWebViewActivity)).PutExtra("URL", message.messageViewURL));
				}
			}
		}

		/// <summary>
		/// Tapping More while the popup is showing closes it instead of reopening it.
		/// </summary>
		void ShowInboxMessageActionPopUpWindow() 
		{
			if (inboxMessagePopUpWindow.IsShowing) 
			{
				inboxMessagePopUpWindow.Dismiss ();
				return;
			}

			inboxMessagePopUpWindow.ShowAsDropDown (imgMore);
			inboxMessagePopUpWindow.OutsideTouchable = true;
		}

		/// <summary>
		/// Unless the user chose unread, leaving the screen always marks the conversation read.
		/// SetResult runs before base.OnBackPressed finishes the activity.
		/// </summary>
		public override async void OnBackPressed ()
		{
			if (!unreadMessageActionTaken) 
			{
				// Back navigation waits for this request to finish before the activity closes.
				await WebDataRequest.PerformInboxMessageAction (conversationID, InboxMessageAction.MarkRead.ToString(), null);
			}
			SetResult (Result.Ok);
			base.OnBackPressed ();
		}

		void LoadInboxMessageData (ConversationHistoryResult result) 
		{
			// An empty lastMessageInfo or a null message list leaves the whole screen untouched,
			// with no name and no rows.
			if (String.IsNullOrEmpty (result.lastMessageInfo) || result.messages == null) 
			{
				return;
			}

			// One participant shows that user's name. Otherwise the name is hidden and the
			// horizontal receivers container is shown, though nothing is added to it here.
			if (result.participents.Count == 1) 
			{
				txtReceipientName.Visibility = ViewStates.Visible;
				containerReceivers.Visibility = ViewStates.Gone;

				txtReceipientName.Text = TrustFlowUtility.GetUserName(result.participents[0].UserInfo);
			} 
			else 
			{
				txtReceipientName.Visibility = ViewStates.Gone;
				containerReceivers.Visibility = ViewStates.Visible;
			}

			messages.AddRange (result.messages);

			// The adapter receives the same list reference, so later AddRange calls on messages
			// are what it displays.
			messageAdapter = new InboxMessageDetailAdapter (this, messages);
			lvMessages.Adapter = messageAdapter;
			// Scrolls to the newest message; with 12 messages that is position 11.
			lvMessages.SetSelection (messages.Count - 1);
		}

		async void RefreshMessages() 
		{
			// Count 0 means history has not loaded or was rejected, so there is no last messageID
			// to poll from.
			if (messages.Count == 0 || isRefreshing) 
			{
				return;
			}

			isRefreshing = true;
			ConversationMessageStreamResult conversationMessageStreamResult = await WebDataRequest.RefreshMessages (messages [messages.Count - 1].messageID, conversationID);
			isRefreshing = false;

			// Only a non-empty batch touches the UI; a null or empty result leaves the list as it
			// is.
			if (conversationMessageStreamResult.messages != null && conversationMessageStreamResult.messages.Count != 0) 
			{
				// The shared list grows on the UI thread, right before the adapter is told.
				RunOnUiThread (() => 
				{
					messages.AddRange (conversationMessageStreamResult.messages);
					lvMessages.SetSelection (messages.Count - 1);
					messageAdapter.NotifyDataSetChanged ();
				});
			} 
		}
	}

	/// <summary>
	/// Rows come from the activity's own messages list. The user number is read from the same
	/// preference key to split self rows from other rows.
	/// </summary>
	public class InboxMessageDetailAdapter : BaseAdapter<Message>
	{
		Activity activity;
		List<Message> messages;
		int visitorUserNumber;

		public InboxMessageDetailAdapter (Activity activity, List<Message>messages) 
		{
			this.activity = activity;
			this.messages = messages;
			visitorUserNumber = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);
		}

		public override Message this[int position]
		{
			get { return messages [position]; }
		}

		public override int Count
		{
			get { return messages.Count; }
		}

		/// <summary>
		/// The row position doubles as the item ID.
		/// </summary>
		public override long GetItemId (int position)
		{
			return position;
		}

		/// <summary>
		/// The user image, power level, ring, trust bar and image-task members come from
		/// UserInfoViewHolder.
		/// </summary>
		public class InboxMessageDetailViewHolder : UserInfoViewHolder
		{
			public LinearLayout containerUserImage { get; set; }
			public TextView txtOtherTime { get; set; }
			public TextView txtOtherMessage { get; set; }
			public TextView txtSelfTime { get; set; }
			public TextView txtSelfMessage { get; set; }
			public Android.Webkit.WebView wvMessage { get; set; }
		}

		/// <summary>
		/// Recycled rows carry their holder in convertView.Tag, so FindViewById runs only when a
		/// row is first inflated.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var message = messages [position];
			InboxMessageDetailViewHolder holder;

			if (convertView == null)
			{
				holder = new InboxMessageDetailViewHolder ();
				// Passing parent with attachToRoot false applies the list's layout params without
				// adding the row to the list; the ListView adds it itself.
				convertView = activity.LayoutInflater.Inflate (Resource.Layout.MessageDetailLayout, parent, false);

				holder.containerUserImage = convertView.FindViewById<LinearLayout> (Resource.Id.row_inbox_detail_user_layout);
				holder.imgUserProfile = convertView.FindViewById<ImageView> (Resource.Id.profile_image);
				holder.imgPowerUserLevel = convertView.FindViewById<ImageView> (Resource.Id.power_level);
				holder.ringProgressView = convertView.FindViewById<ColorfulRingProgressView> (Resource.Id.trustloop_progressview);
				holder.trustBuiltProgressBar = convertView.FindViewById<RoundCornerProgressBar> (Resource.Id.trustbar_progressview);
				holder.txtOtherTime = convertView.FindViewById<TextView> (Resource.Id.row_inbox_detail_tvOtherTime);
				holder.txtOtherMessage = convertView.FindViewById<TextView> (Resource.Id.row_inbox_detail_tvOtherMessage);
				holder.txtSelfTime = convertView.FindViewById<TextView> (Resource.Id.row_inbox_detail_tvSelfTime);
				holder.txtSelfMessage = convertView.FindViewById<TextView> (Resource.Id.row_inbox_detail_tvSelfMessage);
				holder.wvMessage = convertView.FindViewById<Android.Webkit.WebView> (Resource.Id.row_inbox_detail_wv);
				convertView.Tag = holder;
			} 
			else 
			{
				holder = (InboxMessageDetailViewHolder)convertView.Tag;
			}

			// Binding sets every view's visibility explicitly, because a recycled row still shows
			// whatever its previous message left visible.
			BindInboxMessageDetailData (holder, message);

			holder.wvMessage.Tag = position;

			return convertView;
		}

		/// <summary>
		/// The split uses the same user-number test as InboxMessageItemOnClick.
		/// </summary>
		void BindInboxMessageDetailData (InboxMessageDetailViewHolder holder, Message message)
		{
			if (message.profileUserInfo.userNumber == visitorUserNumber) 
			{
				BindSelfMessageDetailData (holder, message);
			} 
			else 
			{
				BindOtherMessageDetailData (holder, message);
			}
		}

		enum InboxMessageParticipantType
		{
			Self, Other
		}

		/// <summary>
		/// The avatar, the other-side text and the web view are all hidden, so a row recycled from
		/// someone else's message shows only the self time and text.
		/// </summary>
		void BindSelfMessageDetailData (InboxMessageDetailViewHolder holder, Message message) 
		{
			holder.containerUserImage.Visibility = ViewStates.Gone;
			holder.txtOtherTime.Visibility = ViewStates.Gone;
			holder.txtOtherMessage.Visibility = ViewStates.Gone;
			holder.wvMessage.Visibility = ViewStates.Gone;

			holder.txtSelfTime.Visibility = ViewStates.Visible;
			holder.txtSelfMessage.Visibility = ViewStates.Visible;

			holder.txtSelfTime.Text = Utilities.CreateTimeStamp (message.messageDate);
			holder.txtSelfMessage.Text = message.message;
		}

		void BindOtherMessageDetailData (InboxMessageDetailViewHolder holder, Message message) 
		{
			holder.containerUserImage.Visibility = ViewStates.Visible;
			holder.txtOtherTime.Visibility = ViewStates.Visible;
			holder.txtOtherMessage.Visibility = ViewStates.Visible;
			holder.wvMessage.Visibility = ViewStates.Visible;

			holder.txtSelfTime.Visibility = ViewStates.Gone;
			holder.txtSelfMessage.Visibility = ViewStates.Gone;

			holder.txtOtherTime.Text = Utilities.CreateTimeStamp (message.messageDate);

			// A web-view message loads messageViewURL on every bind, recycled rows included.
			// Otherwise the plain text shows and the web view is gone.
			if (message.needWebView) 
			{
				holder.txtOtherMessage.Visibility = ViewStates.Gone;
				holder.wvMessage.Visibility = ViewStates.Visible;

				// Disabled with JavaScript off, the web view acts as a static preview. Wide
				// viewport, overview mode and an initial scale of 100 percent fit the page to the
				// row.
				holder.wvMessage.Enabled = false;
				holder.wvMessage.Settings.LoadWithOverviewMode = true;
				holder.wvMessage.Settings.UseWideViewPort = true;
				holder.wvMessage.SetInitialScale (100);
				holder.wvMessage.Settings.JavaScriptEnabled = false;
				holder.wvMessage.SetWebViewClient (new GeneralWebViewClient(null));
				holder.wvMessage.LoadUrl (message.messageViewURL);

			} 
			else 
			{
				holder.txtOtherMessage.Visibility = ViewStates.Visible;
				holder.wvMessage.Visibility = ViewStates.Gone;

				holder.txtOtherMessage.Text = message.message;
			}


			UserInfo userInfo = message.profileUserInfo;
			int profileUserNumber = userInfo.userNumber;

			// The ring is made Invisible, which keeps its layout space, for the user's own
			// message, a 0 percentage, or a sender named "The Velsavo Team". Otherwise it shows
			// the percentage.
			if (visitorUserNumber == profileUserNumber 
				|| userInfo.TrustLoopPercentage == 0
				|| TrustFlowUtility.GetUserName (userInfo) == "The Velsavo Team") 
			{
				holder.ringProgressView.Visibility = ViewStates.Invisible;
			} 
			else 
			{
				holder.ringProgressView.Visibility = ViewStates.Visible;
				holder.ringProgressView.SetPercent ((float)userInfo.TrustLoopPercentage);
			}

			// Same three conditions as the ring, applied to the trust bar percentage.
			if (visitorUserNumber == profileUserNumber 
				|| userInfo.TrustBarPercentage == 0 
				|| TrustFlowUtility.GetUserName (userInfo) == "The Velsavo Team") 
			{
				holder.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
			} 
			else 
			{
				holder.trustBuiltProgressBar.Visibility = ViewStates.Visible;
				holder.trustBuiltProgressBar.SetProgress ((float)userInfo.TrustBarPercentage);
			}

			// The image view's Tag remembers which photo it shows. For example, a row recycled
			// from user A to user B has A's key, which differs from B's, so A's pending download
			// is cancelled and B's starts. A row rebound to the same user keeps its image with no
			// new task.
			string currentTag = (string)holder.imgUserProfile.Tag;
			string newTag = userInfo.profilePhotos [50];

			if (String.IsNullOrEmpty(currentTag) || currentTag != newTag) 
			{
				if (holder.changeDefinedUserImageTask != null) 
				{
					// Cancelling prevents an older download from landing on a row that now belongs
					// to another sender.
					holder.changeDefinedUserImageTask.Cancel (true);        
				}

				holder.changeDefinedUserImageTask = new ChangeDefinedUserImageTask (newTag, holder.imgUserProfile);
				holder.changeDefinedUserImageTask.Execute();
				holder.imgUserProfile.Tag = newTag;
			}

			TrustFlowUserImageUtility.SetPowerLevel (holder.imgPowerUserLevel, userInfo.powerLevel);
		}
	}
}
