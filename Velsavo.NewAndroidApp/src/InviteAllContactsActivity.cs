using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Collections.Generic;
using Android.Graphics;
using Java.Lang;
using Xamarin.Contacts;
using System.Linq;
using System.Threading.Tasks;
using Java.Util;
using Org.Json;
using System.Net;
using Android.Telephony;
using Android.Content.PM;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Lists contacts found among members, lets the member set a profile address, and emails
    /// invitations to contacts.
    /// </summary>
    [Activity(Label = "Who's on?", WindowSoftInputMode = SoftInput.StateHidden, ScreenOrientation = ScreenOrientation.Portrait)]
    public class InviteAllContactsActivity : Activity
    {
        private TextView txtSomeContact;
        private Button btnSet;
        private RelativeLayout btnContinue;
        private EditText editProfileURL;

        private ListView lvTrustPeople;
        private List<UserInfo> userInfoList;
        private List<Contact> contactList;

        /// <summary>
        /// The steps run in order. The profile address is awaited first, so contactList stays null
        /// until that network call returns; the click guard below covers that window.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.AllContactsLayout);

            txtSomeContact = FindViewById<TextView>(Resource.Id.txtSomeContact);
            btnSet = FindViewById<Button>(Resource.Id.btnSet);
            btnContinue = FindViewById<RelativeLayout>(Resource.Id.btnContinue);
            editProfileURL = FindViewById<EditText>(Resource.Id.editProfileURL);
            lvTrustPeople = FindViewById<ListView>(Resource.Id.lvTrustFriends);

            userInfoList = new List<UserInfo>();

            txtSomeContact.Click += (sender, e) =>
            {
                // Returns while contacts are still unread or none were found.
                if (contactList == null || contactList.Count == 0)
                {
                    return;
                }
                // Switching to manual invitations cancels the automatic ones and logs the
                // reversal.
                WebDataRequest.CancelAutoInvitation();
                WebDataRequest.LogIniteSyncStats(EmailSyncStatActionCode.SyncReversed, 1);
                var intent = new Intent(this, typeof(InviteActivity));

                if (Intent.GetBooleanExtra("FromRegistration", false))
                {
                    intent.PutExtra("FromRegistration", true);
                }

                StartActivity(intent.PutExtra("SyncFlow", true));
            };

            btnContinue.Click += (sender, e) =>
            {
                RedirectToNextPage();
            };

            btnSet.Click += async (sender, e) =>
            {
                if (string.IsNullOrEmpty(editProfileURL.Text.TrimStart()))
                {
                    return;
                }

                var setProfileUrlResult = await WebDataRequest.SetProfileUrl(editProfileURL.Text);

                if (setProfileUrlResult.Success)
                {
                    Toast.MakeText(this, "Success", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this, setProfileUrlResult.Message, ToastLength.Long).Show();
                }
            };

            lvTrustPeople.ItemClick += (sender, e) =>
            {
                var user = userInfoList[e.Position];

                RedirectToNextPage();
            };

            editProfileURL.Text = await GetProfileURL();

            contactList = await GetLocalContacts();

            foreach (var eachContact in contactList)
            {
                Android.Util.Log.Debug("Contacts", eachContact.DisplayName);
            }

            // MatchContact is not awaited, so the upload runs while SendInvitation reads the same
            // contactList.
            MatchContact();
            SendInvitation();

            WebDataRequest.LogIniteSyncStats(EmailSyncStatActionCode.SyncConfirmationLand, 1);
        }


        /// <summary>
        /// Returns an empty string when the request does not succeed, so the edit box is cleared
        /// rather than showing an error message.
        /// </summary>
        private async Task<string> GetProfileURL()
        {
            var result = await WebDataRequest.GetProfileUrl();

            return result.Success ? result.Message : string.Empty;
        }

        private async Task<List<Contact>> GetLocalContacts()
        {

            var book = new AddressBook(this);

            if (!await book.RequestPermission())
            {
                return new List<Contact>();
            }

            return book.ToList();
        }

        private static List<MobileContact> GetUploadContactList(List<Contact> contactList)
        {
            var contactArray = new List<MobileContact>();

            foreach (var eachContact in contactList)
            {
                contactArray.Add(new MobileContact(eachContact, 20, 15));
            }

            return contactArray;
        }

        /// <summary>
        /// The adapter is set only when at least one non-null user comes back. userInfoList is
        /// shared with the adapter and indexed by ItemClick, so only append to it.
        /// </summary>
        private async void MatchContact()
        {
            if (contactList == null || contactList.Count == 0)
            {
                return;
            }

            var webDataRequest = new WebDataRequestHandler();
            var findResult = await webDataRequest.UploadMobileContacts(GetUploadContactList(contactList), MainActivity.authentication);

            if (findResult != null && findResult.users != null && findResult.users.Count != 0)
            {
                foreach (var d in findResult.users)
                {
                    if (d.Value != null)
                    {
                        userInfoList.Add(d.Value);
                    }
                }

                var userListAdapter = new InviteAllContactsListAdapter(userInfoList, this);
                lvTrustPeople.Adapter = userListAdapter;
            }
        }

        #region Invitation

        public class PhoneContactInfo
        {
            public string PhoneContactID { get; set; }
            public string ContactName { get; set; }
            public string ContactNumber { get; set; }
            public string EmailAddress { get; set; }
        }

        /// <summary>
        /// Only the first phone and the first email of each contact are taken. A name is added only
        /// for a contact that has an email and a non-empty name, so the name list can be shorter
        /// than the email list and is not aligned with it by index.
        /// </summary>
        private void SendInvitation()
        {
            List<string> contactNumberList = new List<string>();
            List<string> contactEmailList = new List<string>();
            List<string> contactFirstnameList = new List<string>();

            foreach (Contact contact in contactList)
            {
                if (contact.Phones.Any())
                {
                    contactNumberList.Add(contact.Phones.FirstOrDefault().Number);
                }

                if (contact.Emails.Any())
                {
                    contactEmailList.Add(contact.Emails.FirstOrDefault().Address);
                    if (!string.IsNullOrEmpty(contact.DisplayName))
                    {
                        contactFirstnameList.Add(contact.DisplayName);
                    }
                }
            }

            SendEmailInvitation(contactEmailList, contactFirstnameList);
        }

        /// <summary>
        /// Falls back to a fixed message when the request throws a WebException, reports failure,
        /// or returns empty text. Other exception types propagate.
        /// </summary>
        private static async Task<string> GetInvitationMessage()
        {
            var messageResult = new InvitationMessageResult();

            try
            {
                messageResult = await new UserInfoGetter().GetInvitationMessage("sms", "UploadMobileContactsAndroid", MainActivity.authentication);
            }
            catch (WebException ex)
            {
                Android.Util.Log.Warn("Velsavo.Android", ex.Message);
            }

            if (messageResult.Success && !string.IsNullOrEmpty(messageResult.invitationMessage))
            {
                return messageResult.invitationMessage;
            }

            return "Hey, you get $20 just for trying this free app. You’ll love the app and I’ll get $20 too, as soon as you try it! https://bnc.lt/a/key_live_YOUR_BRANCH_KEY";
        }

        /// <summary>
        /// Sends one SMS per number, all with the same text.
        /// </summary>
        private void SendMessageInvitation(List<string> phoneNumbers, string invitationmesage)
        {
            if (!phoneNumbers.Any())
            {
                return;
            }

            foreach (string number in phoneNumbers)
            {
                SmsManager.Default.SendTextMessage(number, null, invitationmesage, null, null);
            }
        }

        /// <summary>
        /// An empty list shows a toast and sends nothing. A Java exception is only logged, and the
        /// stat is still logged with the full email count afterward.
        /// </summary>
        private async void SendEmailInvitation(List<string> emailList, List<string> nameList)
        {
            if (!emailList.Any())
            {
                Toast.MakeText(this, "No contact email detected", ToastLength.Short).Show();
                return;
            }

            try
            {
                await new WebDataRequestHandler().SendBonusInvitation(emailList, nameList, "20", true, MainActivity.authentication);
            }
            catch (Java.Lang.Exception ex)
            {
                Android.Util.Log.Warn("Velsavo.Android", ex.Message);
            }

            WebDataRequest.LogIniteSyncStats(EmailSyncStatActionCode.SyncAutoSuccess, emailList.Count);
        }
        #endregion

        /// <summary>
        /// Outside registration, MainActivity.AutoLoginCOTURL is passed as it stands, and NewTask
        /// with ClearTask empties the back stack.
        /// </summary>
        private void RedirectToNextPage()
        {
            if (Intent.GetBooleanExtra("FromRegistration", false))
            {
                StartActivity(new Intent(this, typeof(TrustFlowGeoLocationPageActivity)));
            }
            else
            {
                StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity))
                    .PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
            }
        }
    }

    /// <summary>
    /// Holds the list by reference, so entries added to it show up after the next data-set change.
    /// </summary>
    public class InviteAllContactsListAdapter : BaseAdapter<UserInfo>
    {
        private List<UserInfo> userInfoList;
        private Activity activity;

        public InviteAllContactsListAdapter(List<UserInfo> userInfoList, Activity activity)
        {
            this.userInfoList = userInfoList;
            this.activity = activity;
        }

        public override UserInfo this[int position]
        {
            get { return userInfoList[position]; }
        }

        public override int Count
        {
            get { return userInfoList.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// A fresh holder is built on every call but replaced by the tagged one when a view is
        /// recycled.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var viewHolder = new TrustFlowUserInfoViewHolder();
            var useInfo = userInfoList[position];

            if (convertView == null)
            {
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.TrustFlowPersonItemRow, null);

                viewHolder.imgUserProfile = convertView.FindViewById<ImageView>(Resource.Id.imgUserProfile);
                viewHolder.imgUserPowerLevel = convertView.FindViewById<ImageView>(Resource.Id.imgUserPowerLevel);
                viewHolder.trustBuiltProgressBar = convertView.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar);
                viewHolder.trustLoopProgressBar = convertView.FindViewById<ColorfulRingProgressView>(Resource.Id.trustLoopProgressBar);
                viewHolder.txtName = convertView.FindViewById<TextView>(Resource.Id.txtName);
                viewHolder.txtCountry = convertView.FindViewById<TextView>(Resource.Id.txtCountry);
                viewHolder.txtDistance = convertView.FindViewById<TextView>(Resource.Id.txtDistance);
                viewHolder.profileTrustLoopProgressBar = convertView.FindViewById<ColorfulRingProgressView>(Resource.Id.profileTrustLoopProgressBar);
                viewHolder.profileTrustBuiltProgressBar = convertView.FindViewById<RoundCornerProgressBar>(Resource.Id.profileTrustBuiltProgressBar);
                viewHolder.imgCircleOfTrust = convertView.FindViewById<ImageView>(Resource.Id.imgCircleOfTrust);
                viewHolder.txtTrustBuiltDescription = convertView.FindViewById<TextView>(Resource.Id.txtTrustBuiltDescription);
                viewHolder.txtTransactionCount = convertView.FindViewById<TextView>(Resource.Id.txtTransactionCount);
                viewHolder.txtCloseLoop = convertView.FindViewById<TextView>(Resource.Id.txtCloseLoop);                

                convertView.Tag = viewHolder;
            }
            else
            {
                viewHolder = (TrustFlowUserInfoViewHolder)convertView.Tag;
            }

            BindDataWithUserInfo(viewHolder, useInfo);

            return convertView;
        }

        private void BindDataWithUserInfo(TrustFlowUserInfoViewHolder holder, UserInfo userInfo)
        {
            // Uses the entry keyed 80 in profilePhotos.
            var userImageUrl = userInfo.profilePhotos[80];
            // The tag holds the URL last requested for this image view. An unchanged URL skips
            // reloading, and a changed one cancels the pending task so a recycled row never shows
            // a stale photo.
            var currentTag = (string)holder.imgUserProfile.Tag;

            //Download user image
            if (string.IsNullOrEmpty(currentTag) || currentTag != userImageUrl)
            {
                holder.imgUserProfile.Visibility = ViewStates.Visible;

                if (holder.changeDefinedUserImageTask != null)
                {
                    holder.changeDefinedUserImageTask.Cancel(true);
                }

                holder.changeDefinedUserImageTask = new ChangeDefinedUserImageTask(userImageUrl, holder.imgUserProfile);

                holder.changeDefinedUserImageTask.Execute();

                holder.imgUserProfile.Tag = userImageUrl;
            }

            TrustFlowUserImageUtility.SetPowerLevel(holder.imgUserPowerLevel, userInfo.powerLevel);

            //Trust loop

            holder.trustLoopProgressBar.SetPercent((float)userInfo.TrustLoopPercentage);
            holder.profileTrustLoopProgressBar.SetPercent((float)userInfo.TrustLoopPercentage);

            // Only exactly 100 counts as a closed loop.
            if (userInfo.TrustLoopPercentage == new decimal(100))
            {
                holder.imgCircleOfTrust.Visibility = ViewStates.Visible;
                holder.txtCloseLoop.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.txtCloseLoop.Visibility = ViewStates.Visible;
                holder.imgCircleOfTrust.Visibility = ViewStates.Invisible;
            }

            //Trust Built

            if (userInfo.TrustBarPercentage == decimal.Zero)
            {
                // Zero trust still draws the bars at 5 so they remain visible.
                holder.txtTrustBuiltDescription.Text = "You're ready to build trust with each other";
                holder.txtTransactionCount.Visibility = ViewStates.Invisible;

                holder.profileTrustBuiltProgressBar.SetProgress(5f);
                holder.trustBuiltProgressBar.SetProgress(5f);
            }
            else
            {
                holder.profileTrustBuiltProgressBar.SetProgress((float)userInfo.TrustBarPercentage);

                holder.trustBuiltProgressBar.SetProgress((float)userInfo.TrustBarPercentage);

                holder.txtTransactionCount.Visibility = ViewStates.Visible;
                holder.txtTrustBuiltDescription.Text = "Build trust with each other for " + TrustFlowUtility.GetTrustDuration(userInfo.TrustDate);
                holder.txtTransactionCount.Text = userInfo.TransactionCount + " transactions (purchases, bids, and shares)";
            }

            // Name and location are cut to 10 characters to fit the row.
            holder.txtName.Text = Utilities.Truncate(TrustFlowUtility.GetUserName(userInfo), 10);
            holder.txtCountry.Text = Utilities.Truncate(userInfo.location, 10);
            holder.txtDistance.Text = userInfo.distanceDescription;
        }
    }

    /// <summary>
    /// Shows the "Text" extra. The title is emptied so only the custom title layout appears.
    /// </summary>
    [Activity(Label = "PlainTextActivity")]
    public class PlainTextActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Create your application here

            Title = "";
            SetContentView(Resource.Layout.PlainTextCoverPage);

            ActionBar.SetCustomView(Resource.Layout.CustomTitleLayout);
            ActionBar.SetDisplayShowCustomEnabled(true);

            var btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
            btnCancel.Click += (sender, e) =>
            {
                Finish();
            };

            var txtIntroText = FindViewById<TextView>(Resource.Id.txtIntroText);
            string textString = Intent.GetStringExtra("Text");

            txtIntroText.Text = textString;
        }
    }
}
