/*
 * Shows the people-search results. OnCreate reads the static SearchActivity.UserSearchResult set
 * by searchPeople, copies its searchResultsList into users, and binds that list through
 * SearchUserAdapter. The action-bar button, labelled done, just finishes the activity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.App;

namespace Velsavo.NewAndroidApp
{
	[Activity (Label = "SearchUserActivity", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class SearchUserActivity : Activity
	{
		public ListView UserSection;
		public List<UserInfo> users;
		public SearchUserAdapter adapter;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.searchuser);
			//UI
			Title = "";
			ActionBar.SetCustomView(Resource.Layout.MobileProfileActivityActionBar);
			ActionBar.SetDisplayShowCustomEnabled(true);
			Button menu = FindViewById<Button>(Resource.Id.mobileprofileCancelButton);
            menu.SetText(Resource.String.done);
			menu.Click += delegate {
				Finish();
			};

			UserSection = FindViewById<ListView> (Resource.Id.listFeedback);
            //User data
            UserSearchHandlerResult result = SearchActivity.UserSearchResult;
            // A missing result or list yields an empty list rather than null, so the adapter can
            // always count its rows.
            if (result != null && result.searchResultsList != null) {
				users = new List<UserInfo> (result.searchResultsList);
			} else {
				users = new List<UserInfo> ();
			}
				
			// The adapter is attached only when the layout actually contains the list view.
			if(users!= null && UserSection!= null){
					
				adapter = new SearchUserAdapter (UserSection, this, users);
				UserSection.Adapter = adapter;
			}
		}
	}
}
