/*
 * Renders each SearchSuggestion as either a user row (name, an age/gender/location line, trust
 * indicators, photo and power level) or a hashtag row, reusing inflated rows through a
 * SearchRowViewHolder kept in the row's Tag. The list is public because SearchActivity reads
 * list[e.Position] when an item is clicked. GetItem and GetItemId return null and 0, so rows are
 * identified only by their position in that list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	public class SearchHistoryAdapter : BaseAdapter
	{
		/// <summary>
		/// Held without copying; Count and GetView index it directly, so it must not be null.
		/// </summary>
		public List<SearchSuggestion> list;
		Activity context;
		ListView searchHistorylistView;

		public SearchHistoryAdapter(Activity Context, List<SearchSuggestion> list, ListView listView)
		{
			context = Context;
			this.list = list;
			this.searchHistorylistView = listView;
		}
		public override int Count
		{
			get { return list.Count; }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public override long GetItemId(int position)
		{
			return 0;
		}

		/// <summary>
		/// Sends the user number as a string through getRecentSearch, ignoring the reply and
		/// swallowing a WebException.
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
			
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View rowView = convertView;
            SearchRowViewHolder viewHolder;
			SearchSuggestion searchHistory = list[position];

            // Child views are looked up only when a row is newly inflated; recycled rows reuse the
            // holder cached in Tag.
            if (rowView == null) {
                viewHolder = new SearchRowViewHolder();
				rowView = context.LayoutInflater.Inflate(Resource.Layout.searchhistorylistitem, parent, false);

				viewHolder.userContainer = rowView.FindViewById<RelativeLayout> (Resource.Id.rltvContainer);
				viewHolder.HashTagTextView = rowView.FindViewById<TextView> (Resource.Id.textViewHashtag);
				viewHolder.userNameTextView = rowView.FindViewById<TextView> (Resource.Id.userNameTextView);
				viewHolder.userDetailTextView = rowView.FindViewById<TextView> (Resource.Id.userDetailTextView);
				viewHolder.imgUserProfile = rowView.FindViewById<ImageView> (Resource.Id.imgvwProfilePicture);
				viewHolder.imgPowerUserLevel = rowView.FindViewById<ImageView> (Resource.Id.imgvwPowerUserLevel);
				viewHolder.trustBuiltProgressBar = rowView.FindViewById<RoundCornerProgressBar> (Resource.Id.userTrustedProgressBar);
				viewHolder.ringProgressView = rowView.FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgressView);

                rowView.Tag = viewHolder;
            } else {
                viewHolder = rowView.Tag as SearchRowViewHolder;
            }
				
			
			// Both branches set the visibility of all four views because a recycled row may last
			// have shown the other kind of suggestion.
			if (searchHistory.isVelsavoUser) {
					
				viewHolder.HashTagTextView.Visibility = ViewStates.Gone;
				viewHolder.userContainer.Visibility = ViewStates.Visible;
				viewHolder.userNameTextView.Visibility = ViewStates.Visible;
				viewHolder.userDetailTextView.Visibility = ViewStates.Visible;
					
				if (!String.IsNullOrEmpty (searchHistory.UserInfo.name)) {
					viewHolder.userNameTextView.Text = searchHistory.UserInfo.name;
				}
					
				// The detail line joins the parts that are present with ", ": age 30, gender "F"
				// and location "Lyon" give "30, F, Lyon", while age and location alone give "30,
				// Lyon".
				bool isAgeNotEmpty = false;
				bool isGenderNotEmpty = false;
					
				if (!String.IsNullOrEmpty (searchHistory.UserInfo.age.ToString())) {
					viewHolder.userDetailTextView.Text = searchHistory.UserInfo.age.ToString ();
					isAgeNotEmpty = true;
				}

				if (!String.IsNullOrEmpty (searchHistory.UserInfo.gender)) {
					isGenderNotEmpty = true;
					if (isAgeNotEmpty)
						viewHolder.userDetailTextView.Text += ", ";
					
					viewHolder.userDetailTextView.Text += searchHistory.UserInfo.gender;
				}
					
				if (!String.IsNullOrEmpty (searchHistory.UserInfo.location)) {
					//Add , if either age or gender is not null
					if (isAgeNotEmpty || isGenderNotEmpty)
						viewHolder.userDetailTextView.Text += ", ";

					viewHolder.userDetailTextView.Text += searchHistory.UserInfo.location;
				}

				// A zero percentage hides the indicator with Invisible rather than Gone, so the
				// row layout keeps its space.
				if (searchHistory.UserInfo.TrustLoopPercentage == 0) {
					viewHolder.ringProgressView.Visibility = ViewStates.Invisible;
				} else {
					viewHolder.ringProgressView.Visibility = ViewStates.Visible;
					viewHolder.ringProgressView.SetPercent ((float)searchHistory.UserInfo.TrustLoopPercentage);
				}

				if (searchHistory.UserInfo.TrustBarPercentage == 0) {
					viewHolder.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
				} else {
					viewHolder.trustBuiltProgressBar.Visibility = ViewStates.Visible;
					viewHolder.trustBuiltProgressBar.SetProgress ((float)searchHistory.UserInfo.TrustBarPercentage);
				}

				TrustFlowUserImageUtility.SetUserImage (viewHolder.imgUserProfile, searchHistory.UserInfo.profilePhotos [50], searchHistory.UserInfo.gender);
				TrustFlowUserImageUtility.SetPowerLevel (viewHolder.imgPowerUserLevel, searchHistory.UserInfo.powerLevel);
			}else{
				viewHolder.userContainer.Visibility = ViewStates.Gone;
				viewHolder.userNameTextView.Visibility = ViewStates.Gone;
				viewHolder.userDetailTextView.Visibility = ViewStates.Gone;
				viewHolder.HashTagTextView.Visibility = ViewStates.Visible;
				if (!String.IsNullOrEmpty (searchHistory.HashTag)) {
					// Hashtags are stored without "#", so it is added only for display.
					viewHolder.HashTagTextView.Text = "#" + searchHistory.HashTag;
				}
			}
			return rowView;
		}

        /// <summary>
        /// Inherits the photo, power-level and progress views from UserInfoViewHolder; this class
        /// adds the container and text views used by GetView.
        /// </summary>
        public class SearchRowViewHolder : UserInfoViewHolder
        {
			public RelativeLayout userContainer;
			public ImageButton userImageButton;
			public TextView userNameTextView;
			public TextView userDetailTextView;
			public TextView HashTagTextView;
        }
	}
}
