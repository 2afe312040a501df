/*
 * Shows the user's bank balance and transaction list, fetched asynchronously from WebDataRequest
 * and fetched again on pull-to-refresh, under a custom action bar whose icons open other screens.
 * OnCreate builds the action bar, inflates the layout, binds the views, starts the first load and
 * wires click handlers that read the cached balanceResult. LoadBalanceInfo fills balanceResult and
 * then historyResult across two awaits. OnDestroy nulls the view fields, and the load checks them
 * after each await, so a response that arrives after the activity is destroyed is dropped.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

using static Android.Support.V4.Widget.SwipeRefreshLayout;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// SingleTop means a launch while this activity is already on top reuses it instead of stacking
	/// a second copy.
	/// </summary>
	[Activity (Label = "BalanceActivity", Theme="@style/Theme.TrustFlowNavigation", ScreenOrientation=ScreenOrientation.Portrait,
		LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
	public class BalanceActivity : Activity
	{
		Button invisibleButton;
		ListView transactionListView;
		TextView balanceAmountTextView;
		SwipeRefreshLayout balanceRefresher;
		/// <summary>
		/// Last balance response; it stays null until the first load finishes, so the click
		/// handlers must check it.
		/// </summary>
		BankBalanceSummaryHandlerResult balanceResult;
		Button btnCashOut;

		View actionBarView;
		TextView txtBack;
		TextView txtNext;
		ImageView imgCircleOfTrust;
		ImageView imgInboxMessage;
		ImageView imgInvite;
		ImageView imgBalance;
		ImageView imgMore;
		LayoutInflater inflator;
		TransactionAdapter adapter;
		BankTransactionHistoryHandlerResult historyResult;
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// This assigns the action bar image fields that OnDestroy later unsubscribes, so it
			// has to run on every create.
			LoadCustomizeActionbar ();

			// Create your application here
			SetContentView (Resource.Layout.BalanceAccount);

			balanceAmountTextView = FindViewById<TextView> (Resource.Id.balance_Amount);

			invisibleButton = FindViewById<Button> (Resource.Id.balanceClickable);

			transactionListView = FindViewById<ListView> (Resource.Id.BalanceTransactionList);

			balanceRefresher = FindViewById<SwipeRefreshLayout> (Resource.Id.pullToRefresh);

			btnCashOut = FindViewById<Button> (Resource.Id.btnCashOut);

			// Not awaited: the layout appears at once, and the views fill in as each request
			// completes.
			LoadBalanceInfo ();

			// Tapping the balance area opens the detail screen, passing the change-info flag only
			// if a balance has already loaded.
			invisibleButton.Click += (c, e) => 
			{
				var intent = new Intent(this, typeof(BalanceDetailActivity));

				if(balanceResult != null)
				{
					intent.PutExtra("showBalanceChangeInfo", balanceResult.showBalanceChangeInfo);
				}

				this.StartActivity(intent);
			};

			btnCashOut.Click += (sender, e) => {

				// Before the first load, or when the server gives no cash-out URL, the tap does
				// nothing; LoadBalanceInfo also hides the button in that case.
				if (balanceResult != null && !String.IsNullOrEmpty(balanceResult.CashOutUrl))
				{
					new RetrieveRegistrationTask (this).Execute ();
					var webIntent = new Intent(this, typeof(PushNotificationWebViewActivity));
					webIntent.PutExtra("initialURL", balanceResult.CashOutUrl);
					this.StartActivity(webIntent);
				}
			};

			// Each pull reruns the full load, and the spinner is cleared at the end of
			// LoadBalanceInfo.
			balanceRefresher.Refresh += (sender, e) => 
			{
				LoadBalanceInfo();
			};

		}

		public override void OnBackPressed ()
		{
			base.OnBackPressed ();

			this.Finish ();
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			invisibleButton = null;

			transactionListView = null;

			balanceAmountTextView = null;

			balanceRefresher = null;

			balanceResult = null;

			btnCashOut = null;

			actionBarView = null;

			txtBack = null;

			txtNext = null;

			// Detaches the handlers attached in LoadCustomizeActionbar so the image views stop
			// referring to this activity.
			imgCircleOfTrust.Click -= COTHandler;

			imgInboxMessage.Click -= InboxHandler;

			imgInvite.Click -= InviteHandler;

			imgMore.Click -= MoreHandler;

			imgCircleOfTrust = null;

			imgInboxMessage = null;

			imgInvite = null;

			imgBalance = null;

			imgMore = null;

			historyResult = null;

			inflator = null;

			adapter = null;

			GC.Collect ();
		}

		/// <summary>
		/// As async void, callers cannot await it or catch its exceptions; results go straight into
		/// the views.
		/// </summary>
		public async void LoadBalanceInfo()
		{
			balanceResult = await WebDataRequest.GetBalance ();

			// OnDestroy nulls this field, so a response arriving after destroy stops here;
			// btnCashOut is nulled at the same time, so it needs no separate check.
			if (balanceAmountTextView == null) {
				return;
			}
		
			if (balanceResult != null && !String.IsNullOrEmpty(balanceResult.CashOutUrl)) {
				// For example, 1234.5 shows as $1,234.50 under a culture with comma grouping and a
				// dot decimal.
				balanceAmountTextView.Text = "$" + balanceResult.totalBalance.ToString ("n2");
				ISharedPreferences pref = PreferenceManager.GetDefaultSharedPreferences (this);
				var prefEditor = pref.Edit ();
				// The URL is written to the default shared preferences so it persists after this
				// activity is gone.
				prefEditor.PutString ("CashOutUrl", balanceResult.CashOutUrl);
				prefEditor.Apply ();
				btnCashOut.Visibility = ViewStates.Visible;
			} else {
				// The balance text keeps its previous value in this case.
				btnCashOut.Visibility = ViewStates.Gone;
			}

			historyResult = await WebDataRequest.GetBankTransactionHistory ();

			// A second check after an await, because the activity may be destroyed during the
			// history request.
			if (transactionListView == null) {
				return;
			}
		
			// A null history leaves the old adapter and list in place.
			if (historyResult != null) {
				adapter = new TransactionAdapter (this, historyResult); 
				transactionListView.Adapter = adapter;
			} 

			// Stops the pull-to-refresh spinner once both results have been handled.
			if (balanceRefresher != null) {
				balanceRefresher.Refreshing = false;
			}
		}

		void LoadCustomizeActionbar()
		{
			ActionBar.SetDisplayShowCustomEnabled (true);

			ActionBar.SetDisplayShowHomeEnabled (false);

			ActionBar.SetDisplayShowTitleEnabled (false);

			// The inflater comes from the application context, and actionBarView is inflated with
			// no parent; the MatchParent params below make it fill the bar.
			var customView = this.ApplicationContext.GetSystemService (Context.LayoutInflaterService);

			inflator = (LayoutInflater)customView;

			actionBarView = inflator.Inflate(Resource.Layout.ActionBar, null);

			var customActionBar = new ActionBar.LayoutParams (ActionBar.LayoutParams.MatchParent, 
				ActionBar.LayoutParams.MatchParent);

			ActionBar.SetCustomView (actionBarView, customActionBar);

			txtBack = actionBarView.FindViewById<TextView> (Resource.Id.txtBack);
			txtNext = actionBarView.FindViewById<TextView> (Resource.Id.txtNext);

			imgCircleOfTrust = actionBarView.FindViewById<ImageView> (Resource.Id.imgCOT);
			imgInboxMessage = actionBarView.FindViewById<ImageView> (Resource.Id.imgInboxMessage);
			imgInvite = actionBarView.FindViewById<ImageView> (Resource.Id.imgInvite);
			imgBalance = actionBarView.FindViewById<ImageView> (Resource.Id.imgBalance);
			imgMore = actionBarView.FindViewById<ImageView> (Resource.Id.imgMore);

			imgCircleOfTrust.Click += COTHandler;

			imgInboxMessage.Click += InboxHandler;

			imgInvite.Click += InviteHandler;

			imgMore.Click += MoreHandler;

			// Highlights the balance icon to mark this screen as current; it gets no click
			// handler, so tapping it does nothing.
			imgBalance.SetImageDrawable (ContextCompat.GetDrawable (this, Resource.Drawable.BalanceSelect));

			txtNext.Visibility = ViewStates.Invisible;

			txtBack.SetText (Resource.String.CircleOfTrust);
		}

		private void COTHandler(object sender, EventArgs e){

			var intent = new Intent(this, typeof(MobileProfileWebViewActivity));

			// NewTask with ClearTask discards the current task, including this activity, so the
			// profile screen starts as the new root and back does not return here.
			intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);	

			this.StartActivity(intent);
		}	

		private void InboxHandler(object sender, EventArgs e)
		{
			var intent = new Intent(this, typeof(InboxMessageActivity));

			this.StartActivity(intent);
		}	

		private void InviteHandler(object sender, EventArgs e)
		{
			this.StartActivity(typeof(InviteCoverPageActivity));
		}	

		private void MoreHandler(object sender, EventArgs e)
		{
			this.StartActivity(typeof(MoreActivity));
		}	
	}
}
