/*
 * Lets the user choose which friend categories a target user belongs to, create new categories,
 * and toggle delete icons in the list, then submits the choice when Done is pressed. OnCreate
 * finds the views, reads the SELECTED, USERID, ACTION and FROMSTATUS extras, and registers all
 * click handlers before it awaits the category load. The adapter is built only after that load
 * succeeds, and the handlers read it from then on. On Done, one of three paths runs: with SELECTED
 * absent, the ACTION extra picks a server call. With SELECTED present, FROMSTATUS either saves
 * feed filters or hands the selection back to the caller.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Auth;

namespace Velsavo.NewAndroidApp
{
    [Activity (Label = "Friend Category")]					
    public class FriendCategoryActivity : Activity
    {

        EditText categoryNameInput;
        TextView createButton;
        TextView deleteButton;
        ListView categoryList;
        LinearLayout buttonArea;
        ProgressBar pb;
        /// <summary>
        /// Filled by the category load near the end of OnCreate; the Done handler later reads
        /// listOfGroup.Count from it for the NUMOFGROUP extra.
        /// </summary>
        FriendCategoryHandlerResult result;
        FriendCategoryAdapter adapter;
        Button donebutton;
        /// <summary>
        /// The two flags track which toggle mode is active; entering either mode makes the other
        /// button unclickable until that mode is left.
        /// </summary>
        bool deleteIconShown = false;
        bool createCategoryShown = false;
        bool IsFriendRequestSent = false; 
        private readonly string TAG = "FriendCategoryActivity"; 
        /// <summary>
        /// Values of the ACTION extra; callers send 1 to befriend.
        /// </summary>
        enum Action { ADD = 1, UPDATERELATIONSHIP, UPDATECATEGORY }
        protected override async void OnCreate (Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate (savedInstanceState);
            SetContentView (Resource.Layout.friendcategory);
            categoryNameInput = FindViewById<EditText> (Resource.Id.categoryNameInput);
            categoryList = FindViewById<ListView> (Resource.Id.categoryList);
            createButton = FindViewById <TextView> (Resource.Id.createButton);
            deleteButton = FindViewById <TextView> (Resource.Id.deleteButton);
            buttonArea = FindViewById <LinearLayout> (Resource.Id.buttonArea);
            pb = FindViewById <ProgressBar> (Resource.Id.csProgress);
            donebutton = FindViewById<Button> (Resource.Id.done);
            // Kept off until the categories load, because the Done handler reads the adapter,
            // which does not exist yet.
            donebutton.Enabled = false;
            long[] selected = Intent.GetLongArrayExtra ("SELECTED");
            string targetId = Intent.GetStringExtra ("USERID");
            // The default 0 matches no Action value, so without this extra the Done handler's
            // switch does nothing before Finish.
            int action = Intent.GetIntExtra ("ACTION", 0);
            pb.Visibility = ViewStates.Visible;
            // FROMSTATUS defaults to true; only an explicit false swaps the feed-filter header for
            // the relationship header.
            if (!Intent.GetBooleanExtra ("FROMSTATUS", true)) {
                FindViewById<TextView> (Resource.Id.displayFeedFilters).Visibility = ViewStates.Gone;
                FindViewById<TextView> (Resource.Id.displayRelationship).Visibility = ViewStates.Visible;
            }
            // With a preselected list the create and delete controls are hidden, so only existing
            // categories can be ticked.
            if (selected != null) {
                buttonArea.Visibility = ViewStates.Gone;
            } 
            UserInfoGetter ui = new UserInfoGetter ();
            // A two-step toggle: the first click reveals the name input and relabels the button;
            // the second click hides it and submits the name.
            createButton.Click += async (sender, e) => {
                if (!createCategoryShown) {
                    deleteButton.Clickable = false;
                    createButton.Text = GetString(Resource.String.addbutton);
                    createCategoryShown = true;
                    categoryNameInput.Visibility = ViewStates.Visible;
                } else {
                    createButton.Text = GetString (Resource.String.createbutton);
                    createCategoryShown = false;
                    categoryNameInput.Visibility = ViewStates.Gone;
                    // IsNullOrWhiteSpace already covers the empty case, so a name such as "   "
                    // sends no request, and only the input reset below runs.
                    if (!string.IsNullOrEmpty (categoryNameInput.Text) && !string.IsNullOrWhiteSpace (categoryNameInput.Text)) {
                        var newCategory = await ui.AddNewCategoryHandler (targetId, categoryNameInput.Text, MainActivity.authentication);
                        if (newCategory.success) {
                            // The group id returned by the server is added to the adapter together
                            // with the typed name, and the list is then redrawn.
                            adapter.addNewCategory (newCategory.groupID, categoryNameInput.Text);
                            adapter.NotifyDataSetInvalidated ();
                        } else {         
                            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder (this);
                            Android.App.AlertDialog alert = builder.Create ();
                            alert.SetTitle (GetString (Resource.String.error));
                            alert.SetMessage (newCategory.errorText);
                            alert.SetCancelable (false);
                            alert.SetButton (GetString(Resource.String.ok), (c, o) => {
                                alert.Cancel ();
                            });
                            alert.Show ();
                        }
                    }
                    (this.GetSystemService (Context.InputMethodService) as InputMethodManager).HideSoftInputFromWindow (CurrentFocus.WindowToken, 0);
                    categoryNameInput.Text = "";
                    deleteButton.Clickable = true;
                }
            };
            // The delete toggle reuses the add label while active and tells the adapter to draw or
            // hide per-row delete icons.
            deleteButton.Click += (sender, e) => {
                if (!deleteIconShown) {
                    createButton.Clickable = false;
                    deleteIconShown = true;
                    deleteButton.Text = GetString(Resource.String.addbutton);
                    adapter.setDeleteIconShown (deleteIconShown);
                    adapter.NotifyDataSetInvalidated ();
                } else {
                    deleteIconShown = false;
                    deleteButton.Text = GetString(Resource.String.deleteButton);
                    adapter.setDeleteIconShown (deleteIconShown);
                    adapter.NotifyDataSetInvalidated ();
                    createButton.Clickable = true;
                }
            };
            donebutton.Click += async (sender, e) => {
                // The categories currently ticked in the adapter; all branches below decide what
                // to do with this list.
                List<long> temp = adapter.getBelongsTo ();
                if (selected == null) {
                    if (temp.Count != 0) {
                        switch (action) {
                        case (int)Action.ADD:
                            GeneralResponseResult generalResult = new GeneralResponseResult ();
                            try {
                                // A failed request is only logged, and navigation still continues
                                // after it.
                                await ui.SendFriendRequest (targetId, temp, MainActivity.authentication);
                            } catch (Exception ex) {
                                Android.Util.Log.Debug (TAG, ex.Message);
                            }
                            // Callers other than InviteAdapter get the profile web view, started
                            // as a new task that clears the existing back stack.
                            if (Intent.GetStringExtra ("FROMADAPTER") == "InviteAdapter") {
                                Intent inviteIntent = new Intent (this, typeof(InviteActivity));
                            } else {
                                StartActivity (new Intent (this, typeof(MobileProfileWebViewActivity)).AddFlags(Android.Content.ActivityFlags.NewTask | Android.Content.ActivityFlags.ClearTask));
                            }
                            break;
                        case (int)Action.UPDATERELATIONSHIP:
                            GeneralResponseResult generalMessageResult = await ui.FriendRelationship (targetId, temp, MainActivity.authentication);
                            break;
                        case (int)Action.UPDATECATEGORY:
                            GeneralResponseResult generalbooleanResult = await ui.UpdateCategoryList (targetId, temp, MainActivity.authentication);
                            break;
                        }
                        // Reached after any ACTION case, including the 0 default that matched
                        // none.
                        Finish ();
                    } else {
                        Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder (this);
                        Android.App.AlertDialog alert = builder.Create ();
                        alert.SetTitle (GetString(Resource.String.error));
                        alert.SetMessage (GetString(Resource.String.noUserError));
                        alert.SetCancelable (false);
                        alert.SetButton (GetString(Resource.String.ok), (c, i) => {
                            alert.Cancel ();
                        });
                        alert.Show ();
                    }
                } else if (temp.Count == 1 && temp [0] == 0) {
                    Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder (this);
                    Android.App.AlertDialog alert = builder.Create ();
                    alert.SetTitle(GetString(Resource.String.error));
                    alert.SetMessage(GetString(Resource.String.noUserError));
                    alert.SetCancelable (false);
                    alert.SetButton(GetString(Resource.String.ok), (c, o) => {
                        alert.Cancel ();
                    });
                    alert.Show ();
                } else if (Intent.GetBooleanExtra ("FROMSTATUS", true)) {
                    pb.Visibility = ViewStates.Visible;
                    // A leading 0 is dropped before sending, so [0, 12] is sent as [12].
                    if (temp.Count != 0 && temp [0] == 0)
                        temp.RemoveAt (0);
                    // If the call throws, the default-constructed result created here is the one
                    // whose Success is checked below.
                    FeedFiltersHandlerResult filterResult = new FeedFiltersHandlerResult ();
                    try {
                        filterResult = await ui.FeedFiltersHandler (true, false, false, temp, MainActivity.authentication);
                    } catch (Exception ex) {
                        Log.Debug (TAG, ex.Message);
                    }
                    pb.Visibility = ViewStates.Gone;
                    if (!filterResult.Success) {
                        Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder (this);
                        Android.App.AlertDialog alert = builder.Create ();
                        alert.SetTitle (GetString (Resource.String.error));
                        alert.SetMessage (filterResult.Message);
                        alert.SetCancelable (false);
                        alert.SetButton (GetString (Resource.String.ok), (c, s) => {
                            alert.Cancel ();
                        });
                        alert.Show ();
                    }
                    // The Ok result and Finish follow whether or not the error alert was shown.
                    SetResult (Result.Ok, new Intent (this, typeof(NewsFeedActivity)));
                    Finish ();
                } else {
                    // For a caller that composes a post, the ticked ids and the total number of
                    // groups are returned as extras.
                    Intent postStatus = new Intent (this, typeof(PostStatusActivity));
                    postStatus.PutExtra ("SELECTED", adapter.getBelongsTo ().ToArray ());
                    postStatus.PutExtra ("NUMOFGROUP", result.listOfGroup.Count);
                    SetResult (Result.Ok, postStatus);
                    Finish ();
                }
            };
            // Control returns to the UI thread here while categories load; the handlers above are
            // already registered but depend on the adapter created below.
            result = await ui.FriendCategories (targetId, MainActivity.authentication);
            pb.Visibility = ViewStates.Gone;
            if (result.success) {
                // A non-empty SELECTED replaces the server's membership list; otherwise a null
                // list becomes empty, so the adapter always receives a list.
                if (selected != null && selected.Length != 0)
                    result.listOfBelongs = selected.ToList ();
                else if (result.listOfBelongs == null) {
                    result.listOfBelongs = new List<long> ();
                }
                adapter = new FriendCategoryAdapter (this, result.listOfGroup, result.listOfBelongs);
                categoryList.Adapter = adapter;
            } else {
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder (this);
                Android.App.AlertDialog alert = builder.Create ();
                alert.SetTitle (GetString(Resource.String.error));
                alert.SetMessage (result.errorText);
                alert.SetCancelable (false);
                alert.SetButton (GetString(Resource.String.ok), (c, e) => {
                    alert.Cancel ();
                });
                alert.Show ();
            }
            // Enabled only when loading succeeded, because adapter is still null after a failure.
            donebutton.Enabled = adapter != null;
        }
    }
}
