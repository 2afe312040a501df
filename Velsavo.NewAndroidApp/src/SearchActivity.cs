/*
 * Runs the search screen. One text box drives a people search, or a hashtag search when the text
 * starts with '#', and a single list view shows either recent searches or live suggestions. Typing
 * calls getAutoComplete, clearing the box reloads the history, and Enter or the search button call
 * searchTopic or searchPeople. Both searches hand their results to the next screen through static
 * fields rather than intent extras. getAutoComplete and GetSearchHistory share
 * suggestionRequestId, so only the most recently started request may replace the list's adapter.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Util;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Android.Views.InputMethods;

namespace Velsavo.NewAndroidApp
{
	[Activity (Label = "SearchActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]			
	public class SearchActivity : Activity
	{
		/// <summary>
		/// Log tag used when the history request throws a WebException.
		/// </summary>
		readonly string TAG = "SearchActivity";
		ListView searchHistorylistView;
        /// <summary>
        /// SearchUserActivity reads this in its OnCreate, so searchPeople sets it before starting
        /// that activity.
        /// </summary>
        public static UserSearchHandlerResult UserSearchResult;
		/// <summary>
		/// Set by searchTopic just before SimilarStoriesActivity is started with the extra Source
		/// set to "Search".
		/// </summary>
		public static HashtagSearchHandlerResult HashtagSearchResult;
		/// <summary>
		/// First visible row seen at the last Scroll event, so the keyboard is hidden only when
		/// scrolling actually moves the list.
		/// </summary>
		int previousVisiblePosition;
		SearchHandlerResult AutoCompleteResult;
		/// <summary>
		/// Incremented at the start of every autocomplete and history request; a response is
		/// applied only if no newer request has started since.
		/// </summary>
		int suggestionRequestId;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.search);
            //UI
            Title = "";
            // Replaces the action bar with a custom layout whose cancel button simply finishes
            // this activity.
            ActionBar.SetCustomView(Resource.Layout.MobileProfileActivityActionBar);
            ActionBar.SetDisplayShowCustomEnabled(true);
            Button menu = FindViewById<Button>(Resource.Id.mobileprofileCancelButton);
            menu.SetText(Resource.String.cancel);
            menu.Click += delegate {
                Finish();
            };

			EditText InputArea = FindViewById<EditText>(Resource.Id.editText1);
			InputArea.TextChanged += delegate(object sender, Android.Text.TextChangedEventArgs e) {
				String text;
				if (!String.IsNullOrEmpty(InputArea.Text)) {
					// A lone "#" becomes "", so getAutoComplete only bumps the request counter and
					// returns, which still discards any pending response. Longer hashtag text is
					// sent with its "#" kept.
					if (InputArea.Text.ElementAt(0) == '#'){
						if (InputArea.Text.Length > 1) {
							text = InputArea.Text;
						} else {
							text = "";
						}
					}else{
						text = InputArea.Text;
					}
						
					getAutoComplete(text, searchHistorylistView);
				}

				//Show the search history if no text
				if (InputArea.Text == "") {
					GetSearchHistory(searchHistorylistView);
				}
			};

			ImageButton SearchButton = FindViewById<ImageButton>(Resource.Id.imageButtonSubmitUserSearch);

			SearchButton.Click += delegate {
				SearchButton.Enabled = false;

				if (!String.IsNullOrEmpty(InputArea.Text)) {
					//if first character is hastag then search for hashtag
					if (InputArea.Text.ElementAt(0) == '#'){
						if (InputArea.Text.Length > 1) {
							//strip pound symbol
							String text = InputArea.Text.Substring (1);
							searchTopic(this, text);
						}	
					}else{
						//search for people
						searchPeople(this, InputArea.Text);
					}
				}
				// searchTopic and searchPeople are async void, so this runs as soon as they reach
				// their first await, not after the server replies.
				SearchButton.Enabled = true;
			};

			InputArea.KeyPress += (object sender, View.KeyEventArgs _event) => {
                // Only the key-down of Enter starts a search; every other key event leaves Handled
                // false so the EditText processes it normally.
                if (_event.Event.Action == KeyEventActions.Down && _event.KeyCode == Keycode.Enter) {
					SearchButton.Enabled = false;
					//On tapping the "tick" button from the keyboard.
					if (!String.IsNullOrEmpty(InputArea.Text)) {
						if (InputArea.Text.ElementAt(0) == '#'){
							if (InputArea.Text.Length > 1) {
								//strip pound symbol
								String text = InputArea.Text.Substring (1);
								searchTopic(this, text);
							}	
						}else{
							//search for people
							searchPeople(this, InputArea.Text);
						}
					}
					SearchButton.Enabled = true;

				} else {
					_event.Handled = false;
				}	
			};

			searchHistorylistView = FindViewById<ListView> (Resource.Id.searchHistoryListView);
			// The screen starts by showing the recent-search list.
			GetSearchHistory (searchHistorylistView);

            //history list item click
            searchHistorylistView.ItemClick += async (sender, e) => {
				SearchSuggestion suggestion;
                try { 
                    // If the adapter is not a SearchHistoryAdapter or the position is outside its
                    // list, a new SearchSuggestion is used instead of letting the exception
                    // escape.
                    var listitem = searchHistorylistView.Adapter as SearchHistoryAdapter;
                    suggestion = listitem.list[e.Position];
                } catch {
                    suggestion = new SearchSuggestion(); 
                }

                if (suggestion.isVelsavoUser) {
					// The profile redirect is awaited first; only then is the user number sent
					// through recordUserSearch.
					await TrustFlowUtility.RedirectToUserProfilePage (this, suggestion.UserInfo.userNumber);
					recordUserSearch (suggestion.UserInfo.userNumber);
                } else if (!String.IsNullOrEmpty(suggestion.HashTag)) {
					// Stored hashtags carry no "#" (the adapter adds one for display), so the tag
					// goes straight to searchTopic.
					searchTopic(this, suggestion.HashTag);
                }
				
			};

			searchHistorylistView.Scroll += delegate (object sender, AbsListView.ScrollEventArgs e) {
				// Hides the keyboard only when the first visible row changes, not on every scroll
				// callback.
				if (searchHistorylistView.FirstVisiblePosition != previousVisiblePosition)
				{
					var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
					imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
				}
				previousVisiblePosition = searchHistorylistView.FirstVisiblePosition;
			};
		}

		/// <summary>
		/// Searches by hashtag with the shared MainActivity.authentication. A WebException becomes
		/// a fresh result object, so it is handled through Success instead of propagating. A
		/// successful but empty reply shows an alert naming the text; otherwise the result is
		/// stored statically and the stories screen opens.
		/// </summary>
		public async void searchTopic(Context context, String text){
			HashtagSearchHandlerResult result;
			try{
				result = await new FeedbackUploader ().searchForTopic (text, MainActivity.authentication);
			}catch(WebException e) {
                result =  new HashtagSearchHandlerResult ();
			}

            if (result.Success) {
                if (result.StorySummaries == null || result.StorySummaries.Count == 0) {
					var builder = new Android.App.AlertDialog.Builder (this);
                    var alert = builder.Create ();
                    alert.SetTitle (GetString (Resource.String.alert_error_title));
					// The message is similar_story_error, a space, the searched text, then
					// feedback_searched_hashtag_empty; for "travel" that is the first string, "
					// travel", then the second string.
					alert.SetMessage (GetString (Resource.String.similar_story_error) + " " + text + GetString (Resource.String.feedback_searched_hashtag_empty));
					alert.SetCancelable (false);
                    alert.SetButton (GetString (Resource.String.Ok), (c, ev) => {
                        alert.Cancel ();
                    });
                    alert.Show ();
				}else{
					// Must be assigned before StartActivity so the next screen can read it.
					HashtagSearchResult = result;
					Intent intent = new Intent (context, typeof(SimilarStoriesActivity));
					intent.PutExtra ("Source", "Search");
                    StartActivity(intent);
				}
            } else {
				// An unsuccessful request, including a WebException turned into a fresh result,
				// shows request_fail_give_up.
				var builder = new Android.App.AlertDialog.Builder (this);
                var alert = builder.Create ();
                alert.SetTitle (GetString(Resource.String.alert_error));
				alert.SetMessage (GetString(Resource.String.request_fail_give_up));
				alert.SetCancelable (false);
                alert.SetButton (GetString (Resource.String.Ok), (c, ev) => {
                    alert.Cancel ();
                });
                alert.Show ();
            }
		}

        /// <summary>
        /// Same flow as searchTopic, but using searchForPeople and searchResultsList and opening
        /// SearchUserActivity, which copies UserSearchResult.searchResultsList. An empty result
        /// reuses the hashtag wording.
        /// </summary>
        public async void searchPeople(Context context, String text)
        {
            UserSearchHandlerResult result;
            try
            {
                result = await new FeedbackUploader().searchForPeople(text, MainActivity.authentication);
            }
            catch (WebException e)
            {
                result = new UserSearchHandlerResult();
            }

            if (result.Success){
                if (result.searchResultsList == null || result.searchResultsList.Count == 0){
					var builder = new Android.App.AlertDialog.Builder (this);
                    var alert = builder.Create ();
                    alert.SetTitle (GetString (Resource.String.alert_error_title));
					alert.SetMessage (GetString (Resource.String.similar_story_error) + " " + text + GetString (Resource.String.feedback_searched_hashtag_empty));
					alert.SetCancelable (false);
                    alert.SetButton (GetString (Resource.String.Ok), (c, ev) => {
                        alert.Cancel ();
                    });
                    alert.Show ();
                }
                else{
                    UserSearchResult = result;
					Intent intent = new Intent (context, typeof(SearchUserActivity));
                    StartActivity(intent);
                }
            }
            else{
				var builder = new Android.App.AlertDialog.Builder (this);
                var alert = builder.Create ();
                alert.SetTitle (GetString(Resource.String.alert_error));
				alert.SetMessage (GetString(Resource.String.request_fail_give_up));
				alert.SetCancelable (false);
                alert.SetButton (GetString (Resource.String.Ok), (c, ev) => {
                    alert.Cancel ();
                });
                alert.Show ();
            }
        }

		/// <summary>
		/// Sends the user number as a string through getRecentSearch; the reply is not used and a
		/// WebException is swallowed, so callers can start it without awaiting.
		/// </summary>
		public async void recordUserSearch(int userNumber){
			FeedbackUploader fu = new FeedbackUploader();
			try
			{
				SearchHandlerResult sh = await fu.getRecentSearch (userNumber.ToString(), MainActivity.authentication);
			}
			catch (WebException e)
			{
				
			}
		}

		/// <summary>
		/// Replaces the list with suggestions for the text. An empty text still takes a request id,
		/// which cancels older replies, but sends nothing.
		/// </summary>
		public async void getAutoComplete(String text, ListView listView){
			int requestId = ++suggestionRequestId;
			if (!String.IsNullOrEmpty (text)) {

				try{
					// The field is written before the staleness check below, so it can hold a
					// reply whose list is never shown.
					AutoCompleteResult = await new FeedbackUploader ().getAutoComplete (text, MainActivity.authentication);
				}catch(WebException e) {
					AutoCompleteResult = null;
				}	
				// For example, typing "ab" then "abc" starts requests 1 and 2; if reply 1 arrives
				// after request 2 began, 1 != 2 and it is ignored.
				if (requestId != suggestionRequestId) {
					return;
				}
				// When there are no suggestions the current adapter is left in place, so the
				// previous list stays visible.
				if (AutoCompleteResult != null && AutoCompleteResult.Success && AutoCompleteResult.Suggestions != null && AutoCompleteResult.Suggestions.Count != 0) {
					var adapter = new SearchHistoryAdapter (this, AutoCompleteResult.Suggestions, listView);
					listView.Adapter = adapter;	
				}
			}
		}
			
		/// <summary>
		/// Loads recent searches by calling getRecentSearch with an empty string. It shares the
		/// request counter with getAutoComplete, so whichever of the two started last wins.
		/// </summary>
		public async void GetSearchHistory(ListView listView) {
			SearchHandlerResult result = new SearchHandlerResult();
			int requestId = ++suggestionRequestId;
			try
			{
				result = await new FeedbackUploader().getRecentSearch("", MainActivity.authentication);
			}
            catch (WebException e)
            {
                result = new SearchHandlerResult();
                Log.Debug(TAG, e.Message);
            }
			if (requestId != suggestionRequestId) {
				return;
			}

			// A null Suggestions list leaves the current adapter unchanged.
			if (result != null && result.Suggestions != null) {
				var adapter = new SearchHistoryAdapter (this, result.Suggestions, listView);
				listView.Adapter = adapter;		
			}
            
			if (result != null && result.Suggestions != null) {
				var adapter = new SearchHistoryAdapter (this, result.Suggestions, listView);
				listView.Adapter = adapter;		
			}
		}
	}
}
