/*
 * Binds UserInfo items to rows showing the name, an age/gender/location line, trust ring and bar,
 * photo and power level. Each row container gets its click handler once, when the row is inflated.
 * GetView writes the current position into the container's Tag on every bind, and the handler
 * reads it back to find the user, opens that user's profile and calls recordUserSearch.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;
using Android.Views;

namespace Velsavo.NewAndroidApp
{
	public class SearchUserAdapter : BaseAdapter<UserInfo>
	{
		readonly Activity context;
		readonly ListView userSection;
		public List<UserInfo> users;

		public SearchUserAdapter (ListView UserSection, Activity context, List<UserInfo> Users)
		{
			this.context = context;
			users = Users;
			userSection = UserSection;
		}

		public override UserInfo this [int index] {
			get { return users [index]; }
		}

		public override int ViewTypeCount {
			get { return 1; }
		}

		public override int Count {
			get { return users.Count; }
		}

		public override long GetItemId (int position)
		{
			// The position doubles as the item id, since users carry no separate id here.
			return position;
		}

		/// <summary>
		/// Wraps the awaited profile redirect so the click handler can start it without awaiting.
		/// </summary>
		public async void rdrcToProfile(Activity act, int userno) {
			await TrustFlowUtility.RedirectToUserProfilePage (act, userno);
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			SearchUserHolder holder;
			UserInfo user = users [position];
			if (convertView == null) {
				holder = new SearchUserHolder ();
				convertView = context.LayoutInflater.Inflate (Resource.Layout.searchuserlistitem, parent, false);
				holder.userContainer = convertView.FindViewById<RelativeLayout> (Resource.Id.rltvContainer);
				holder.userNameTextView = convertView.FindViewById<TextView> (Resource.Id.userNameTextView);
				holder.userDetailTextView = convertView.FindViewById<TextView> (Resource.Id.userDetailTextView);
				holder.imgUserProfile = convertView.FindViewById<ImageView> (Resource.Id.imgvwProfilePicture);
				holder.imgPowerUserLevel = convertView.FindViewById<ImageView> (Resource.Id.imgvwPowerUserLevel);
				holder.ringProgressView = convertView.FindViewById<ColorfulRingProgressView> (Resource.Id.ringProgressView);
				holder.trustBuiltProgressBar = convertView.FindViewById<RoundCornerProgressBar> (Resource.Id.userTrustedProgressBar);

				// Attached once per inflated row. Because rows are recycled for other positions,
				// the user is looked up through Tag rather than the position captured when the
				// handler was created.
				holder.userContainer.Click += delegate(object sender, System.EventArgs e) {
					int pos = (int)(sender as RelativeLayout).Tag;
					UserInfo userToUpdate = users [pos];

					// Neither call is awaited; recordUserSearch starts as soon as the redirect
					// reaches its first await.
					rdrcToProfile(context, userToUpdate.userNumber);
                    recordUserSearch(userToUpdate.userNumber);
				};

				convertView.Tag = holder;
			} else {
				try {
					holder = (SearchUserHolder)convertView.Tag;
				} catch (Exception) {
					holder = null;
					return convertView;
				}
			}
			holder.userNameTextView.Text = user.name;
			bool isAgeNotEmpty = false;
			bool isGenderNotEmpty = false;

			// Parts that are present are joined with ", ", for example "30, F, Lyon", or "F, Lyon"
			// when age yields an empty string.
			if (!String.IsNullOrEmpty(user.age.ToString()))
			{
				holder.userDetailTextView.Text = user.age.ToString();
				isAgeNotEmpty = true;
			}

			if (!String.IsNullOrEmpty(user.gender))
			{
				isGenderNotEmpty = true;
				if (isAgeNotEmpty)
					holder.userDetailTextView.Text += ", ";

				holder.userDetailTextView.Text += user.gender;
			}
			
			if (!String.IsNullOrEmpty(user.location))
			{
				//Add , if either age or gender is not null
				if (isAgeNotEmpty || isGenderNotEmpty)
					holder.userDetailTextView.Text += ", ";

				holder.userDetailTextView.Text += user.location;
			}

			// A zero percentage hides the indicator with Invisible, keeping its space in the row.
			if (user.TrustLoopPercentage == 0) {
				holder.ringProgressView.Visibility = ViewStates.Invisible;
			} else {
				holder.ringProgressView.Visibility = ViewStates.Visible;
				holder.ringProgressView.SetPercent ((float)user.TrustLoopPercentage);
			}

			if (user.TrustBarPercentage == 0) {
				holder.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
			} else {
				holder.trustBuiltProgressBar.Visibility = ViewStates.Visible;
				holder.trustBuiltProgressBar.SetProgress ((float)user.TrustBarPercentage);
			}

			TrustFlowUserImageUtility.SetUserImage (holder.imgUserProfile, user.profilePhotos [50], user.gender);
			TrustFlowUserImageUtility.SetPowerLevel (holder.imgPowerUserLevel, user.powerLevel);
			// Must be refreshed on every bind because the click handler reads it; a stale value
			// would open a different user.
			holder.userContainer.Tag = position;
			return convertView;
		}

		/// <summary>
		/// Sends the user number through getRecentSearch, ignoring the reply and swallowing a
		/// WebException.
		/// </summary>
		public async void recordUserSearch(int userNumber) {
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
		/// Extends Java.Lang.Object so instances can be stored in a view's Tag.
		/// </summary>
		public class SearchUserHolder : Java.Lang.Object
		{
			public RelativeLayout userContainer;
			public ImageView imgUserProfile { get; set; }
			public TextView userNameTextView;
			public TextView userDetailTextView;
			public ImageView imgPowerUserLevel { get; set; }
			public ColorfulRingProgressView ringProgressView { get; set; }
			public RoundCornerProgressBar trustBuiltProgressBar { get; set; }
		}
	}
}
