/*
 * Shows the "Give $20, Get $20" invite cover screen with a custom action bar and leads the user
 * into choosing contacts. OnCreate builds the action bar, fills the texts, bolds the lead phrase
 * of three messages with spans, and wires two click handlers. On API 23 and up, choosing contacts
 * first checks the ReadContacts runtime permission. When that permission is missing, the answer
 * arrives in OnRequestPermissionsResult, which continues to the same GoToInviteActivity step or
 * shows a toast. The action bar icons open other screens, and "learn more" opens a post in the
 * profile web view.
 */
namespace Velsavo.NewAndroidApp
{
    using System;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.Net;
    using Android.OS;
    using Android.Runtime;
    using Android.Support.V4.Content;
    using Android.Text;
    using Android.Text.Method;
    using Android.Text.Style;
    using Android.Views;
    using Android.Widget;

    [Activity(
        Label = "InviteCoverPageActivity",
        Theme = "@style/Theme.TrustFlowNavigation",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class InviteCoverPageActivity : Activity
    {
        private static readonly string SEND_MONEY = "Send $20 to friends at no cost to you.";
        private static readonly string GET_MONEY = "You get $20 too per friend for each completed account.";
        private static readonly string PROMO_TEXT = "New: Get up to 100% of the cash outs and earnings they receive!*";
        /// <summary>
        /// The request and its result are matched by this code; OnRequestPermissionsResult ignores
        /// any other code.
        /// </summary>
        private const int RequestPermissionId = 0;
        /// <summary>
        /// One permission is requested, so only the first grant result is checked later.
        /// </summary>
        private readonly string[] ContactPermission = { Android.Manifest.Permission.ReadContacts };
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LoadCustomizeActionbar();
            SetContentView(Resource.Layout.inviteSplashPage);
            FindViewById<TextView>(Resource.Id.actionbarSubtitle).Visibility = ViewStates.Gone;
            FindViewById<TextView>(Resource.Id.topMessage).Text = "Give $20, Get $20";
            FindViewById<TextView>(Resource.Id.invite).Text = "Who do you want to give $20 to?";
            var sendmoney = FindViewById<TextView>(Resource.Id.sendMoney);
            var sendmoneyInBold = new SpannableString(SEND_MONEY);
            // The bold span runs from 0 to 19 characters, covering "Send $20 to friends".
            sendmoneyInBold.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, "Send $50 to friends".Length, SpanTypes.ExclusiveExclusive);
            sendmoney.TextFormatted = sendmoneyInBold;
            sendmoney.MovementMethod = LinkMovementMethod.Instance;

            var getmoney = FindViewById<TextView>(Resource.Id.getMoney);
            var getmoneyInBold = new SpannableString(GET_MONEY);
            // The bold span covers the first 15 characters, "You get $20 too".
            getmoneyInBold.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, "You get $50 too".Length, SpanTypes.ExclusiveExclusive);
            getmoney.TextFormatted = getmoneyInBold;
            getmoney.MovementMethod = LinkMovementMethod.Instance;
            
            var promotext = FindViewById<TextView>(Resource.Id.promo);
            var promotextInBold = new SpannableString(PROMO_TEXT);
            // Only the first 4 characters, "New:", are bold.
            promotextInBold.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, "New:".Length, SpanTypes.ExclusiveExclusive);
            promotext.TextFormatted = promotextInBold;
            promotext.MovementMethod = LinkMovementMethod.Instance;

            var learnmore = FindViewById<TextView>(Resource.Id.learnMore);
            learnmore.Click += this.OnLearnMoreClick;

            var chooseContacts = FindViewById<Button>(Resource.Id.chooseContacts);
            chooseContacts.Click += this.OnChooseContactsClick;
        }

        private void OnLearnMoreClick(object sender, EventArgs e)
        {
            // ClearTop with NewTask reuses an existing profile web view and drops the activities
            // stacked above it.
            this.StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra(@"URL", "http://posts.velsavo.com/6l9k8").AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask));
        }

        private void OnChooseContactsClick(object sender, EventArgs e)
        {
            // Below API 23, permissions are granted at install time, so only newer versions check
            // at runtime. When a request is made, this handler returns and the flow continues only
            // in the permission callback.
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                if (this.CheckSelfPermission(Android.Manifest.Permission.ReadContacts) != Permission.Granted)
                {
                    RequestPermissions(ContactPermission, RequestPermissionId);

                    return;
                }
            }

            GoToInviteActivity();
        }

        private void GoToInviteActivity()
        {
            // The stat is recorded before InviteActivity starts. The reward is passed as the
            // string "20", not as a number.
            InviteFlowStats.RecordInviteFlowStats(
                InviteFlowStatsEnum.InviteSplashPageWith20ChooseSomeContactsButtonClicked);
            this.StartActivity(new Intent(this, typeof(InviteActivity)).PutExtra("Reward", "20"));
        }

        private void LoadCustomizeActionbar()
        {
            ActionBar.SetDisplayShowCustomEnabled(true);
            ActionBar.SetDisplayShowHomeEnabled(false);
            ActionBar.SetDisplayShowTitleEnabled(false);

            var inflator = (LayoutInflater)this.ApplicationContext.GetSystemService(LayoutInflaterService);
            // With a null root, the layout's own root params are dropped; the MatchParent params
            // below set its size instead.
            View view = inflator.Inflate(Resource.Layout.actionbarLayout, null);
            var layout = new ActionBar.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent);
            ActionBar.SetCustomView(view, layout);

            var textBar = view.FindViewById<TextView>(Resource.Id.actionbarTitle);
            var subTextBar = view.FindViewById<TextView>(Resource.Id.actionbarSubtitle);
            var menu1 = view.FindViewById<ImageView>(Resource.Id.Menu1);
            var menu2 = view.FindViewById<ImageView>(Resource.Id.Menu2);
            var menu3 = view.FindViewById<ImageView>(Resource.Id.Menu3);
            var menu4 = view.FindViewById<ImageView>(Resource.Id.Menu4);
            var menu5 = view.FindViewById<ImageView>(Resource.Id.Menu5);

            // Menu1 goes back to the profile web view with the same flags used elsewhere, while
            // the other icons start their screens plainly on top of this one.
            menu1.Click += (sender, e) =>
            {
                this.StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).PutExtra(@"URL", MainActivity.AutoLoginCOTURL).AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask));
            };

            menu2.Click += (sender, e) =>
            {
                this.StartActivity(new Intent(this, typeof(InboxMessageActivity)));
            };

            menu4.Click += (sender, e) =>
            {
                this.StartActivity(new Intent(this, typeof(BalanceActivity)));
            };

            menu5.Click += (sender, e) =>
            {
                this.StartActivity(new Intent(this, typeof(MoreActivity)));
            };

            // Menu3 is given the selected deals drawable and no click handler. Invisible keeps the
            // subtitle's space in the bar, unlike the Gone used in OnCreate.
            menu3.SetImageDrawable(ContextCompat.GetDrawable(this, Resource.Drawable.deals_selected));
            subTextBar.Visibility = ViewStates.Invisible;
            textBar.Text = "Give $20, Get $20";
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == RequestPermissionId)
            {
                // Grant results can be empty when the request is interrupted; that case shows the
                // denial toast as well.
                if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                {
                    GoToInviteActivity();
                }
                else
                {
                    Toast.MakeText(this, "Permission is denied.", ToastLength.Short).Show();
                }
            }
        }
    }
}
