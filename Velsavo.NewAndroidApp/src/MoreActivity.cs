/*
 * Shows the More menu screen: a custom action bar with four clickable icon shortcuts, and a page
 * of buttons that each open another activity or a web page. OnCreate builds the action bar, loads
 * the layout, awaits the web links from WebDataRequest into linkResult, and only then wires the
 * body buttons. Until that fetch returns, those buttons have no click handlers. Most numbered
 * handlers pass one URL from linkResult to WebViewActivity and do nothing while linkResult is
 * null; the rest open fixed pages, native screens or the cash-out URL held in preferences.
 * Sign-out clears the stored login state and, when MainActivity.FirstWebViewLoad is set, the
 * shared web view cache and cookies, then restarts at the sign-in screen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Preferences;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Portrait is locked. With SingleTop, a launch while this activity is already on top reuses
	/// the instance, so OnCreate and its SurgeEarnings extra read do not run again for that launch.
	/// </summary>
	[Activity(Label = "MoreActivity", Theme = "@style/Theme.TrustFlowNavigation", ScreenOrientation = ScreenOrientation.Portrait,LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]			
	public class MoreActivity : Activity
	{
		/// <summary>
		/// Read once from the launching intent's SurgeEarnings extra, which defaults to false. It
		/// is only touched again in BtnSpeakSuccessCoach_Click, which resets it to false.
		/// </summary>
		private bool isFromSurgeEarning;

		/// <summary>
		/// Fixed page buttons. They are found in OnCreate before the await, but their click
		/// handlers are attached only afterwards, in HandleComponentClickActions.
		/// </summary>
		private Button btnProfile, btnSearch,btnProductListing ,btnSetting,btnSignOut,btnSpeakSuccessCoach;
		/// <summary>
		/// Web links fetched in OnCreate. Every handler that reads it checks for null first, so a
		/// null fetch result, or the value after OnDestroy, turns those clicks into no-ops.
		/// </summary>
		private WebViewLinksResult linkResult;
		/// <summary>
		/// Opened by BtnSetting_Click in MobileProfileWebViewActivity through the URL extra.
		/// </summary>
		static readonly string SETTING_PAGE = "https://profile.velsavo.com/Preferences/Default.aspx";
		/// <summary>
		/// Opened by BtnProductListing_Click when the daily listing limit has not been reached.
		/// </summary>
		static readonly string MRLF_LISTINGFLOW = "https://www.velsavo.com/Provide/CreateListing/CreateType.aspx?ListingFlow=Create";
		/// <summary>
		/// Opened by Handler007 in MobileProfileWebViewActivity.
		/// </summary>
		static readonly string PIT_PAGE = "https://www.velsavo.com/premiumblogs/peopleITrust.aspx";

		/// <summary>
		/// The order matters: the action bar icons get their handlers inside
		/// LoadCustomizeActionbar, before any await. The body buttons get theirs only after the
		/// link fetch completes, because HandleComponentClickActions runs after the await.
		/// </summary>
		protected override async void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Runs before SetContentView. It works only on ActionBar and its own inflated view, so
			// it does not depend on the content layout.
			LoadCustomizeActionbar();
			SetContentView(Resource.Layout.TrustFlowMorePage);
			MainActivity.UpdateCookie();
			// Defaults to false when the launching intent has no SurgeEarnings extra.
			isFromSurgeEarning = Intent.GetBooleanExtra("SurgeEarnings", false);
			btnProfile = FindViewById<Button>(Resource.Id.BtnProfile);
			btnSearch = FindViewById<Button> (Resource.Id.BtnSearch);
			btnProductListing =FindViewById<Button>(Resource.Id.BtnProductListing);
			btnSetting =FindViewById<Button>(Resource.Id.BtnSetting);
			btnSignOut = FindViewById<Button>(Resource.Id.BtnSignOut);
			btnSpeakSuccessCoach = FindViewById<Button>(Resource.Id.BtnSpeakSuccessCoach);
			// Fetches only when linkResult is still null. Control returns to the framework at this
			// await, and the screen stays visible while the request is pending.
			if (linkResult == null) linkResult = await WebDataRequest.GetWebviewLinks();
			// Runs after the await, so a button tapped before the links arrive does nothing.
			HandleComponentClickActions();
		}

		protected override void OnDestroy()
		{
			// The base teardown runs first. The detach and cleanup steps below follow it inside
			// one try block.
			base.OnDestroy();

			try
			{
				// Dropping the link result makes every linkResult-guarded handler a no-op from
				// here on.
				linkResult = null;

				// Detaches the four action bar icon handlers attached in LoadCustomizeActionbar.
				imgCircleOfTrust.Click -= COTHandler;
				imgInboxMessage.Click -= InboxHandler;
				imgInvite.Click -= InviteHandler;
				imgBalance.Click -= BalanceHandler;
				// Detaches the fixed page button handlers attached in HandleComponentClickActions.
				btnProfile.Click -= BtnProfile_Click;
				btnProductListing.Click -= BtnProductListing_Click;
				btnSearch.Click -= BtnSearch_Click;
				btnSetting.Click -= BtnSetting_Click;
				btnSignOut.Click -= BtnSignOut_Click;
				btnSpeakSuccessCoach.Click -= BtnSpeakSuccessCoach_Click;
				// Detaches the numbered button handlers, in the same order they were attached.
				b1.Click -= Handler001;
				b2.Click -= Handler002;
				b3.Click -= Handler003;
				b4.Click -= Handler004;
				b5.Click -= Handler005;
				b6.Click -= Handler006;
				b7.Click -= Handler007;
				b8.Click -= Handler008;
				b9.Click -= Handler009;
				b10.Click -= Handler010;
				b11.Click -= Handler011;
				b12.Click -= Handler012;
				b13.Click -= Handler013;
				b14.Click -= Handler014;
				b15.Click -= Handler015;
				b16.Click -= Handler016;
				b17.Click -= Handler017;
				b18.Click -= Handler018;
				b19.Click -= Handler019;
				b20.Click -= Handler020;
				b21.Click -= Handler021;
				b22.Click -= Handler022;
				b23.Click -= Handler023;
				b24.Click -= Handler024;
				b25.Click -= Handler025;
				b26.Click -= Handler026;
				b27.Click -= Handler027;
				b28.Click -= Handler028;
				b29.Click -= Handler029;
				b30.Click -= Handler030;
				b31.Click -= Handler031;
				b32.Click -= Handler032;
				b33.Click -= Handler033;
				b34.Click -= Handler034;
				b35.Click -= Handler035;
				b36.Click -= Handler036;
				b37.Click -= Handler037;
				b38.Click -= Handler038;
				// Clears every button and icon reference held by the activity.
				b1 = null;
				b2 = null;
				b3 = null;
				b4 = null;
				b5 = null;
				b6 = null;
				b7 = null;
				b8 = null;
				b9 = null;
				b10 = null;
				b11 = null;
				b12 = null;
				b13 = null;
				b14 = null;
				b15 = null;
				b16 = null;
				b17 = null;
				b18 = null;
				b19 = null;
				b20 = null;
				b21 = null;
				b22 = null;
				b23 = null;
				b24 = null;
				b25 = null;
				b26 = null;
				b27 = null;
				b28 = null;
				b29 = null;
				b30 = null;
				b31 = null;
				b32 = null;
				b33 = null;
				b34 = null;
				b35 = null;
				b36 = null;
				b37 = null;
				b38 = null;
				btnProfile = null;
				btnSearch = null;
				btnProductListing = null;
				btnSetting = null;
				btnSignOut = null;
				btnSpeakSuccessCoach = null;
				imgMore = null;
				imgCircleOfTrust = null;
				imgInvite = null;
				imgInboxMessage = null;
				imgBalance = null;
				// Requests a managed garbage collection after the references have been dropped.
				System.GC.Collect();
			}
			catch (Exception)
			{
				//do nothing
			}
		}

		/// <summary>
		/// Checks the daily limit for the List action first. Only a successful check that reports
		/// the limit as reached sends the user to the daily-limit screen. A failed check (Success
		/// false) falls through to the listing flow, the same as a check that is under the limit.
		/// </summary>
		async void BtnProductListing_Click(object sender, EventArgs e)
		{
			DailyLimitHandlerResult checkingDailyLimitResult = await WebDataRequest.GetDailyLimit (RateLimitingActionType.List);

			if (checkingDailyLimitResult.Success && checkingDailyLimitResult.ActionReachLimit) 
			{
				// Passes the action type as an int so the daily-limit screen knows which action
				// hit its limit.
				TrustFlowUtility.RedirectToDailyLimitActivity (this, checkingDailyLimitResult, (int)RateLimitingActionType.List);
			} 
			else 
			{
				// NewTask with ClearTask clears any existing task that would hold the web view
				// before it starts, so Back does not return here.
				StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity))
					.PutExtra("URL", MRLF_LISTINGFLOW).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
			}
		}


		void BtnProfile_Click (object sender, EventArgs e)
		{
			// Opens the native profile screen with default flags, so this screen stays on the back
			// stack.
			StartActivity(typeof(ProfileActivity));
		}

		void BtnSearch_Click (object sender, EventArgs e) 
		{
			StartActivity(typeof(SearchActivity));	
		}

		void BtnSetting_Click (object sender, EventArgs e) 
		{
			// Uses the same web view activity and clearing flags as the listing flow, with the
			// settings page URL.
			StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity))
				.PutExtra("URL",SETTING_PAGE).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
		}

		/// <summary>
		/// The order of steps is required: stored login state is cleared first, then the web view
		/// cache and cookies when the flag calls for it, and only then is the sign-in screen
		/// started.
		/// </summary>
		void BtnSignOut_Click (object sender, EventArgs e) 
		{
			LogOutAccount();
			CheckCache ();
			// SetFlags replaces any flags on the intent. NewTask with ClearTask removes the
			// current task, so Back cannot reach a signed-in screen.
			StartActivity(new Intent (this, typeof (SignInActivity)).SetFlags (ActivityFlags.NewTask | ActivityFlags.ClearTask));
		}

		void BtnSpeakSuccessCoach_Click (object sender, EventArgs e)
		{
			// Does nothing until the link fetch has produced a result, because the coach number
			// comes from linkResult.
			if (linkResult != null)
			{
				if (isFromSurgeEarning)
				{
					isFromSurgeEarning = false;
				}
				Intent intent = new Intent(this, typeof(ComposeMsgActivity));
				intent.PutExtra("SuccessCoachNumber", linkResult.MySuccessCoachNumber);
                // Marks the compose screen as opened from this button, alongside the coach number
                // taken from linkResult.
                intent.PutExtra("IsFromSSC", true);

				StartActivity(intent);
			}
		}


		/// <summary>
		/// Opens the web view with no URL extra and with clearing flags, so the destination decides
		/// what to load.
		/// </summary>
		void COTHandler(object sender, EventArgs e)
		{
			StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity)).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
		}

		void InboxHandler(object sender, EventArgs e)
		{
			// The remaining action bar icons open native screens with default flags, so this
			// screen stays on the back stack.
			StartActivity(new Intent(this, typeof (InboxMessageActivity)));
		}

		void InviteHandler(object sender, EventArgs e)
		{
			StartActivity(new Intent(this, typeof (InviteCoverPageActivity)));
		}

		void BalanceHandler(object sender, EventArgs e)
		{
			StartActivity(new Intent(this, typeof (BalanceActivity)));
		}

		void Handler001 (object sender, EventArgs e)
		{
			// Reads CashOutUrl from the default shared preferences at click time, so it picks up
			// the current value. An empty string is passed when the key is missing. This button is
			// wired only when that value was non-empty in HandleComponentClickActions.
			Intent cashOutIntent = new Intent(this, typeof(GeneralWebViewActivity)).PutExtra("URL",  PreferenceManager.GetDefaultSharedPreferences(this).GetString("CashOutUrl",""));
			StartActivity(cashOutIntent);
		}

		void Handler002 (object sender, EventArgs e)
		{
			StartActivity(new Intent(this, typeof(InviteCoverPageActivity)));
		}

		void Handler003 (object sender, EventArgs e)
		{
			StartActivity(new Intent(this, typeof(NotificationPageActivity)));
		}

		void Handler004 (object sender, EventArgs e)
		{	
			StartActivity(new Intent(this, typeof(FeedbackActivity)));
		}

		void Handler005 (object sender, EventArgs e)
		{
			StartActivity (new Intent (this, typeof(BugReportActivity)));
		}

		void Handler006 (object sender, EventArgs e)
		{
			// The FromMorePage extra tells the location screen it was opened from this menu.
			StartActivity(new Intent(this, typeof(TrustFlowGeoLocationPageActivity)).PutExtra("FromMorePage",true));
		}

		void Handler007 (object sender, EventArgs e)
		{
			// Same flags as the settings page: any existing task is cleared before the web view
			// opens.
			StartActivity(new Intent(this, typeof(MobileProfileWebViewActivity))
				.PutExtra("URL",PIT_PAGE).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
		}

		void Handler008 (object sender, EventArgs e)
		{
			// From here, each numbered handler opens WebViewActivity with one linkResult property
			// as its URL extra, and only when linkResult is non-null. Unlike the
			// MobileProfileWebViewActivity launches, these add no clearing flags, so Back returns
			// to this screen.
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.WhatsNew);
				StartActivity(intent);
			}
		}

		void Handler009 (object sender, EventArgs e)
		{
			// Opens the password screen directly, with no link lookup.
			Intent passwordIntent = new Intent(this, typeof (ChooseAPasswordInMoreFrag));
			StartActivity(passwordIntent);
		}

		void Handler010 (object sender, EventArgs e)
		{
			// StartActivity(Type) starts the activity with default flags.
			StartActivity(typeof(NewsFeedActivity));
		}

		void Handler011(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.GetMorePower);
				StartActivity(intent);
			}
		}

		void Handler012(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.Fans);
				StartActivity(intent);
			}
		}

		void Handler013(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.Friends);
				StartActivity(intent);
			}
		}

		void Handler014(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.ViewCommunities);
				StartActivity(intent);
			}
		}

		void Handler015(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.ViewLeaderBoard);
				StartActivity(intent);
			}
		}

		void Handler016(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.LearningCenter);
				StartActivity(intent);
			}
		}

		void Handler017(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.Blog);
				StartActivity(intent);
			}
		}

		void Handler018(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.MyBlogs);
				StartActivity(intent);
			}
		}

		void Handler019(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.NewPost);
				StartActivity(intent);
			}
		}

		void Handler020(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.NewBlog);
				StartActivity(intent);
			}
		}

		void Handler021(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.ImportBlog);
				StartActivity(intent);
			}
		}

		void Handler022(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.NeedIdeas);
				StartActivity(intent);
			}
		}

		void Handler023(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.ForSale);
				StartActivity(intent);
			}
		}

		void Handler024(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.IveBid);
				StartActivity(intent);
			}
		}

		void Handler025(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.IveBought);
				StartActivity(intent);
			}
		}

		void Handler026(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.ImSelling);
				StartActivity(intent);
			}
		}

		void Handler027(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.IveSold);
				StartActivity(intent);
			}
		}

		void Handler028(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.ImSponsoring);
				StartActivity(intent);
			}
		}

		void Handler029(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.IveSponsored);
				StartActivity(intent);
			}
		}

		void Handler030(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.Advertise);
				StartActivity(intent);
			}
		}

		void Handler031(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.MyAds);
				StartActivity(intent);
			}
		}

		void Handler032(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.MyAdCampaigns);
				StartActivity(intent);
			}
		}

		void Handler033(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.MyAdCredits);
				StartActivity(intent);
			}
		}

		void Handler034(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.MyCoach);
				StartActivity(intent);
			}
		}

		void Handler035(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.MyClients);
				StartActivity(intent);
			}
		}

		void Handler036(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.SCBlog);
				StartActivity(intent);
			}
		}

		void Handler037(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.SupportTickets);
				StartActivity(intent);
			}
		}

		void Handler038(object sender, EventArgs e)
		{
			if (linkResult != null)
			{
				Intent intent = new Intent(this, typeof (WebViewActivity));
				intent.PutExtra("URL", linkResult.MyPowerTeam);
				StartActivity(intent);
			}
		}

		/// <summary>
		/// Finishes the activity explicitly after the default back handling.
		/// </summary>
		public override void OnBackPressed()
		{
			base.OnBackPressed ();
			this.Finish ();
		}

		//Log out account
		public static void LogOutAccount()
		{
			// Login state lives in the private MyApp preferences. That store is separate from the
			// default preferences that hold CashOutUrl.
			var prefs = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
			//save user number
			int userNumber = prefs.GetInt("UserNumber", 0);
			// The user number and device token are read before anything is cleared, because
			// UserNumber is removed below and the token upload needs it. Missing keys give 0 and
			// an empty string.
			string deviceToken = prefs.GetString("DeviceToken", "");

			//Clear User Info
			TrustFlowUserInfoDownloader.Clear();

			//Reset device token
			Utilities.UploadDeviceToken(Utilities.UploadDeviceTokenAction.Logout, deviceToken, "", userNumber);

			// SignedIn is set to false rather than removed. DeviceToken is left in place, while
			// UserNumber, FormCode and WELCOMEPAGE are removed.
			var editor = prefs.Edit();

			editor.PutBoolean("SignedIn", false);
			editor.Remove("UserNumber");
			editor.Remove("FormCode");
			editor.Remove ("WELCOMEPAGE");

			// Apply updates the in-memory preferences at once and writes them to disk in the
			// background.
			editor.Apply();
		}

		/// <summary>
		/// Acts only when MainActivity.FirstWebViewLoad is true, and clears that flag first. When
		/// the flag is false, the web view and cookies are left untouched.
		/// </summary>
		void CheckCache()
		{
			if (MainActivity.FirstWebViewLoad)
			{
				MainActivity.FirstWebViewLoad = false;
				// The shared web view may not exist yet. ClearCache(true) also removes disk-cached
				// files.
				if (MainActivity.MobileCOTWebView != null)
				{
					MainActivity.MobileCOTWebView.ClearCache (true);
					MainActivity.MobileCOTWebView.ClearHistory ();
				}
				// Cookies are cleared whenever the flag was set, even if there was no web view to
				// clear.
				Utilities.ClearCookies (this);
			}
		}


		/// <summary>
		/// These fields are set in LoadCustomizeActionbar. The icon references are also cleared in
		/// OnDestroy.
		/// </summary>
		Android.Views.LayoutInflater inflator;
		Android.Views.View actionBarView;
		Android.Widget.TextView txtBack;
		Android.Widget.TextView txtNext;
		ImageView imgCircleOfTrust,imgInboxMessage,imgInvite,imgBalance,imgMore;

		//Set up custom action bar
		void LoadCustomizeActionbar()
		{
			// Replaces the default home icon and title with a custom view that fills the action
			// bar.
			ActionBar.SetDisplayShowCustomEnabled(true);
			ActionBar.SetDisplayShowHomeEnabled(false);
			ActionBar.SetDisplayShowTitleEnabled(false);

			// Uses the application context's inflater. The view is inflated with no parent, so the
			// LayoutParams below decide its size.
			inflator = (Android.Views.LayoutInflater)ApplicationContext.GetSystemService(Context.LayoutInflaterService);

			actionBarView = inflator.Inflate(Resource.Layout.CustomizedActionBar, null);

			Android.App.ActionBar.LayoutParams layout = new Android.App.ActionBar.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);

			ActionBar.SetCustomView(actionBarView, layout);

			txtBack = actionBarView.FindViewById<Android.Widget.TextView>(Resource.Id.TxtBack);
			txtNext = actionBarView.FindViewById<Android.Widget.TextView>(Resource.Id.TxtNext);
			imgCircleOfTrust = actionBarView.FindViewById<ImageView>(Resource.Id.imgCircleOfTrust);
			imgInboxMessage = actionBarView.FindViewById<ImageView>(Resource.Id.imgInboxMessage);
			imgInvite = actionBarView.FindViewById<ImageView>(Resource.Id.imgInvite);
			imgBalance = actionBarView.FindViewById<ImageView>(Resource.Id.imgBalance);
			imgMore = actionBarView.FindViewById<ImageView>(Resource.Id.imgMore);

			// Only four icons get click handlers. imgMore only has its image changed, and tapping
			// it does nothing.
			imgCircleOfTrust.Click += COTHandler;
			imgInboxMessage.Click += InboxHandler;
			imgInvite.Click += InviteHandler;
			imgBalance.Click += BalanceHandler;

			imgMore.SetImageDrawable(Android.Support.V4.Content.ContextCompat.GetDrawable(this, Resource.Drawable.MoreGreen));
			// Invisible hides the text but keeps its space in the custom bar's layout.
			txtNext.Visibility = ViewStates.Invisible;

			// The back text reads Close on this screen.
			txtBack.SetText(Resource.String.Close);
		}

		/// <summary>
		/// Runs once per OnCreate, after the link fetch. The CashOutUrl check reads the default
		/// shared preferences at that moment.
		/// </summary>
		void HandleComponentClickActions()
		{	
			//Profile Tab
			btnProfile.Click += BtnProfile_Click;

			//Product Listing Tab
			btnProductListing.Click += BtnProductListing_Click;

			//Search Tab
			btnSearch.Click +=  BtnSearch_Click;

			//Setting Tab
			btnSetting.Click += BtnSetting_Click;

			//SignOut tab
			btnSignOut.Click +=  BtnSignOut_Click;

			btnSpeakSuccessCoach.Click += BtnSpeakSuccessCoach_Click;

			// The divider and the cash-out button are shown, and b1 is assigned and wired, only
			// when a cash-out URL is stored. Otherwise b1 stays null.
			if (!string.IsNullOrEmpty (PreferenceManager.GetDefaultSharedPreferences (this).GetString ("CashOutUrl", ""))) {
				FindViewById<View> (Resource.Id.cashOutLayoutDivider).Visibility = ViewStates.Visible;
				FindViewById<Button> (Resource.Id.cashOutBtn).Visibility = ViewStates.Visible;

				b1 = FindViewById<Button> (Resource.Id.cashOutBtn);
				b1.Click += Handler001;
			}

			// Each button from b2 to b38 is found by its matching id and wired to the handler with
			// the same number.
			b2 = FindViewById<Button> (Resource.Id.b002);
			b2.Click += Handler002;

			b3	 = FindViewById<Button> (Resource.Id.b003);
			b3.Click += Handler003;

			b4 = FindViewById<Button> (Resource.Id.b004);
			b4.Click += Handler004;

			b5 = FindViewById<Button> (Resource.Id.b005);
			b5.Click += Handler005;

			b6 = FindViewById<Button> (Resource.Id.b006);
			b6.Click += Handler006;

			b7 = FindViewById<Button> (Resource.Id.b007);
			b7.Click += Handler007;

			b8 = FindViewById<Button> (Resource.Id.b008);
			b8.Click += Handler008;

			b9 = FindViewById<Button> (Resource.Id.b009);
			b9.Click += Handler009;

			b10 = FindViewById<Button> (Resource.Id.b010);
			b10.Click += Handler010;

			b11 = FindViewById<Button> (Resource.Id.b011);
			b11.Click += Handler011;

			b12 = FindViewById<Button> (Resource.Id.b012);
			b12.Click += Handler012;

			b13 = FindViewById<Button> (Resource.Id.b013);
			b13.Click += Handler013;

			b14 = FindViewById<Button> (Resource.Id.b014);
			b14.Click += Handler014;

			b15 = FindViewById<Button> (Resource.Id.b015);
			b15.Click += Handler015;

			b16 = FindViewById<Button> (Resource.Id.b016);
			b16.Click += Handler016;

			b17 = FindViewById<Button> (Resource.Id.b017);
			b17.Click += Handler017;

			b18 = FindViewById<Button> (Resource.Id.b018);
			b18.Click += Handler018;

			b19 = FindViewById<Button> (Resource.Id.b019);
			b19.Click += Handler019;

			b20 = FindViewById<Button> (Resource.Id.b020);
			b20.Click += Handler020;

			b21 = FindViewById<Button> (Resource.Id.b021);
			b21.Click += Handler021;

			b22 = FindViewById<Button> (Resource.Id.b022);
			b22.Click += Handler022;

			b23 = FindViewById<Button> (Resource.Id.b023);
			b23.Click += Handler023;

			b24 = FindViewById<Button> (Resource.Id.b024);
			b24.Click += Handler024;

			b25 = FindViewById<Button> (Resource.Id.b025);
			b25.Click += Handler025;

			b26 = FindViewById<Button> (Resource.Id.b026);
			b26.Click += Handler026;

			b27 = FindViewById<Button> (Resource.Id.b027);
			b27.Click += Handler027;

			b28 = FindViewById<Button> (Resource.Id.b028);
			b28.Click += Handler028;

			b29 = FindViewById<Button> (Resource.Id.b029);
			b29.Click += Handler029;

			b30 = FindViewById<Button> (Resource.Id.b030);
			b30.Click += Handler030;

			b31= FindViewById<Button> (Resource.Id.b031);
			b31.Click += Handler031;

			b32 = FindViewById<Button> (Resource.Id.b032);
			b32.Click += Handler032;

			b33 = FindViewById<Button> (Resource.Id.b033);
			b33.Click += Handler033;

			b34 = FindViewById<Button> (Resource.Id.b034);
			b34.Click += Handler034;

			b35 = FindViewById<Button> (Resource.Id.b035);
			b35.Click += Handler035;

			b36 = FindViewById<Button> (Resource.Id.b036);
			b36.Click += Handler036;

			b37 = FindViewById<Button> (Resource.Id.b037);
			b37.Click += Handler037;

			b38 = FindViewById<Button> (Resource.Id.b038);
			b38.Click += Handler038;
		}

		/// <summary>
		/// Assigned in HandleComponentClickActions and cleared in OnDestroy. b1 is assigned only
		/// when a cash-out URL is stored.
		/// </summary>
		private Button b1, b2, b3, b4, b5, b6, b7, b8, b9, b10, b11, b12, b13, b14,
		b15, b16, b17, b18, b19, b20, b21, b22, b23, b24, b25, b26, b27, b28, b29,
		b30, b31, b32, b33, b34, b35, b36, b37, b38;
	}

}
