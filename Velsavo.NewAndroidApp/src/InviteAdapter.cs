/*
 * Backs a list of contacts with rows that offer add, invite, friend and fan actions, each row
 * bound from a ContactListItem. GetView inflates or recycles a row, binds it through
 * BindDataWithContactListItem, and stamps the row's buttons with the current position. Click
 * handlers attached once per inflated row read that position back, so they act on whichever
 * contact the row shows at click time. Handlers change the contact's flags or the static
 * InvitationEmailList on TrustFlowUserInfoDownloader, then call NotifyDataSetChanged so visible
 * rows are rebound. Invitations go out by SMS intent, by a server email request, or both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using System.Net;

namespace Velsavo.NewAndroidApp
{
	public class InviteAdapter : BaseAdapter<ContactListItem>
	{
		static readonly string TAG = "InviteAdapter";
		Activity activity;
		/// <summary>
		/// The list is held by reference, not copied, so handlers change its items in place and the
		/// indexer and Count always read the caller's current list.
		/// </summary>
		List<ContactListItem> contactList;
		/// <summary>
		/// Text placed in the SMS body. It starts as the built-in message set in the constructor
		/// and is replaced only if GetInvitationMessage gets a usable reply.
		/// </summary>
		string InvitationMessage;

		public InviteAdapter(Activity activity, List<ContactListItem> contactList)
		{
			this.activity = activity;
			this.contactList = contactList;
			InvitationMessage = "Hey, you get $" + InviteActivity.Reward + " just for trying this free app. You’ll love the app and I’ll get $" + InviteActivity.Reward + " too, as soon as you try it! https://bnc.lt/a/key_live_YOUR_BRANCH_KEY";
			// Runs without being awaited, so the constructor returns at once. An SMS sent before
			// the server replies uses the built-in text.
			GetInvitationMessage();

		}

		public override ContactListItem this[int index]
		{
			get
			{
				return contactList[index];
			}
		}

		public override int Count
		{
			get
			{
				return contactList.Count;
			}
		}

		/// <summary>
		/// The id is just the row position, so it follows the slot and not the contact if the list
		/// is reordered.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ContactListItem currentContact = contactList[position];
			InviteViewHolder viewholder;

			// Only a freshly inflated row gets view lookups and click handlers. A recycled row
			// takes its holder back from Tag, so handlers are never attached twice to the same
			// views.
			if (convertView == null)
			{
				convertView = activity.LayoutInflater.Inflate(Resource.Layout.InviteContactRelatedCell, parent, false);
				viewholder = new InviteViewHolder();

				viewholder.contactname = convertView.FindViewById<TextView>(Resource.Id.contactname);
				viewholder.contactemail = convertView.FindViewById<TextView>(Resource.Id.contactemail);
				viewholder.contactphone = convertView.FindViewById<TextView>(Resource.Id.contactphone);
				viewholder.btnFriend = convertView.FindViewById<LinearLayout>(Resource.Id.btnFriend);
				viewholder.btnFan = convertView.FindViewById<LinearLayout>(Resource.Id.btnFan);
				viewholder.btnGive = convertView.FindViewById<LinearLayout>(Resource.Id.btnGive);
				viewholder.btnAdd = convertView.FindViewById<Button>(Resource.Id.addBtn);
				viewholder.imgFriendCheck = convertView.FindViewById<ImageView>(Resource.Id.imgFriendCheck);
				viewholder.imgFanCheck = convertView.FindViewById<ImageView>(Resource.Id.imgFanCheck);
				viewholder.imgGiveCheck = convertView.FindViewById<ImageView>(Resource.Id.imgGiveCheck);
				viewholder.txtGive = convertView.FindViewById<TextView>(Resource.Id.txtGive);
				viewholder.txtFriend = convertView.FindViewById<TextView>(Resource.Id.txtFriend);
				viewholder.sectionBtns = convertView.FindViewById<LinearLayout>(Resource.Id.sectionButtons);

				// The contact argument is not what the handlers act on; each one looks the contact
				// up from the clicked view's Tag, because this row may later show another
				// position.
				HandleInvitePageButtonClickAction(viewholder, currentContact);
				convertView.Tag = viewholder;
			}
			else
			{
				viewholder = (InviteViewHolder)convertView.Tag;
			}

			BindDataWithContactListItem(viewholder, currentContact);

			// Tags are rewritten on every bind, recycled or not. Without this a click would act on
			// the contact the row showed before. Example: a row inflated for position 2 and reused
			// for position 9 gets Tag 9 here, so Add on it reads contactList[9].
			viewholder.btnGive.Tag = position;
			viewholder.btnFriend.Tag = position;
			viewholder.btnFan.Tag = position;
			viewholder.btnAdd.Tag = position;

			return convertView;
		}

		private void HandleInvitePageButtonClickAction(InviteViewHolder holder, ContactListItem contact)
		{
			// Add records the contact as invited, hides its Add button, then sends a friend
			// request and a fan action for a member, or an SMS and/or email invitation for anyone
			// else.
			holder.btnAdd.Click += async (sender, e) =>
			{
				int position = (int)(sender as Button).Tag;
				ContactListItem currentContact = contactList[position];
				if (!string.IsNullOrEmpty(currentContact.Email))
				{
					TrustFlowUserInfoDownloader.InvitationEmailList.Add(currentContact.Email);
				}
				if (!string.IsNullOrEmpty(currentContact.PhoneNumber))
				{
					// Phone numbers go into the same list as emails, and
					// BindDataWithContactListItem checks both values against that list.
					TrustFlowUserInfoDownloader.InvitationEmailList.Add(currentContact.PhoneNumber);
				}
                //Update button to hide
				currentContact.AddButtonShown = false;
				// The rebind comes before the network calls, so the button disappears at once
				// rather than after the awaits finish.
				NotifyDataSetChanged();
				if (currentContact.IsVelsavoUser)

				{
					try
					{
						// Both calls share one try, so a WebException from the friend request also
						// skips the fan action that follows.
						await new UserInfoGetter().SendFriendRequest(currentContact.InviteeUserNumber.ToString(), new List<long>(), MainActivity.authentication);

						await new UserInfoGetter().fanAction(currentContact.InviteeUserNumber, 1, MainActivity.authentication);
					}
					catch (System.Net.WebException webException)
					{
						Android.Util.Log.Debug(TAG, webException.Message);
					}
				}
				else
				{
					SendEmailOrMessage(currentContact);
				}
			};

			// Give does the same recording as Add but hides no button and has no member branch.
			// After the refresh, the binder finds the email or phone in the list, shows the give
			// check and disables the button.
			holder.btnGive.Click += (sender, e) =>
			{
				int position = (int)(sender as LinearLayout).Tag;
				ContactListItem currentContact = contactList[position];

				if (!string.IsNullOrEmpty(currentContact.Email))
				{
					TrustFlowUserInfoDownloader.InvitationEmailList.Add(currentContact.Email);
				}
				if (!string.IsNullOrEmpty(currentContact.PhoneNumber))
				{
					TrustFlowUserInfoDownloader.InvitationEmailList.Add(currentContact.PhoneNumber);
				}

				NotifyDataSetChanged();
				SendEmailOrMessage(currentContact);

			};

			holder.btnFriend.Click += (sender, e) =>
			{
				int position = (int)(sender as LinearLayout).Tag;
				ContactListItem currentContact = contactList[position];
				currentContact.FriendButtonShown = true;

				if (currentContact.IsVelsavoUser)
				{
					// Moves the status one step toward agreement: TargetAgreement becomes
					// MutualAgreement, and NoAgreement becomes ActorAgreement. Any other status is
					// left as it is. A value changed by the first test no longer matches the
					// second, so there is at most one step per click.
					if (currentContact.friendshipStatus == FriendshipStatus.TargetAgreement)
					{
						currentContact.friendshipStatus = FriendshipStatus.MutualAgreement;
					}
					if (currentContact.friendshipStatus == FriendshipStatus.NoAgreement)
					{
						currentContact.friendshipStatus = FriendshipStatus.ActorAgreement;
					}

					Intent intent = new Intent(activity, typeof(FriendCategoryActivity));
					intent.PutExtra("USERID", currentContact.InviteeUserNumber.ToString());
					intent.PutExtra("ACTION", 1);
					intent.PutExtra("FROMADAPTER", "InviteAdapter");
					// With request code 0, the result goes to the hosting activity's
					// OnActivityResult and not to this adapter.
					activity.StartActivityForResult(intent, 0);
				}
				// Runs for non-members too; for them the only change is FriendButtonShown, set
				// true above.
				NotifyDataSetChanged();
			};

			holder.btnFan.Click += async (sender, e) =>
			{
				int position = (int)(sender as LinearLayout).Tag;
				ContactListItem currentContact = contactList[position];
				// Set before the request, so after the refresh the fan check shows and the fan
				// button is disabled even if the request fails.
				currentContact.FanCheckShown = true;

				UserInfoGetter userInfoGetter = new UserInfoGetter();

				try
				{
					await userInfoGetter.fanAction(currentContact.InviteeUserNumber, 1, MainActivity.authentication);
				}
				catch (WebException webException)
				{
					Android.Util.Log.Debug(TAG, webException.Message);
				}

				NotifyDataSetChanged();

			};
		}

		private void BindDataWithContactListItem(InviteViewHolder holder, ContactListItem contact)
		{
			if (!string.IsNullOrEmpty(contact.DisplayName))
			{
				holder.contactname.Visibility = ViewStates.Visible;
				holder.contactname.Text = Utilities.Truncate(contact.DisplayName, 20);
			}
			else
			{
				holder.contactname.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrEmpty(contact.Email))
			{
				holder.contactemail.Visibility = ViewStates.Visible;
				holder.contactemail.Text = Utilities.Truncate(contact.Email, 20);
			}
			else
			{
				holder.contactemail.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrEmpty(contact.PhoneNumber))
			{
				holder.contactphone.Visibility = ViewStates.Visible;
				holder.contactphone.Text = Utilities.Truncate(contact.PhoneNumber, 20);
			}
			else
			{
				holder.contactphone.Visibility = ViewStates.Gone;
			}

			// Repeats the three fields with untruncated text. The full name, email and phone
			// therefore replace the 20-character truncated values set above.
			if (!string.IsNullOrEmpty(contact.DisplayName))
			{
				holder.contactname.Visibility = ViewStates.Visible;
				holder.contactname.Text = contact.DisplayName;
			}
			else
			{
				holder.contactname.Visibility = ViewStates.Gone;
			}

			if (!string.IsNullOrEmpty(contact.Email))
			{
				holder.contactemail.Visibility = ViewStates.Visible;
				holder.contactemail.Text = contact.Email;
				if (TrustFlowUserInfoDownloader.InvitationEmailList.Contains(contact.Email))
				{
					holder.imgGiveCheck.Visibility = ViewStates.Visible;
					holder.btnGive.Enabled = false;
				}
				else
				{
					holder.imgGiveCheck.Visibility = ViewStates.Gone;
					holder.btnGive.Enabled = true;
				}

			}
			else
			{
				holder.contactemail.Visibility = ViewStates.Gone;
			}

			// When both email and phone exist, this block runs last and alone decides imgGiveCheck
			// and btnGive. Example: an email in the list with a phone not in it ends with no check
			// and an enabled button.
			if (!string.IsNullOrEmpty(contact.PhoneNumber))
			{
				holder.contactphone.Visibility = ViewStates.Visible;
				holder.contactphone.Text = contact.PhoneNumber;

				//the current scheme doesn't allow us to track the status of both email and phone invites with one check;
                //however, only one check will now send both -- this is okay as long as we track email and phone separately
                //in the database

				if (TrustFlowUserInfoDownloader.InvitationEmailList.Contains(contact.PhoneNumber))
				{
					holder.imgGiveCheck.Visibility = ViewStates.Visible;
					holder.btnGive.Enabled = false;
				}
				else
				{
					holder.imgGiveCheck.Visibility = ViewStates.Gone;
					holder.btnGive.Enabled = true;
				}
			}
			else
			{
				holder.contactphone.Visibility = ViewStates.Gone;
			}


            holder.btnAdd.Visibility = contact.AddButtonShown ? ViewStates.Visible : ViewStates.Gone;
			holder.btnFan.Visibility = contact.FanButtonShown ? ViewStates.Visible : ViewStates.Gone;
			holder.btnFriend.Visibility = contact.FriendButtonShown ? ViewStates.Visible : ViewStates.Gone;
			holder.btnGive.Visibility = contact.InviteButtonShown ? ViewStates.Visible : ViewStates.Gone;

            // txtGive is set only here and never reset, so a recycled row whose contact hides the
            // invite button keeps its earlier text.
            if (contact.InviteButtonShown){
                holder.txtGive.Text = "Select";
                
            }



			// MutualAgreement and ActorAgreement each show their own check image and disable the
			// friend button. Every other status hides the image and enables the button.
			switch (contact.friendshipStatus)
			{
				case FriendshipStatus.MutualAgreement:
					holder.imgFriendCheck.Visibility = ViewStates.Visible;
					holder.imgFriendCheck.SetImageResource(Resource.Drawable.img_icon_friends_check);
					holder.btnFriend.Enabled = false;
					break;

				case FriendshipStatus.ActorAgreement:
					holder.imgFriendCheck.Visibility = ViewStates.Visible;
					holder.imgFriendCheck.SetImageResource(Resource.Drawable.img_icon_friends_sent);
					holder.btnFriend.Enabled = false;
					break;

				default:
					holder.imgFriendCheck.Visibility = ViewStates.Gone;
					holder.btnFriend.Enabled = true;
					break;
			}

			holder.imgFanCheck.Visibility = contact.FanCheckShown ? ViewStates.Visible : ViewStates.Gone;
			// The fan button is disabled exactly when the fan check is visible.
			holder.btnFan.Enabled = contact.FanCheckShown ? false : true;
		}

		private void SendEmailOrMessage(ContactListItem currentContact)
		{
			// With email and phone, both SMS and email are sent. With one of them, only that
			// channel is used. With neither, only a log line is written.
			if (!string.IsNullOrEmpty(currentContact.Email) && !string.IsNullOrEmpty(currentContact.PhoneNumber))
			{
				//Send both
				SendMessage(currentContact.PhoneNumber);
				SendEmail(currentContact);
			}
			else if (!string.IsNullOrEmpty(currentContact.Email) && string.IsNullOrEmpty(currentContact.PhoneNumber))
			{
				//Send email
				SendEmail(currentContact);
			}
			else if (string.IsNullOrEmpty(currentContact.Email) && !string.IsNullOrEmpty(currentContact.PhoneNumber))
			{
				//Send message
				SendMessage(currentContact.PhoneNumber);
			}
			else
			{
				Android.Util.Log.Debug(TAG, "No supported ways to invite user");
			}
		}

		internal void SendMessage(string phoneNo)
		{
			// An smsto URI with ActionSendto opens a messaging app addressed to this number, with
			// sms_body filled in with the current invitation text.
			Android.Net.Uri uri = Android.Net.Uri.Parse("smsto:" + phoneNo);

			Intent smsIntent = new Intent(Intent.ActionSendto, uri);
			smsIntent.PutExtra("sms_body", InvitationMessage);

			// The count rises when the compose screen is launched, whether or not a message is
			// then sent.
			InviteActivity.NumOfInvitation += 1;

			activity.StartActivity(smsIntent);
		}

		internal async void SendEmail(ContactListItem contact)
		{
			// The count rises before the request, so a failed request still adds to
			// NumOfInvitation.
			InviteActivity.NumOfInvitation += 1;
			GeneralResponseResult invitationResponseResult = new GeneralResponseResult();
			try
			{
				// Unlike the other network calls in this adapter, any exception is caught here, so
				// a failure is only logged.
				invitationResponseResult = await new WebDataRequestHandler().SendSingleBonusInvitation(contact.Email, contact.DisplayName, InviteActivity.Reward, MainActivity.authentication);
			}
			catch (Exception e)
			{
				Android.Util.Log.Debug(TAG, e.Message);
			}
		}

		private async void GetInvitationMessage()
		{
			InvitationMessageResult messageResult = new InvitationMessageResult();

			try
			{
				messageResult = await new UserInfoGetter().GetInvitationMessage("sms", InviteActivity.Reward, MainActivity.authentication);
			}
			catch (System.Net.WebException webException)
			{
				Android.Util.Log.Debug(TAG, webException.Message);
			}

			// Only a successful, non-empty reply replaces the text. If the call threw, the newly
			// constructed result is tested instead, and the built-in message stays unless that
			// test passes.
			if (messageResult.Success && !string.IsNullOrEmpty(messageResult.invitationMessage))
			{
				InvitationMessage = messageResult.invitationMessage;
			}
		}

		/// <summary>
		/// Derives from Java.Lang.Object so an instance can be stored in View.Tag, which in
		/// Xamarin.Android holds a Java object.
		/// </summary>
		public class InviteViewHolder : Java.Lang.Object
		{
			public TextView contactname;
			public TextView contactemail;
			public TextView contactphone;
			public LinearLayout btnFriend;
			public LinearLayout btnFan;
			public LinearLayout btnGive;
			public LinearLayout sectionBtns;
            public Button btnAdd;
			public TextView txtGive;
			public TextView txtFriend;
			public ImageView imgFriendCheck;
			public ImageView imgFanCheck;
			public ImageView imgGiveCheck;
		}
	}
}
