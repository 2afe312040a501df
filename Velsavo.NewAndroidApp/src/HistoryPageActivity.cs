/*
 * Shows a landscape screen of stacked history bars for one destination and lets the user switch
 * between Day, Week, Month, Quarter and Year periods. The destination comes from the launching
 * intent. A spinner selection hides the previous period's bar group, shows the new one, awaits the
 * history from NewsFeedUpdater, and draws each returned data point into a fixed slot through
 * MenipulateBar. MenipulateBar builds one colored Button per power level and attaches a tap popup
 * that lists counts and percentages. The first Day chart and the chart title are loaded from
 * OnWindowFocusChanged, because bar heights scale with the container height measured there and
 * that height is zero before it runs. A single PopupWindow field is shared and replaced on each
 * open, so one detail popup is shown at a time.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using System.Linq;
using System.Net.Http;
using Android.Content;
using Android.Content.PM;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// The activity is locked to landscape, so the chart layout and the popup offsets used below
	/// are computed for that orientation only.
	/// </summary>
	[Activity (Label = "HistoryPageActivity", ScreenOrientation = ScreenOrientation.Landscape)]			
	public class HistoryPageActivity : Activity
	{
		/// <summary>
		/// Shown while a spinner-triggered load is in flight and hidden again once it completes or
		/// fails.
		/// </summary>
		private ProgressBar loadingBar;
		/// <summary>
		/// Key of the period currently selected in the spinner, taken from QuestionKeyList by the
		/// selected position.
		/// </summary>
		private string QuestionKey;
		/// <summary>
		/// Period whose bar group is currently visible; it starts as "Day" so the spinner's first
		/// selection of position 0 does not reload the chart.
		/// </summary>
		private string PreviousQuestionKey;
		/// <summary>
		/// Containers for the four bar groups; Day and Week share one group, so switching between
		/// them reuses the same ten slots.
		/// </summary>
		private LinearLayout dayAndWeekBars;
		private LinearLayout monthBars;
		private LinearLayout quarterBars;
		private LinearLayout yearBars;
		/// <summary>
		/// Containers for the label rows under each bar group; each row is shown and hidden
		/// together with its matching bar group.
		/// </summary>
		private LinearLayout dayAndWeekText;
		private LinearLayout monthText;
		private LinearLayout quarterText;
		private LinearLayout yearText;
		/// <summary>
		/// One slot per drawn period. MenipulateBar fills each slot with colored buttons, and the
		/// slot count caps how many data points each period can show.
		/// </summary>
		private LinearLayout dayAndWeekbar1;
		private LinearLayout dayAndWeekbar2;
		private LinearLayout dayAndWeekbar3;
		private LinearLayout dayAndWeekbar4;
		private LinearLayout dayAndWeekbar5;
		private LinearLayout dayAndWeekbar6;
		private LinearLayout dayAndWeekbar7;
		private LinearLayout dayAndWeekbar8;
		private LinearLayout dayAndWeekbar9;
		private LinearLayout dayAndWeekbar10;
		private LinearLayout monthBar1;
		private LinearLayout monthBar2;
		private LinearLayout monthBar3;
		private LinearLayout monthBar4;
		private LinearLayout monthBar5;
		private LinearLayout monthBar6;
		private LinearLayout monthBar7;
		private LinearLayout monthBar8;
		private LinearLayout monthBar9;
		private LinearLayout quarterBar1;
		private LinearLayout quarterBar2;
		private LinearLayout quarterBar3;
		private LinearLayout quarterBar4;
		private LinearLayout yearBar1;
		private LinearLayout yearBar2;
		private LinearLayout graphBar;

		/// <summary>
		/// Labels under each slot, set from dateTimeFormat with the same index as the bar they
		/// describe.
		/// </summary>
		private TextView dayAndWeekText1;
		private TextView dayAndWeekText2;
		private TextView dayAndWeekText3;
		private TextView dayAndWeekText4;
		private TextView dayAndWeekText5;
		private TextView dayAndWeekText6;
		private TextView dayAndWeekText7;
		private TextView dayAndWeekText8;
		private TextView dayAndWeekText9;
		private TextView dayAndWeekText10;
		private TextView monthText1;
		private TextView monthText2;
		private TextView monthText3;
		private TextView monthText4;
		private TextView monthText5;
		private TextView monthText6;
		private TextView monthText7;
		private TextView monthText8;
		private TextView monthText9;
		private TextView quarterText1;
		private TextView quarterText2;
		private TextView quarterText3;
		private TextView quarterText4;
		private TextView yearText1;
		private TextView yearText2;

		/// <summary>
		/// Most recent history result; it is overwritten on every load and trimmed in place to fit
		/// the slots.
		/// </summary>
		private NetworkActivityHistoryResult historyResult;
		private NewsFeedUpdater updater;
		/// <summary>
		/// Height in pixels of the Day and Week bar container, read on every window focus change;
		/// it sets the full bar height and the popup height.
		/// </summary>
		private int height;
		/// <summary>
		/// Set to true after the first Day load in OnWindowFocusChanged succeeds, so later focus
		/// changes do not load again.
		/// </summary>
		private bool flag;
		/// <summary>
		/// The one detail popup; a tap on a bar dismisses any popup that is showing before it
		/// builds a new one and stores it here.
		/// </summary>
		private PopupWindow pw;
		/// <summary>
		/// Destination passed with the launching intent under REQUESTED_DESTINATION and forwarded
		/// to every history request.
		/// </summary>
		private string reqDest;

		/// <summary>
		/// Binds all views, builds the popup and the spinner, and wires the spinner handler. The
		/// handler, not OnCreate itself, does the awaiting.
		/// </summary>
		protected override async void OnCreate (Bundle bundle)
		{
			// The no-title window feature must be requested before SetContentView adds content, so
			// this call has to stay above it.
			RequestWindowFeature (WindowFeatures.NoTitle);
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.QuestionHistory);
			// This may be null if the intent carries no such extra; it is passed to
			// getNetworkHistory as it stands.
			reqDest = Intent.GetStringExtra ("REQUESTED_DESTINATION");	

			//loadingBar
			loadingBar = FindViewById<ProgressBar> (Resource.Id.cannedQuestionLoadProgressBar);

			//find and set question spinner
			Spinner questionSpinner = FindViewById<Spinner> (Resource.Id.questionSpinner);

			//find bars
			dayAndWeekBars = FindViewById<LinearLayout> (Resource.Id.dayAndWeekBars);
			monthBars = FindViewById<LinearLayout> (Resource.Id.monthBars);
			quarterBars = FindViewById<LinearLayout> (Resource.Id.quarterBars);
			yearBars = FindViewById<LinearLayout> (Resource.Id.yearBars);


			//find Texts
			dayAndWeekText = FindViewById<LinearLayout> (Resource.Id.dayAndWeekText);
			monthText = FindViewById<LinearLayout> (Resource.Id.monthText);
			quarterText = FindViewById<LinearLayout> (Resource.Id.quarterText);
			yearText = FindViewById<LinearLayout> (Resource.Id.yearText);


			//find day and week bars
			dayAndWeekbar1 = FindViewById<LinearLayout> (Resource.Id.dayAndWeekbar1);
			dayAndWeekbar2 = FindViewById<LinearLayout> (Resource.Id.dayAndWeekbar2);
			dayAndWeekbar3 = FindViewById<LinearLayout> (Resource.Id.dayAndWeekbar3);
			dayAndWeekbar4 = FindViewById<LinearLayout> (Resource.Id.dayAndWeekbar4);
			dayAndWeekbar5 = FindViewById<LinearLayout> (Resource.Id.dayAndWeekbar5);
			dayAndWeekbar6 = FindViewById<LinearLayout> (Resource.Id.dayAndWeekbar6);
			dayAndWeekbar7 = FindViewById<LinearLayout> (Resource.Id.dayAndWeekbar7);
			dayAndWeekbar8 = FindViewById<LinearLayout> (Resource.Id.dayAndWeekbar8);
			dayAndWeekbar9 = FindViewById<LinearLayout> (Resource.Id.dayAndWeekbar9);
			dayAndWeekbar10 = FindViewById<LinearLayout> (Resource.Id.dayAndWeekbar10);

			//find month bars
			monthBar1 = FindViewById<LinearLayout> (Resource.Id.monthBar1);
			monthBar2 = FindViewById<LinearLayout> (Resource.Id.monthBar2);
			monthBar3 = FindViewById<LinearLayout> (Resource.Id.monthBar3);
			monthBar4 = FindViewById<LinearLayout> (Resource.Id.monthBar4);
			monthBar5 = FindViewById<LinearLayout> (Resource.Id.monthBar5);
			monthBar6 = FindViewById<LinearLayout> (Resource.Id.monthBar6);
			monthBar7 = FindViewById<LinearLayout> (Resource.Id.monthBar7);
			monthBar8 = FindViewById<LinearLayout> (Resource.Id.monthBar8);
			monthBar9 = FindViewById<LinearLayout> (Resource.Id.monthBar9);

			//find quarter bars
			quarterBar1 = FindViewById<LinearLayout> (Resource.Id.quarterBar1);
			quarterBar2 = FindViewById<LinearLayout> (Resource.Id.quarterBar2);
			quarterBar3 = FindViewById<LinearLayout> (Resource.Id.quarterBar3);
			quarterBar4 = FindViewById<LinearLayout> (Resource.Id.quarterBar4);

			//find year bars
			yearBar1 = FindViewById<LinearLayout> (Resource.Id.yearBar1);
			yearBar2 = FindViewById<LinearLayout> (Resource.Id.yearBar2);


			//day and week
			dayAndWeekText1 = FindViewById<TextView> (Resource.Id.dayAndWeekText1);
			dayAndWeekText2 = FindViewById<TextView> (Resource.Id.dayAndWeekText2);
			dayAndWeekText3 = FindViewById<TextView> (Resource.Id.dayAndWeekText3);
			dayAndWeekText4 = FindViewById<TextView> (Resource.Id.dayAndWeekText4);
			dayAndWeekText5 = FindViewById<TextView> (Resource.Id.dayAndWeekText5);
			dayAndWeekText6 = FindViewById<TextView> (Resource.Id.dayAndWeekText6);
			dayAndWeekText7 = FindViewById<TextView> (Resource.Id.dayAndWeekText7);
			dayAndWeekText8 = FindViewById<TextView> (Resource.Id.dayAndWeekText8);
			dayAndWeekText9 = FindViewById<TextView> (Resource.Id.dayAndWeekText9);
			dayAndWeekText10 = FindViewById<TextView> (Resource.Id.dayAndWeekText10);

			//month
			monthText1 = FindViewById<TextView> (Resource.Id.monthText1);
			monthText2 = FindViewById<TextView> (Resource.Id.monthText2);
			monthText3 = FindViewById<TextView> (Resource.Id.monthText3);
			monthText4 = FindViewById<TextView> (Resource.Id.monthText4);
			monthText5 = FindViewById<TextView> (Resource.Id.monthText5);
			monthText6 = FindViewById<TextView> (Resource.Id.monthText6);
			monthText7 = FindViewById<TextView> (Resource.Id.monthText7);
			monthText8 = FindViewById<TextView> (Resource.Id.monthText8);
			monthText9 = FindViewById<TextView> (Resource.Id.monthText9);

			//quarter
			quarterText1 = FindViewById<TextView> (Resource.Id.quarterText1);
			quarterText2 = FindViewById<TextView> (Resource.Id.quarterText2);
			quarterText3 = FindViewById<TextView> (Resource.Id.quarterText3);
			quarterText4 = FindViewById<TextView> (Resource.Id.quarterText4);

			//year
			yearText1 = FindViewById<TextView> (Resource.Id.yearText1);
			yearText2 = FindViewById<TextView> (Resource.Id.yearText2);


			//reference to graph bar and titleText
			graphBar = FindViewById<LinearLayout> (Resource.Id.GraphBar);

			//back button onclick listener
			FindViewById<Button> (Resource.Id.historyBackButton).Click += (sender, e) => {
				Finish ();
			};

			//initial popWindow to show more information
			LayoutInflater layoutInflaterPopWindow;
			LinearLayout linearLayoutPopWindow;
			// The popup content is inflated with no parent; the popup supplies its own window for
			// the layout.
			layoutInflaterPopWindow = (LayoutInflater)GetSystemService(Context.LayoutInflaterService);
			linearLayoutPopWindow = (LinearLayout)layoutInflaterPopWindow.Inflate(Resource.Layout.LayoutPopWindow, null);
			// Placeholder popup that only exists so pw is never null when OnWindowFocusChanged
			// checks IsShowing. The first bar tap replaces it with a sized one.
			pw = new PopupWindow(linearLayoutPopWindow,
				ViewGroup.LayoutParams.WrapContent,
				ViewGroup.LayoutParams.WrapContent);
			// Touches outside the popup can close it.
			pw.OutsideTouchable = true;


			//initialize data for spinner
			PreviousQuestionKey = "Day";
			String[] questionChoices = new String[]{"Day","Week","Month","Quarter","Year"};
			List<String> questionChoicesList = new List<String>(questionChoices);
            // A separate list of keys indexed like the displayed items, so the handler maps a
            // spinner position to a period key without reading the adapter.
            List<String> QuestionKeyList = new List<String>(questionChoices);

			var dataAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, questionChoicesList);
			// The closed spinner uses the platform simple item layout, while the open dropdown
			// uses the app's own item layout.
			dataAdapter.SetDropDownViewResource(Resource.Layout.CustomSpinnerDropdownItem);
			questionSpinner.Adapter = dataAdapter;

			historyResult = null;
			updater = new NewsFeedUpdater ();

			// Runs on every selection. The loading bar is shown on each call, but a load only
			// happens when the key differs from PreviousQuestionKey.
			questionSpinner.ItemSelected += async (sender, e) => {
				
				// Positions 0 to 4 map to Day, Week, Month, Quarter and Year in that order.
				QuestionKey = QuestionKeyList[e.Position];
				loadingBar.Visibility = ViewStates.Visible;
				try {
				// Selecting the period that is already shown does nothing except toggle the
				// loading bar.
				if (!QuestionKey.Equals (PreviousQuestionKey)) {
					// Only the previous period's group is hidden. Day and Week share a group, so a
					// Day-to-Week switch hides it here and shows it again just below.
					if(PreviousQuestionKey.Equals ("Day") || PreviousQuestionKey.Equals ("Week")) {
						dayAndWeekBars.Visibility = ViewStates.Gone;
						dayAndWeekText.Visibility = ViewStates.Gone;
					}
					else if(PreviousQuestionKey.Equals ("Month")) {
						monthBars.Visibility = ViewStates.Gone;
						monthText.Visibility = ViewStates.Gone;
					}
					else if(PreviousQuestionKey.Equals ("Quarter")) {
						quarterBars.Visibility = ViewStates.Gone;
						quarterText.Visibility = ViewStates.Gone;
					}
					else if(PreviousQuestionKey.Equals ("Year")) {
						yearBars.Visibility = ViewStates.Gone;
						yearText.Visibility = ViewStates.Gone;
					}

					// The key is updated before the await. If the request fails, the new group
					// stays visible with its old contents, and choosing the same period again will
					// not retry.
					PreviousQuestionKey = QuestionKey;

					if (QuestionKey.Equals ("Day")) {
						dayAndWeekBars.Visibility = ViewStates.Visible;
						dayAndWeekText.Visibility = ViewStates.Visible;
						// If the request throws or returns null, the rest of this branch is skipped
						// and the loading bar is hidden.
						historyResult = await updater.getNetworkHistory (reqDest, "Day", MainActivity.authentication);
						// Slots are cleared after the await, not before, so the old bars stay on
						// screen while the request is pending. Clearing also empties slots that a
						// shorter result would not overwrite.
						clearDayAndWeekSlots ();

						// With a result of 14 points, four are removed from the front, and points
						// 4 to 13 land in slots 1 to 10.
						while (historyResult.aggregatedDataPoints.Count > 10) {
							historyResult.aggregatedDataPoints.RemoveAt (0);
						}
						// The switch maps list index i to slot i+1; each case is the same draw
						// call aimed at a different slot and label. An index past the last case is
						// never reached, because the list was trimmed first.
						for (int i = 0; i < historyResult.aggregatedDataPoints.Count; i++) {
							switch (i) {
							case 0:
								// The long title goes into the bar's popup description, while the
								// short two-line form goes under the bar.
								MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar1, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText1.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 1:
								MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar2, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText2.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 2:
								MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar3, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText3.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 3:
								MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar4, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText4.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 4:
								MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar5, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText5.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 5:
								MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar6, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText6.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 6:
								MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar7, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText7.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 7:
								MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar8, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText8.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 8:
								MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar9, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText9.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 9:
								MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar10, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText10.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							}

						}
					} else if (QuestionKey.Equals ("Week")) {
						dayAndWeekBars.Visibility = ViewStates.Visible;
						dayAndWeekText.Visibility = ViewStates.Visible;
						// The same flow as Day, but with Week formatting. The bar title reads
						// "Week of" followed by the start date of that week's data point.
						historyResult = await updater.getNetworkHistory (reqDest, "Week", MainActivity.authentication);
						clearDayAndWeekSlots ();
						while (historyResult.aggregatedDataPoints.Count > 10) {
							historyResult.aggregatedDataPoints.RemoveAt (0);
						}
						for (int i = 0; i < historyResult.aggregatedDataPoints.Count; i++) {
							switch (i) {
							case 0:
								MenipulateBar (dateTimeFormatForTitle (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar1, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText1.Text = dateTimeFormat (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 1:
								MenipulateBar (dateTimeFormatForTitle (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar2, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText2.Text = dateTimeFormat (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 2:
								MenipulateBar (dateTimeFormatForTitle (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar3, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText3.Text = dateTimeFormat (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 3:
								MenipulateBar (dateTimeFormatForTitle (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar4, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText4.Text = dateTimeFormat (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 4:
								MenipulateBar (dateTimeFormatForTitle (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar5, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText5.Text = dateTimeFormat (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 5:
								MenipulateBar (dateTimeFormatForTitle (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar6, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText6.Text = dateTimeFormat (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 6:
								MenipulateBar (dateTimeFormatForTitle (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar7, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText7.Text = dateTimeFormat (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 7:
								MenipulateBar (dateTimeFormatForTitle (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar8, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText8.Text = dateTimeFormat (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 8:
								MenipulateBar (dateTimeFormatForTitle (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar9, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText9.Text = dateTimeFormat (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 9:
								MenipulateBar (dateTimeFormatForTitle (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar10, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.dayAndWeekText10.Text = dateTimeFormat (null, "Week", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							}
						}
					} else if (QuestionKey.Equals ("Month")) {
						monthBars.Visibility = ViewStates.Visible;
						monthText.Visibility = ViewStates.Visible;
						historyResult = await updater.getNetworkHistory (reqDest, "Month", MainActivity.authentication);
						// Month has nine slots. Unlike Day and Week, these slots are not cleared
						// before redrawing, so a shorter result leaves older months in the unused
						// slots.
						while (historyResult.aggregatedDataPoints.Count > 9) {
							historyResult.aggregatedDataPoints.RemoveAt (0);
						}
						for (int i = 0; i < historyResult.aggregatedDataPoints.Count; i++) {
							switch (i) {
							case 0:
								MenipulateBar (dateTimeFormatForTitle (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC), monthBar1, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.monthText1.Text = dateTimeFormat (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 1:
								MenipulateBar (dateTimeFormatForTitle (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC), monthBar2, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.monthText2.Text = dateTimeFormat (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 2:
								MenipulateBar (dateTimeFormatForTitle (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC), monthBar3, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.monthText3.Text = dateTimeFormat (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 3:
								MenipulateBar (dateTimeFormatForTitle (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC), monthBar4, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.monthText4.Text = dateTimeFormat (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 4:
								MenipulateBar (dateTimeFormatForTitle (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC), monthBar5, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.monthText5.Text = dateTimeFormat (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 5:
								MenipulateBar (dateTimeFormatForTitle (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC), monthBar6, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.monthText6.Text = dateTimeFormat (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 6:
								MenipulateBar (dateTimeFormatForTitle (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC), monthBar7, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.monthText7.Text = dateTimeFormat (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 7:
								MenipulateBar (dateTimeFormatForTitle (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC), monthBar8, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.monthText8.Text = dateTimeFormat (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 8:
								MenipulateBar (dateTimeFormatForTitle (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC), monthBar9, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.monthText9.Text = dateTimeFormat (null, "Month", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							}
						}
					} else if (QuestionKey.Equals ("Quarter")) {
						quarterBars.Visibility = ViewStates.Visible;
						quarterText.Visibility = ViewStates.Visible;
						// Quarter and Year keep the same trim-then-fill pattern, with four and two
						// slots.
						historyResult = await updater.getNetworkHistory (reqDest, "Quarter", MainActivity.authentication);
						while (historyResult.aggregatedDataPoints.Count > 4) {
							historyResult.aggregatedDataPoints.RemoveAt (0);
						}
						for (int i = 0; i < historyResult.aggregatedDataPoints.Count; i++) {
							switch (i) {
							case 0:
								// The quarter name comes from the slot position through the
								// Qquarter1 to Qquarter4 strings, not from the data point's date.
								// Only the year is taken from BeginDateUTC.
								MenipulateBar (dateTimeFormatForTitle (this.Resources.GetString (Resource.String.Qquarter1), "Quarter", historyResult.aggregatedDataPoints [i].BeginDateUTC), quarterBar1, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.quarterText1.Text = dateTimeFormat (this.Resources.GetString (Resource.String.Qquarter1), "Quarter", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 1:
								MenipulateBar (dateTimeFormatForTitle (this.Resources.GetString (Resource.String.Qquarter2), "Quarter", historyResult.aggregatedDataPoints [i].BeginDateUTC), quarterBar2, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.quarterText2.Text = dateTimeFormat (this.Resources.GetString (Resource.String.Qquarter2), "Quarter", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 2:
								MenipulateBar (dateTimeFormatForTitle (this.Resources.GetString (Resource.String.Qquarter3), "Quarter", historyResult.aggregatedDataPoints [i].BeginDateUTC), quarterBar3, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.quarterText3.Text = dateTimeFormat (this.Resources.GetString (Resource.String.Qquarter3), "Quarter", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 3:
								MenipulateBar (dateTimeFormatForTitle (this.Resources.GetString (Resource.String.Qquarter4), "Quarter", historyResult.aggregatedDataPoints [i].BeginDateUTC), quarterBar4, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.quarterText4.Text = dateTimeFormat (this.Resources.GetString (Resource.String.Qquarter4), "Quarter", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							}
						}
					} else if (QuestionKey.Equals ("Year")) {
						yearBars.Visibility = ViewStates.Visible;
						yearText.Visibility = ViewStates.Visible;
						historyResult = await updater.getNetworkHistory (reqDest, "Year", MainActivity.authentication);
						while (historyResult.aggregatedDataPoints.Count > 2) {
							historyResult.aggregatedDataPoints.RemoveAt (0);
						}
						for (int i = 0; i < historyResult.aggregatedDataPoints.Count; i++) {
							switch (i) {
							case 0:
								MenipulateBar (dateTimeFormatForTitle (null, "Year", historyResult.aggregatedDataPoints [i].BeginDateUTC), yearBar1, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.yearText1.Text = dateTimeFormat (null, "Year", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							case 1:
								MenipulateBar (dateTimeFormatForTitle (null, "Year", historyResult.aggregatedDataPoints [i].BeginDateUTC), yearBar2, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
								this.yearText2.Text = dateTimeFormat (null, "Year", historyResult.aggregatedDataPoints [i].BeginDateUTC);
								continue;
							}
						}
					}
				}
				} catch (Exception) {
				}
				// Hidden only after the awaited load and redraw finish or fail.
				loadingBar.Visibility = ViewStates.Gone;
			};
		}

		/// <summary>
		/// Builds the short label shown under a slot. The quarter argument is used only for
		/// "Quarter", and any unmatched period, including "Day", falls to the default. For example,
		/// "Month" gives the abbreviated month name, a hyphen and the four-digit year on one line.
		/// Week and Day give month-day on one line and the year on a second line.
		/// </summary>
		public String dateTimeFormat (String quarter, String period, DateTime time) {
			String outPutText;

			// MMM is the abbreviated month name for the current culture, so labels change with the
			// device language.
			switch (period) {
			case "Week":
				outPutText = time.ToString ("MMM-dd") + "\n" + time.ToString ("yyyy");
				break;
			case "Month":
				outPutText = time.ToString ("MMM-yyyy");
				break;
			case "Quarter":
				outPutText = quarter + "\n" + time.ToString ("yyyy");
				break;
			case "Year":
				outPutText = time.ToString ("yyyy");
				break;
			default:
				outPutText = time.ToString ("MMM-dd") + "\n" + time.ToString ("yyyy");
				break;
			}

			return outPutText;

		}

		/// <summary>
		/// Builds the longer title used as the first field of a bar's popup description. Week is
		/// prefixed with "Week of", and Day uses the default "MMM dd, yyyy" form. None of these
		/// patterns contains a hyphen, which matters because the description is later split on
		/// hyphens.
		/// </summary>
		public String dateTimeFormatForTitle (String quarter, String period, DateTime time) {
			String outPutText;

			switch (period) {
			case "Week":
				// Unlike the default case, the comma here has no following space.
				outPutText = "Week of " + time.ToString ("MMM dd") + "," + time.ToString ("yyyy");
				break;
			case "Month":
				outPutText = time.ToString ("MMM yyyy");
				break;
			case "Quarter":
				outPutText = quarter + ", " + time.ToString ("yyyy");
				break;
			case "Year":
				outPutText = time.ToString ("yyyy");
				break;
			default:
				outPutText = time.ToString ("MMM dd") + ", " + time.ToString ("yyyy");
				break;
			}

			return outPutText;

		}

		/// <summary>
		/// Turns a power level into a display name made of a tier string, a space and a color
		/// string, all from app resources. Grey and any value not listed fall to the default
		/// string, so the method never returns null.
		/// </summary>
		public String powerLevelTransform (PowerUserColor color) {
			switch (color) {
			case PowerUserColor.Tier1Orange:
				return this.Resources.GetString (Resource.String.Tier1) + " " + this.Resources.GetString (Resource.String.orange);
			case PowerUserColor.Tier2Orange:
				return this.Resources.GetString (Resource.String.Tier2) + " " + this.Resources.GetString (Resource.String.orange);
			case PowerUserColor.Tier3Orange:
				return this.Resources.GetString (Resource.String.Tier3) + " " + this.Resources.GetString (Resource.String.orange);
			case PowerUserColor.Tier4Orange:
				return this.Resources.GetString (Resource.String.Tier4) + " " + this.Resources.GetString (Resource.String.orange);
			case PowerUserColor.Tier1Green:
				return this.Resources.GetString (Resource.String.Tier1) + " " + this.Resources.GetString (Resource.String.green);
			case PowerUserColor.Tier2Green:
				return this.Resources.GetString (Resource.String.Tier2) + " " + this.Resources.GetString (Resource.String.green);
			case PowerUserColor.Tier3Green:
				return this.Resources.GetString (Resource.String.Tier3) + " " + this.Resources.GetString (Resource.String.green);
			case PowerUserColor.Tier4Green:
				return this.Resources.GetString (Resource.String.Tier4) + " " + this.Resources.GetString (Resource.String.green);
			case PowerUserColor.Tier1Blue:
				return this.Resources.GetString (Resource.String.Tier1) + " " + this.Resources.GetString (Resource.String.blue);
			case PowerUserColor.Tier2Blue:
				return this.Resources.GetString (Resource.String.Tier2) + " " + this.Resources.GetString (Resource.String.blue);
			case PowerUserColor.Tier3Blue:
				return this.Resources.GetString (Resource.String.Tier3) + " " + this.Resources.GetString (Resource.String.blue);
			case PowerUserColor.Tier4Blue:
				return this.Resources.GetString (Resource.String.Tier4) + " " + this.Resources.GetString (Resource.String.blue);
			case PowerUserColor.Tier1Red:
				return this.Resources.GetString (Resource.String.Tier1) + " " + this.Resources.GetString (Resource.String.red);
			case PowerUserColor.Tier2Red:
				return this.Resources.GetString (Resource.String.Tier2) + " " + this.Resources.GetString (Resource.String.red);
			case PowerUserColor.Tier3Red:
				return this.Resources.GetString (Resource.String.Tier3) + " " + this.Resources.GetString (Resource.String.red);
			case PowerUserColor.Tier4Red:
				return this.Resources.GetString (Resource.String.Tier4) + " " + this.Resources.GetString (Resource.String.red);
			case PowerUserColor.Tier1Purple:
				return this.Resources.GetString (Resource.String.Tier1) + " " + this.Resources.GetString (Resource.String.purple);
			case PowerUserColor.Tier2Purple:
				return this.Resources.GetString (Resource.String.Tier2) + " " + this.Resources.GetString (Resource.String.purple);
			case PowerUserColor.Tier3Purple:
				return this.Resources.GetString (Resource.String.Tier3) + " " + this.Resources.GetString (Resource.String.purple);
			case PowerUserColor.Tier4Purple:
				return this.Resources.GetString (Resource.String.Tier4) + " " + this.Resources.GetString (Resource.String.purple);
			case PowerUserColor.Tier1Teal:
				return this.Resources.GetString (Resource.String.Tier1) + " " + this.Resources.GetString (Resource.String.teal);
			case PowerUserColor.Tier2Teal:
				return this.Resources.GetString (Resource.String.Tier2) + " " + this.Resources.GetString (Resource.String.teal);
			case PowerUserColor.Tier3Teal:
				return this.Resources.GetString (Resource.String.Tier3) + " " + this.Resources.GetString (Resource.String.teal);
			case PowerUserColor.Tier4Teal:
				return this.Resources.GetString (Resource.String.Tier4) + " " + this.Resources.GetString (Resource.String.teal);
			case PowerUserColor.Tier1Bronze:
				return this.Resources.GetString (Resource.String.Tier1) + " " + this.Resources.GetString (Resource.String.bronze);
			case PowerUserColor.Tier2Bronze:
				return this.Resources.GetString (Resource.String.Tier2) + " " + this.Resources.GetString (Resource.String.bronze);
			case PowerUserColor.Tier3Bronze:
				return this.Resources.GetString (Resource.String.Tier3) + " " + this.Resources.GetString (Resource.String.bronze);
			case PowerUserColor.Tier4Bronze:
				return this.Resources.GetString (Resource.String.Tier4) + " " + this.Resources.GetString (Resource.String.bronze);
			case PowerUserColor.Tier1Silver:
				return this.Resources.GetString (Resource.String.Tier1) + " " + this.Resources.GetString (Resource.String.silver);
			case PowerUserColor.Tier2Silver:
				return this.Resources.GetString (Resource.String.Tier2) + " " + this.Resources.GetString (Resource.String.silver);
			case PowerUserColor.Tier3Silver:
				return this.Resources.GetString (Resource.String.Tier3) + " " + this.Resources.GetString (Resource.String.silver);
			case PowerUserColor.Tier4Silver:
				return this.Resources.GetString (Resource.String.Tier4) + " " + this.Resources.GetString (Resource.String.silver);
			case PowerUserColor.Tier1Gold:
				return this.Resources.GetString (Resource.String.Tier1) + " " + this.Resources.GetString (Resource.String.gold);
			case PowerUserColor.Tier2Gold:
				return this.Resources.GetString (Resource.String.Tier2) + " " + this.Resources.GetString (Resource.String.gold);
			case PowerUserColor.Tier3Gold:
				return this.Resources.GetString (Resource.String.Tier3) + " " + this.Resources.GetString (Resource.String.gold);
			case PowerUserColor.Tier4Gold:
				return this.Resources.GetString (Resource.String.Tier4) + " " + this.Resources.GetString (Resource.String.gold);
			case PowerUserColor.Tier1Platinum:
				return this.Resources.GetString (Resource.String.Tier1) + " " + this.Resources.GetString (Resource.String.platinum);
			case PowerUserColor.Tier2Platinum:
				return this.Resources.GetString (Resource.String.Tier2) + " " + this.Resources.GetString (Resource.String.platinum);
			case PowerUserColor.Tier3Platinum:
				return this.Resources.GetString (Resource.String.Tier3) + " " + this.Resources.GetString (Resource.String.platinum);
			case PowerUserColor.Tier4Platinum:
				return this.Resources.GetString (Resource.String.Tier4) + " " + this.Resources.GetString (Resource.String.platinum);
			default:
				return Resources.GetString (Resource.String.GreyPowerUserBarTitlePt1);
			}
		}

		/// <summary>
		/// Redraws one slot as a stack of colored Buttons, one per power level in the dictionary.
		/// Each button's height is its RankRatio divided by the sum of all Counts in the slot,
		/// times the container height. Every button carries the same hyphen-separated description,
		/// which the click handler splits into popup rows.
		/// </summary>
		public void MenipulateBar (String title, LinearLayout barsContainer, Dictionary<PowerUserColor, NetworkActivityHistoryDataPoint<decimal>> bars) {
			// The slot is emptied first, so redrawing a slot replaces its buttons instead of
			// stacking new ones on top. A null or empty dictionary leaves the slot blank.
			barsContainer.RemoveAllViews ();
			// The description starts as title plus hyphen. Each power level then appends
			// name-count-percentage-, so two levels give eight fields after the split, the last
			// one empty.
			String sd = title + "-";
			bool buildDescription = true;
			if (bars != null && bars.Count != 0) {

				int sum = 0;
				foreach (var bar in bars) {
					// Counts from every level are summed before any height is computed. That sum
					// is the denominator for every bar in this slot.
					sum += bar.Value.Count;
					if (buildDescription) {
						// The percentage is RankRatio divided by Count, formatted with the "P"
						// specifier. For example, RankRatio 3 and Count 4 give 0.75, which shows
						// as 75 percent in the current culture's format. The name comes from
						// powerLevelTransform, so a hyphen in any tier or color resource string
						// would shift the popup's field grouping.
						sd += powerLevelTransform (bar.Value.PowerLevel) + "-" + bar.Value.Count.ToString () + "-" + ((float)bar.Value.RankRatio / bar.Value.Count).ToString ("P") + "-";
					}
				}
				buildDescription = false;
				// Keys are sorted by their enum order, so the stacking order does not depend on
				// the dictionary's enumeration order.
				List<PowerUserColor> ColorRank = bars.Keys.ToList ();
				ColorRank.Sort ();

				foreach (var bar in ColorRank) {
					Button newBar = new Button (this);
					// Each tier of a color shares one drawable. An enum value with no case keeps
					// the default Button background.
					switch (bar) {
					case PowerUserColor.Grey:
						newBar.SetBackgroundResource(Resource.Drawable.graphTileGray);
						break;
					case PowerUserColor.Tier1Orange:
					case PowerUserColor.Tier2Orange:
					case PowerUserColor.Tier3Orange:
					case PowerUserColor.Tier4Orange:
						newBar.SetBackgroundResource (Resource.Drawable.graphTileOrange);
						break;
					case PowerUserColor.Tier1Green:
					case PowerUserColor.Tier2Green:
					case PowerUserColor.Tier3Green:
					case PowerUserColor.Tier4Green:
						newBar.SetBackgroundResource(Resource.Drawable.graphTileGreen);
						break;
					case PowerUserColor.Tier1Blue:
					case PowerUserColor.Tier2Blue:
					case PowerUserColor.Tier3Blue:
					case PowerUserColor.Tier4Blue:
						newBar.SetBackgroundResource(Resource.Drawable.graphTileBlue);
						break;
					case PowerUserColor.Tier1Red:
					case PowerUserColor.Tier2Red:
					case PowerUserColor.Tier3Red:
					case PowerUserColor.Tier4Red:
						newBar.SetBackgroundResource(Resource.Drawable.graphTileRed);
						break;
					case PowerUserColor.Tier1Purple:
					case PowerUserColor.Tier2Purple:
					case PowerUserColor.Tier3Purple:
					case PowerUserColor.Tier4Purple:
						newBar.SetBackgroundResource(Resource.Drawable.graphTilePurple);
						break;
					case PowerUserColor.Tier1Teal:
					case PowerUserColor.Tier2Teal:
					case PowerUserColor.Tier3Teal:
					case PowerUserColor.Tier4Teal:
						newBar.SetBackgroundResource(Resource.Drawable.graphTileLightBlue);
						break;
					case PowerUserColor.Tier1Bronze:
					case PowerUserColor.Tier2Bronze:
					case PowerUserColor.Tier3Bronze:
					case PowerUserColor.Tier4Bronze:
						newBar.SetBackgroundResource(Resource.Drawable.graphTileBronze);
						break;
					case PowerUserColor.Tier1Silver:
					case PowerUserColor.Tier2Silver:
					case PowerUserColor.Tier3Silver:
					case PowerUserColor.Tier4Silver:
						newBar.SetBackgroundResource(Resource.Drawable.graphTileLightGray);
						break;
					case PowerUserColor.Tier1Gold:
					case PowerUserColor.Tier2Gold:
					case PowerUserColor.Tier3Gold:
					case PowerUserColor.Tier4Gold:
						newBar.SetBackgroundResource(Resource.Drawable.graphTileYellow);
						break;
					case PowerUserColor.Tier1Platinum:
					case PowerUserColor.Tier2Platinum:
					case PowerUserColor.Tier3Platinum:
					case PowerUserColor.Tier4Platinum:
						newBar.SetBackgroundResource(Resource.Drawable.graphTilePlatinum);
						break;
					}

					// For example, with height 300, RankRatio 2 and a slot sum of 4, the ratio is
					// 0.5 and the bar is 150 pixels. A ratio above 0.98 snaps to the full 300, so
					// near-total bars are not shortened by truncation.
					float ratio = (float)bars[bar].RankRatio / sum;
					int barHeight;
					if (ratio > 0.98) {
						barHeight = height;
					} else {
						// Truncation toward zero means a very small ratio can give a zero-height
						// bar. If height has not yet been measured, every bar is zero.
						barHeight = (int)(height * ratio);
					}
					newBar.LayoutParameters = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.FillParent, barHeight);
					// Keyed tags need resource ids as keys, so both Resource.Id values are used
					// here. One holds the description and one holds this bar's own showing state.
					newBar.SetTag (Resource.Id.HistorypopWindow, sd);
					newBar.SetTag (Resource.Id.historyPopWindowIsShowing, false);

					// Each tap toggles that bar's stored state. Opening dismisses any showing
					// popup, even one opened from another bar, then builds a fresh popup and shows
					// it.
					newBar.Click += (sender, e) => {
						Button b = (Button)sender;
						List<String> descriptionSet = ((string)newBar.GetTag (Resource.Id.HistorypopWindow)).Split ('-').ToList ();
						if (!(bool)newBar.GetTag (Resource.Id.historyPopWindowIsShowing)) {
							if (pw.IsShowing) {
								pw.Dismiss ();
							}
							// Drops the empty field produced by the description's trailing hyphen.
							// Index 0 is then the title, and the remaining fields come in groups
							// of three.
							descriptionSet.RemoveAt (descriptionSet.Count - 1);
							LayoutInflater layoutInflaterPopWindow;
							LinearLayout linearLayoutPopWindow;
							layoutInflaterPopWindow = (LayoutInflater)GetSystemService (Context.LayoutInflaterService);
							linearLayoutPopWindow = (LinearLayout)layoutInflaterPopWindow.Inflate (Resource.Layout.LayoutPopWindow, null);
							// A new popup is inflated on every open, so rows from an earlier open
							// never carry over. Its height is two thirds of the chart height; with
							// a height of 300 that is 200.
							pw = new PopupWindow (linearLayoutPopWindow,
								ViewGroup.LayoutParams.WrapContent,
								(height * 2) / 3);
							pw.OutsideTouchable = true;
							// The loop advances three fields per row: two increments inside the
							// body and the loop's own increment. With seven fields after the
							// removal, rows read indices 1 to 3 and then 4 to 6, and then the loop
							// ends at 7.
							for (int i = 1; i < descriptionSet.Count; i++) {
								LinearLayout itemLinearLayout = new LinearLayout (this);
								itemLinearLayout.Orientation = Orientation.Horizontal;
								itemLinearLayout.LayoutParameters = new ViewGroup.LayoutParams (ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
								TextView title1 = new TextView (this);
								LinearLayout.LayoutParams lptext1 = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
								// The name column has a slightly smaller weight than the count and
								// percentage columns, so the two numeric columns get a little more
								// of the row width.
								lptext1.Weight = 0.8f;
								lptext1.LeftMargin = 10;
								lptext1.RightMargin = 5;
								title1.LayoutParameters = lptext1;
								title1.Gravity = GravityFlags.Center;
								title1.Text = descriptionSet [i];
								i++;
								TextView title2 = new TextView (this);
								LinearLayout.LayoutParams lptext2 = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
								lptext2.Weight = 1;
								lptext2.LeftMargin = 5;
								lptext2.RightMargin = 5;
								title2.LayoutParameters = lptext2;
								title2.Gravity = GravityFlags.Center;
								title2.Text = descriptionSet [i];
								i++;
								TextView title3 = new TextView (this);
								LinearLayout.LayoutParams lptext3 = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
								lptext3.Weight = 1;
								lptext3.LeftMargin = 5;
								lptext3.RightMargin = 10;
								title3.LayoutParameters = lptext3;
								title3.Gravity = GravityFlags.Center;
								title3.Text = descriptionSet [i];
								itemLinearLayout.AddView (title1);
								itemLinearLayout.AddView (title2);
								itemLinearLayout.AddView (title3);
								// Rows are appended to the container inside the freshly inflated
								// popup, in the order the power levels were enumerated when the
								// description was built.
								LinearLayout testName = pw.ContentView.FindViewById<LinearLayout> (Resource.Id.popWindowInsideLinearLayout);
								testName.AddView (itemLinearLayout);
							}
							TextView textView2 = pw.ContentView.FindViewById<TextView> (Resource.Id.TextViewtest);
							// The popup header shows the slot title produced by
							// dateTimeFormatForTitle.
							textView2.Text = descriptionSet [0];
							if ((float)newBar.GetY () - height < (float)graphBar.GetY ()) {
								// The popup is anchored to the tapped bar and shifted left and
								// upward by the chart height, so it appears beside and above the
								// bar.
								pw.ShowAsDropDown (b, -400, -height);
							}
							else {
								pw.ShowAsDropDown (b, -400, -height);
							}
							// Marks this bar as showing, so its next tap goes to the close branch
							// instead of reopening.
							newBar.SetTag (Resource.Id.historyPopWindowIsShowing, true);
						} else {
							if (pw.IsShowing) {
								pw.Dismiss ();
							}
							newBar.SetTag (Resource.Id.historyPopWindowIsShowing, false);
						}
					};
					// Each button is inserted at index 0, which reverses the sorted order. The key
					// with the highest enum value ends up as the container's first child.
					barsContainer.AddView (newBar, 0);
				}
			}
		}

		/// <summary>
		/// Empties all ten shared Day and Week slots and their labels. It is called after a Day or
		/// Week result arrives, so fewer than ten points do not leave stale bars from the other
		/// period.
		/// </summary>
		private void clearDayAndWeekSlots () {
			LinearLayout[] slots = { dayAndWeekbar1, dayAndWeekbar2, dayAndWeekbar3, dayAndWeekbar4, dayAndWeekbar5, dayAndWeekbar6, dayAndWeekbar7, dayAndWeekbar8, dayAndWeekbar9, dayAndWeekbar10 };
			TextView[] texts = { dayAndWeekText1, dayAndWeekText2, dayAndWeekText3, dayAndWeekText4, dayAndWeekText5, dayAndWeekText6, dayAndWeekText7, dayAndWeekText8, dayAndWeekText9, dayAndWeekText10 };
			for (int i = 0; i < slots.Length; i++) {
				slots [i].RemoveAllViews ();
				texts [i].Text = "";
			}
		}

		/// <summary>
		/// Runs whenever the window gains or loses focus. Each call re-reads the chart height and,
		/// if a popup is open, closes it.
		/// </summary>
		public override async void OnWindowFocusChanged(bool hasFocus) {
			base.OnWindowFocusChanged (hasFocus);

			// Measured here because views have their laid-out size by the time the window gets
			// focus. Before the first call, height is zero and MenipulateBar would draw
			// zero-height bars.
			height = FindViewById<LinearLayout> (Resource.Id.dayAndWeekBars).Height;

			// A showing popup is dismissed and replaced with an empty, unshown one sized from the
			// new height. After a focus change the user must tap a bar again to see details.
			if (pw.IsShowing) {
				pw.Dismiss ();

				LayoutInflater layoutInflaterPopWindow;
				LinearLayout linearLayoutPopWindow;
				layoutInflaterPopWindow = (LayoutInflater)GetSystemService(Context.LayoutInflaterService);
				linearLayoutPopWindow = (LinearLayout)layoutInflaterPopWindow.Inflate(Resource.Layout.LayoutPopWindow, null);
				pw = new PopupWindow(linearLayoutPopWindow,
					ViewGroup.LayoutParams.WrapContent,
					(height * 2) / 3);
				pw.OutsideTouchable = true;

			}

			// The first Day load happens here until it succeeds once, guarded by flag. At that point height is
			// valid, and the chart title is set from this result only.
			if (!flag) {
				try {
				// The request, the title update and the drawing all sit inside one try. Any
				// failure leaves flag false, so the next focus change tries the whole load again.
				historyResult = await updater.getNetworkHistory (reqDest, "Day", MainActivity.authentication);

				// ChartTitle is assigned only from this first load; later spinner loads leave the
				// title text as it is.
				FindViewById<TextView> (Resource.Id.graph).Text = historyResult.ChartTitle;

				// The list is trimmed from the front until it fits the slots; ten for Day and
				// Week, nine for Month, four for Quarter and two for Year. Only the last entries
				// of the service list are drawn. If there are fewer entries than slots, the extra
				// Month, Quarter and Year slots keep whatever they showed before.
				while (historyResult.aggregatedDataPoints.Count > 10) {
					historyResult.aggregatedDataPoints.RemoveAt (0);
				}
				for (int i = 0; i < historyResult.aggregatedDataPoints.Count; i++) {
					switch (i) {
					case 0:
						MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar1, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
						this.dayAndWeekText1.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
						continue;
					case 1:
						MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar2, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
						this.dayAndWeekText2.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
						continue;
					case 2:
						MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar3, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
						this.dayAndWeekText3.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
						continue;
					case 3:
						MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar4, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
						this.dayAndWeekText4.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
						continue;
					case 4:
						MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar5, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
						this.dayAndWeekText5.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
						continue;
					case 5:
						MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar6, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
						this.dayAndWeekText6.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
						continue;
					case 6:
						MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar7, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
						this.dayAndWeekText7.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
						continue;
					case 7:
						MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar8, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
						this.dayAndWeekText8.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
						continue;
					case 8:
						MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar9, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
						this.dayAndWeekText9.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
						continue;
					case 9:
						MenipulateBar (dateTimeFormatForTitle (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC), dayAndWeekbar10, historyResult.aggregatedDataPoints [i].PowerLevelDataPoints);
						this.dayAndWeekText10.Text = dateTimeFormat (null, "Day", historyResult.aggregatedDataPoints [i].BeginDateUTC);
						continue;
					}
				}
				// Set only after every slot has been drawn; from then on, spinner selections are
				// the only path that loads data.
				flag = true;
				} catch (Exception) {
				}
			}
		}
	}
}
