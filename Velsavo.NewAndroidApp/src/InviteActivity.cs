/*
 * Shows the device's contacts as an invite list. OnCreate sets up a custom action bar and reads
 * the Reward and NumOfInvitation extras, then LoadContactList asks for contacts permission, reads
 * the address book and passes the contacts to MatchContact. MatchContact uploads every contact as
 * a MobileContact, and CreateContactList uses the returned statuses and user lookup to decide, per
 * contact, whether to show an invite button or friend and fan buttons, before an InviteAdapter is
 * bound to the list view. If the server reports that the invitation limit is exceeded, a
 * non-cancelable popup is shown instead of the list. The same file holds a string-array adapter
 * for a settings list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Telephony;
using Android.Gms.Gcm.Iid;
using Android.Gms.Gcm;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Invite activity.
    /// </summary>
    [Activity(Label = "Invite Page", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InviteActivity : Activity
    {
        /// <summary>
        /// Has no adapter until MatchContact receives a usable result; OnActivityResult relies on
        /// that null state.
        /// </summary>
        ListView InviteListView;
        private readonly string TAG = "InviteActivity";

        /// <summary>
        /// The reward.
        /// </summary>
        public static string Reward;
        /// <summary>
        /// Static, so one value is shared by every instance. It is set from the NumOfInvitation
        /// extra at the end of OnCreate (0 when the extra is absent) and sent with the sync stats
        /// when Done is tapped.
        /// </summary>
        public static int NumOfInvitation;


        /// <summary>
        /// On create.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The standard home icon and title are turned off so the inflated custom view, which
            // carries the Done and Cancel buttons, fills the action bar.
            ActionBar.SetDisplayShowCustomEnabled(true);
            ActionBar.SetDisplayShowHomeEnabled(false);
            ActionBar.SetDisplayShowTitleEnabled(false);

            // Inflated with a null root, so the view gets no layout params here; they are supplied
            // when it is set on the action bar below.
            var customView = ((LayoutInflater)this.ApplicationContext.GetSystemService(Android.Content.Context.LayoutInflaterService)).Inflate(Resource.Layout.InviteCustomActionbarLayout, null);

            var doneButton = customView.FindViewById<Android.Widget.Button>(Resource.Id.doneButton);
            var cancelButton = customView.FindViewById<Android.Widget.Button>(Resource.Id.cancelButton);

            doneButton.Text = "Done";
            doneButton.Click += (sender, e) =>
            {
                // NumOfInvitation is read at tap time, so it already holds the value assigned at
                // the end of OnCreate.
                WebDataRequest.LogIniteSyncStats(EmailSyncStatActionCode.SyncManualSuccess, NumOfInvitation);

                // Coming from registration continues to the geo-location step. Otherwise the
                // profile web view opens with the auto-login URL, and NewTask plus ClearTask start
                // it on a fresh task so Back does not return to this page.
                if (this.Intent.GetBooleanExtra("FromRegistration", false))
                {
                    this.StartActivity(new Intent(this, typeof(TrustFlowGeoLocationPageActivity)));
                }
                else
                {
                    this.StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra("URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                }

            };

            cancelButton.Click += (sender, e) =>
            {
                // Cancel behaves exactly like the hardware back key.
                OnBackPressed();
            };

            // MatchParent in both directions makes the custom view span the whole action bar.
            var layout = new ActionBar.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ActionBar.SetCustomView(customView, layout);

            SetContentView(Resource.Layout.InvitePage);
            InviteListView = FindViewById<ListView>(Resource.Id.InviteListView);

            var buildProgressDialog = Utilities.BuildProgressDialog(this, "Loading Contacts...");

            // Reward must be set before LoadContactList, because its loop parses Reward into every
            // MobileContact. Without the extra it becomes "20", which parses to 20; a non-numeric
            // value parses to 0.
            Reward = Intent.GetStringExtra("Reward") ?? "20";
            // LoadContactList reads the contacts once the permission is granted; the upload in
            // MatchContact runs asynchronously.
            LoadContactList();

            // LoadContactList is async void and returns at its first await, so this dismissal does
            // not wait for the contacts to be read.
            buildProgressDialog.Dismiss();

            // Read after the load has started; the Done handler uses it only on a later tap.
            NumOfInvitation = Intent.GetIntExtra("NumOfInvitation", 0);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // For any request code or result, the current rows are rebound from the adapter's
            // existing items and nothing is fetched again. Before MatchContact binds an adapter
            // the property is null and nothing is done.
            var adapter = ((InviteAdapter)InviteListView.Adapter);
            if (adapter != null)
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Loads the contact list.
        /// </summary>
        private async void LoadContactList()
        {
            // Reads the device address book.
            var ab = new Xamarin.Contacts.AddressBook(this);

            // Contacts are read only once the permission is granted.
            if (!await ab.RequestPermission())
            {
                return;
            }

            // Takes a snapshot of the address book, so the loop below works on a fixed list.
            List<Xamarin.Contacts.Contact> accounts = ab.ToList();
            List<Xamarin.Contacts.Contact> contacts;
            List<MobileContact> contactsToUpload;
            Dictionary<string, string> localContactDict;
            

            // With no contacts, nothing further happens: the count text is not set and no upload
            // is made.
            if (accounts != null && accounts.Count > 0)
            {
                // All three collections are sized to the number of contacts read, which is the
                // most any of them can hold.
                contacts = new List<Xamarin.Contacts.Contact>(accounts.Count);
                contactsToUpload = new List<MobileContact>(accounts.Count);
                // Keyed by each contact's first email address; a later contact with the same
                // address overwrites the earlier display name.
                localContactDict = new Dictionary<string, string>(accounts.Count);
                foreach (Xamarin.Contacts.Contact contact in accounts)
                {
                    // A contact is shown if it has at least one phone or one email. The Contains
                    // check keeps a contact that has both from being added twice; for example, one
                    // with two phones and an email still gives one entry.
                    if (contact.Phones.ToList().Count > 0)
                    {
                        contacts.Add(contact);
                    }

                    if (contact.Emails.Any())
                    {

                        if (!contacts.Contains(contact))
                        {
                            contacts.Add(contact);
                        }

                        localContactDict[contact.Emails.FirstOrDefault().Address] = contact.DisplayName;
                    }

                    // Every contact is uploaded, including those with neither phone nor email,
                    // while the display list holds only those with at least one.
                    int reward;
                    int.TryParse(Reward, out reward);

                    // The SyncFlow extra chooses the task type sent with every contact: ManualSync
                    // when true, Invite otherwise.
                    if (this.Intent.GetBooleanExtra("SyncFlow", false))
                    {
                        contactsToUpload.Add(new MobileContact(contact, reward, (int)EmailSyncTaskType.ManualSync));
                    }
                    else
                    {
                        contactsToUpload.Add(new MobileContact(contact, reward, (int)EmailSyncTaskType.Invite));
                    }
                }

                // Reverses the display order, so the contact read last is listed first.
                contacts.Reverse();

                var tvPhoneContactCount = FindViewById<TextView>(Resource.Id.tvPhoneContactCount);
                // contacts is never null here; when no contact had a phone or email, the header
                // reads "0 " followed by the header string.
                if (contacts != null && contacts.Count > 0)
                {
                    tvPhoneContactCount.Text = contacts.Count + " " + GetString(Resource.String.contactListHeaderText);
                }
                else
                {
                    tvPhoneContactCount.Text = 0 + " " + GetString(Resource.String.contactListHeaderText);
                }

                // MatchContact is async void, so LoadContactList finishes without waiting for the
                // upload.
                MatchContact(contactsToUpload, contacts);
            }
        }

        /// <summary>
        /// Matchs the contact.
        /// </summary>
        /// <param name="toUpload">Contacts to upload.</param>
        /// <param name="contactList">Contact list.</param>
        private async void MatchContact(List<MobileContact> toUpload, List<Xamarin.Contacts.Contact> contactList)
        {
            // The dialog stays up for the whole upload and is dismissed after the try block,
            // whether or not a WebException occurred.
            var dialog = Utilities.BuildProgressDialog(this, "Loading contact list...");
            // Start time passed to both quality-tracking calls.
            DateTime startTime = DateTime.Now;
            EmailAddressUserFinderHandlerResult result;
            try
            {
                result = await new WebDataRequestHandler().UploadMobileContacts(toUpload, MainActivity.authentication);
            }
            catch (WebException wex)
            {
                // A WebException is logged and leaves result null, so no list is bound and no
                // popup is shown.
                Log.Debug(TAG, wex.Message);
                result = null;
                StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileContacts, StatsTracker.MobileStatusCode.GenericFailure, startTime);
            }
            StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileContacts, StatsTracker.MobileStatusCode.Success, startTime);
            Utilities.DismissProgressDialog(dialog);

            if (result != null)
            {
                // When over the limit, the popup replaces the list entirely and no rows are built.
                // Each "drarolix" in the profile URL is replaced with "velsavo" before display.
                if (result.InvitationNumOverLimit)
                {
                    if (!string.IsNullOrEmpty(result.ProfileUrl) && result.ProfileUrl.Contains("drarolix"))
                    {
                        result.ProfileUrl = result.ProfileUrl.Replace("drarolix", "velsavo");
                    }

                    this.ShowInvitationNumOverLimitAlertPopUpWindow(result.ProfileUrl);

                    return;
                }
                // Rows are built only when both server dictionaries are present and there is at
                // least one contact to show.
                if (result.statuses != null && result.users != null && contactList != null && contactList.Count > 0)
                {
                    List<ContactListItem> contactListItems = CreateContactList(contactList, result);
                    InviteAdapter adapter = new InviteAdapter(this, contactListItems);
                    InviteListView.Adapter = adapter;
                }
            }
        }

        /// <summary>
        /// Shows the invitation-limit message as an alert dialog whose custom title is the whole
        /// inflated layout. A non-empty profile URL is appended to the text view's existing text,
        /// colored, and the view is made visible; otherwise the view keeps the visibility set in
        /// the layout.
        /// </summary>
        private void ShowInvitationNumOverLimitAlertPopUpWindow(string profileUrl)
        {
            var invitationNumOverLimitPopUpView = LayoutInflater.Inflate(Resource.Layout.InviteSyncLimitPopUpWindow, null);
            var profileUrlTextView = invitationNumOverLimitPopUpView.FindViewById<TextView>(Resource.Id.inviteSyncLimitProfileUrlTextView);
            if (!string.IsNullOrEmpty(profileUrl))
            {
                profileUrlTextView.Visibility = ViewStates.Visible;
                profileUrlTextView.Text += profileUrl;
                Utilities.SetColorTextView(profileUrlTextView, profileUrl, Android.Graphics.Color.ParseColor("#3B5998"));
            }

            var confirmButton = invitationNumOverLimitPopUpView.FindViewById<Button>(Resource.Id.inviteSyncLimitOKButton);

            Android.App.AlertDialog.Builder invitationNumOverLimitPopUpViewBuilder;
            // From Lollipop on, the builder is given an explicit theme resource id; older versions
            // use the default dialog theme.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
            {
                invitationNumOverLimitPopUpViewBuilder = new Android.App.AlertDialog.Builder(this, 16974394);
            }
            else
            {
                invitationNumOverLimitPopUpViewBuilder = new Android.App.AlertDialog.Builder(this);
            }

            invitationNumOverLimitPopUpViewBuilder.SetCustomTitle(invitationNumOverLimitPopUpView);

            var invitationNumOverLimitAlertDialog = invitationNumOverLimitPopUpViewBuilder.Create();
            // Not cancelable, so Back and touches outside do not close the dialog; the OK button
            // below is the way to dismiss it.
            invitationNumOverLimitAlertDialog.SetCancelable(false);
            invitationNumOverLimitAlertDialog.Show();

            confirmButton.Click += (sender, e) =>
            {
                invitationNumOverLimitAlertDialog.Dismiss();
            };
        }
			
        /// <summary>
        /// Creates the contact list.
        /// </summary>
        /// <returns>The contact list.</returns>
        /// <param name="contactList">Contact list.</param>
        /// <param name="finderResult">User statuses and user lookup.</param>
        private List<ContactListItem> CreateContactList(List<Xamarin.Contacts.Contact> contactList, EmailAddressUserFinderHandlerResult finderResult)
        {
            // Builds one item per contact, keeping the given order. Each contact is looked up by
            // its first email in finderResult.users, and the buttons shown depend on whether it
            // matches and whether it is the stored user.
            List<ContactListItem> list = new List<ContactListItem>();

            Dictionary<int, RelationshipStatus> userStatuses = finderResult.statuses;
            Dictionary<string, UserInfo> userLookup = finderResult.users;
            // The stored UserNumber from the "MyApp" preferences, or 0 when none is stored; it is
            // compared against matched users to find the device owner's own entry.
            int userNumber = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);
            foreach (Xamarin.Contacts.Contact contact in contactList)
            {
                ContactListItem item = new ContactListItem();

                item.DisplayName = contact.DisplayName;
                string email = string.Empty;
                string phoneNumber = string.Empty;
                // Only the first email and the first phone of a contact are used.
                if (contact.Emails.Any())
                {
                    email = contact.Emails.FirstOrDefault().Address;
                    item.Email = email;
                }

                if (contact.Phones.Any())
                {
                    phoneNumber = contact.Phones.FirstOrDefault().Number;
                    item.PhoneNumber = phoneNumber;
                }

                bool isVelsavoUser;
                FriendshipStatus friendStatus = FriendshipStatus.NoAgreement;
                RelationshipStatus recepintStatus = null;
                UserInfo theUser;
                // A contact counts as a user only when its first email is a key in the lookup.
                isVelsavoUser = userLookup.TryGetValue(email, out theUser);
                item.IsVelsavoUser = isVelsavoUser;

                if (isVelsavoUser)
                {
                    // statuses must hold an entry for every matched user's number; the Dictionary
                    // indexer throws KeyNotFoundException otherwise.
                    recepintStatus = userStatuses[theUser.userNumber];
                    item.InviteeUserNumber = theUser.userNumber;

                    friendStatus = recepintStatus.friendshipStatusValue;
                }

                // The add button is hidden for every contact.
                item.AddButtonShown = false;

                if (isVelsavoUser)
                {
                    // The stored user's own contact stays in the list but gets no buttons at all.
                    if (userNumber == theUser.userNumber)
                    {
                        item.FanButtonShown = false;
                        item.FriendButtonShown = false;
                        item.InviteButtonShown = false;
                        list.Add(item);
                        continue;
                    }
                    // Other users get friend and fan buttons, carrying their friendship status and
                    // whether the viewer already follows them, instead of an invite button.
                    item.FriendButtonShown = true;
                    item.FanButtonShown = true;
                    item.InviteButtonShown = false;
                    item.friendshipStatus = friendStatus;
                    item.FanCheckShown = recepintStatus.followedByVisitor;
                }
                else
                {
                    // Contacts who are not users get only the invite button.
                    item.FriendButtonShown = false;
                    item.FanButtonShown = false;
                    item.InviteButtonShown = true;
                }

                list.Add(item);
            }

            return list;
        }
    }


    /// <summary>
    /// Settings list adapter.
    /// </summary>
    public class SettingsListAdapter : BaseAdapter<string>
    {
        /// <summary>
        /// Count and the indexer both read this array directly, so the rows follow its length and
        /// order.
        /// </summary>
        private readonly string[] settings;
        private readonly Activity context;

        /// <summary>
        /// Initializes a new instance of the <see cref="Velsavo.NewAndroidApp.SettingsListAdapter"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="settings">Settings.</param>
        public SettingsListAdapter(Activity context, string[] settings) : base()
        {
            this.settings = settings;
            this.context = context;
        }

        /// <summary>
        /// The position doubles as the row id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override string this[int index]
        {
            get
            {
                return settings[index];
            }
        }
        public override int Count
        {
            get
            {
                return settings.Length;
            }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            // A new view is inflated and given its click handler only when none is recycled, so a
            // reused row never gets a second handler.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.SettingsListViewItem, null);
                var textView = view.FindViewById<TextView>(Resource.Id.textSetting);

                textView.Click += (sender, e) =>
                {
                    // Only the first row has an action. The row's position is read from the Tag,
                    // which each bind sets, so a reused view acts for the row it now shows.
                    if ((int)textView.Tag == 0)
                    {
                        var intent = new Intent(context, typeof(WebViewActivity)).PutExtra("URL", "http://www.velsavo.com");
                        context.StartActivity(intent);
                    }
                };

            }
            // Text and Tag are set on every call, fresh or reused, which keeps the click handler's
            // Tag check in step with the row shown.
            var settingText = view.FindViewById<TextView>(Resource.Id.textSetting);
            settingText.Text = settings[position];
            settingText.Tag = position;
            return view;
        }

    }

    /// <summary>
    /// Parcelable user info.
    /// </summary>
    public class ParcelableUserInfo
    {
    }
}
