/*
 * Binds trusted-people rows to the ListView, reusing row views through a holder kept in each row's
 * Tag. The adapter keeps the very list it is given, so the activity can append pages to it and
 * call NotifyDataSetChanged. Each row's clickable views carry the current position in their tags.
 * The four shared click handlers read that position to find the person, then open the profile,
 * message or trust-history screen, or toggle the favorite star through a web request.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using System;
using Android.OS;
using Android.Graphics;

namespace Velsavo.NewAndroidApp
{
	public class TrustFlowTrustedPeopleListAdapter : BaseAdapter<TrustFlowUserProfileInfo>
	{
		Activity activity;
		/// <summary>
		/// Held by reference, not copied, so changes the owner makes show up after a data-set
		/// notification.
		/// </summary>
		List<TrustFlowUserProfileInfo> trustFlowUserInfos;

		public TrustFlowTrustedPeopleListAdapter(Activity activity, List<TrustFlowUserProfileInfo> trustFlowUserInfos)
		{
			this.activity = activity;
			this.trustFlowUserInfos = trustFlowUserInfos;
		}

		public override TrustFlowUserProfileInfo this[int index]
		{
			get { return trustFlowUserInfos[index]; }
		}

		public override int ViewTypeCount
		{
			get { return 1; }
		}

		public override int Count
		{
			get { return trustFlowUserInfos.Count; }
		}

		/// <summary>
		/// Ids are positions, so they change meaning when the list changes.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			TrustFlowUserInfoViewHolder holder = null;

			TrustFlowUserProfileInfo currentUserInfo = trustFlowUserInfos[position];

			// A recycled row without a holder tag falls through to inflation, just like a null
			// convertView.
			if (convertView != null)
				holder = convertView.Tag as TrustFlowUserInfoViewHolder;

			if (holder == null)
			{
				holder = new TrustFlowUserInfoViewHolder();
				convertView = this.activity.LayoutInflater.Inflate(Resource.Layout.TrustFlowPeopleTrustRowLayout, parent, false);
				holder.txtFirstName = convertView.FindViewById<TextView>(Resource.Id.txtFirstName);
				holder.txtLastName = convertView.FindViewById<TextView>(Resource.Id.txtLastName);
				holder.btnMessage = convertView.FindViewById<Button>(Resource.Id.btnMessage);
				holder.trustBuiltProgressBar = convertView.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar);
				holder.txtTrustBuiltDescription = convertView.FindViewById<TextView>(Resource.Id.txtTrustBuiltDescription);
				holder.trustLoopProgressBar = convertView.FindViewById<ColorfulRingProgressView>(Resource.Id.progress_view);
				holder.imgTrust = convertView.FindViewById<ImageView>(Resource.Id.imgTrust);
				holder.imgUserProfile = convertView.FindViewById<ImageView>(Resource.Id.imgUserProfile);
				holder.imgUserPowerLevel = convertView.FindViewById<ImageView>(Resource.Id.imgUserPowerLevel);
				holder.imgCircleOfTrust = convertView.FindViewById<ImageView>(Resource.Id.imgCircleOfTrust);
				// Handlers are attached once per inflated row, not once per bind, so they must
				// read the position from tags rather than capture it.
				holder.imgUserProfile.Click += OnClickUserProfileImage;
				holder.btnMessage.Click += OnClickMessageButton;
				holder.txtTrustBuiltDescription.Click += OnClickTrustBuiltDescriptionText;
				holder.imgTrust.Click += OnClickTrustImage;
				convertView.Tag = holder;
			}

			// Refreshed on every bind because a recycled row may now show a different position.
			holder.imgTrust.Tag = position;
			holder.btnMessage.Tag = position;
			holder.txtTrustBuiltDescription.Tag = position;
			// Uses a keyed tag because the plain Tag of imgUserProfile holds the photo URL that
			// BindData compares.
			holder.imgUserProfile.SetTag(Resource.Id.rel_with_shadow_card_content, position);

			BindData(holder, currentUserInfo);
			return convertView;
		}

		/// <summary>
		/// Fills one row's views from one person. The name falls back to splitting userInfo.name:
		/// "Ana Maria Lopez" with no first or last name yields "Ana" and "Maria Lopez", and a
		/// one-word name gives an empty last name.
		/// </summary>
		public void BindData(TrustFlowUserInfoViewHolder holder, TrustFlowUserProfileInfo trustFlowUserInfo)
		{
			//User Name
			var nameArray = trustFlowUserInfo.userInfo.name.Split(' ');
			holder.txtFirstName.Text = !string.IsNullOrEmpty(trustFlowUserInfo.userInfo.firstName) ? trustFlowUserInfo.userInfo.firstName : nameArray[0];
			if (!string.IsNullOrEmpty(trustFlowUserInfo.userInfo.lastName))
			{
				holder.txtLastName.Text = trustFlowUserInfo.userInfo.lastName;
			}
			else if (nameArray.Length > 1)
			{
				int index = trustFlowUserInfo.userInfo.name.IndexOf(' ');
				holder.txtLastName.Text = trustFlowUserInfo.userInfo.name.Substring(index + 1);
			}
			else
			{
				holder.txtLastName.Text = "";
			}

			if (trustFlowUserInfo.IsTop25)
			{
				holder.imgTrust.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.activity_my_profile_my_posts_my_trust_star_on));
			}
			else
			{
				holder.imgTrust.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.activity_my_profile_my_posts_my_trust_star_off));
			}


			//User profile image
			var profilePhotoURL = trustFlowUserInfo.userInfo.profilePhotos[ImageSizeUtil.SizeType.ProfileTrustPeoples];
			// The image view's plain Tag holds the URL last loaded into it, so a download restarts
			// only when the row shows a different photo; any earlier task for this row is
			// cancelled first.
			var previouslyUsedResource = (string)holder.imgUserProfile.Tag;
			if (string.IsNullOrEmpty(previouslyUsedResource) || previouslyUsedResource != profilePhotoURL)
			{
				holder.imgUserProfile.Visibility = ViewStates.Visible;
				if (holder.changeDefinedUserImageTask != null)
					holder.changeDefinedUserImageTask.Cancel(true);
				holder.changeDefinedUserImageTask = new ChangeDefinedUserImageTask(profilePhotoURL, holder.imgUserProfile);
				holder.changeDefinedUserImageTask.Execute();
				holder.imgUserProfile.Tag = profilePhotoURL;
			}

			//User power level image
			TrustFlowUserImageUtility.SetPowerLevel(holder.imgUserPowerLevel, trustFlowUserInfo.userInfo.powerLevel);
			//Circle progress bar view of the profile
			holder.trustLoopProgressBar.SetPercent((float)trustFlowUserInfo.userInfo.TrustLoopPercentage);
			// The circle-of-trust badge appears only at exactly 100 percent; Invisible keeps its
			// space in the layout.
			if (trustFlowUserInfo.userInfo.TrustLoopPercentage == 100)
			{
				holder.imgCircleOfTrust.Visibility = ViewStates.Visible;
			}
			else
			{
				holder.imgCircleOfTrust.Visibility = ViewStates.Invisible;
			}
			//Set Progress
			holder.trustBuiltProgressBar.SetProgress((float)trustFlowUserInfo.userInfo.TrustBarPercentage);

			//trust history text
			var trust_duration = TrustFlowUtility.GetTrustDuration(trustFlowUserInfo.TrustDate);
			// An empty duration hides the history text but keeps its space in the layout.
			if (string.IsNullOrEmpty(trust_duration))
			{
				holder.txtTrustBuiltDescription.Visibility = ViewStates.Invisible;
			}
			else
			{
				holder.txtTrustBuiltDescription.Visibility = ViewStates.Visible;
				holder.txtTrustBuiltDescription.Text = TrustFlowUtility.GetTrustHistoryText(trustFlowUserInfo.TransactionCount, trust_duration);
			}
		}

		public async void rdrcToUserProfile(Activity act, int userno)
		{
			await TrustFlowUtility.RedirectToUserProfilePage(act, userno);
		}

		/// <summary>
		/// Reads the position from the keyed tag set in GetView, opens the profile screen for that
		/// user number, and also passes the number to rdrcToUserProfile.
		/// </summary>
		private void OnClickUserProfileImage(object sender, EventArgs e)
		{
			int position = (int)(sender as ImageView).GetTag(Resource.Id.rel_with_shadow_card_content);
			var user_info = trustFlowUserInfos[position];
			activity.StartActivity(new Intent(activity, typeof(TrustFlowProfilePageActivity)).PutExtra("ProfileOwnerUserNumber", user_info.userInfo.userNumber).PutExtra("SpecificProfileVisit", true));
			rdrcToUserProfile(activity, user_info.userInfo.userNumber);
		}

		/// <summary>
		/// The position in the button's Tag picks the person whose user number the compose screen
		/// receives.
		/// </summary>
		private void OnClickMessageButton(object sender, EventArgs e)
		{
			Button btnMessage = (sender as Button);
			int position = (int)btnMessage.Tag;
			var user_info = trustFlowUserInfos[position];
			activity.StartActivity(new Intent(activity, typeof(ComposeMsgActivity)).PutExtra("MarketUserNumber", user_info.userInfo.userNumber));
		}

		private void OnClickTrustBuiltDescriptionText(object sender, EventArgs e)
		{
			TextView txtTrustBuiltDescription = (sender as TextView);
			int position = (int)txtTrustBuiltDescription.Tag;
			var user_info = trustFlowUserInfos[position];
			activity.StartActivity(new Intent(activity, typeof(TrustFlowTrustBuiltHistoryPage)).PutExtra("ProfileOwnerUserNumber", user_info.userInfo.userNumber));
		}

		/// <summary>
		/// Toggles the favorite star: a starred person is sent RemoveFavorite and others
		/// AddFavorite. The icon and IsTop25 change only on the matching success status, so a later
		/// rebind shows the same state. Any feedback string from the server is shown as a toast
		/// whatever the status.
		/// </summary>
		private async void OnClickTrustImage(object sender, EventArgs e)
		{
			ImageView imgTrust = (sender as ImageView);
			int position = (int)imgTrust.Tag;
			var currentUserInfo = trustFlowUserInfos[position];

			if (currentUserInfo.IsTop25)
			{
				var setTrustedPeopleToFavoriteResult =
					await new WebDataRequestHandler().UpdateFavoriteStatus(currentUserInfo.userInfo.userNumber, "RemoveFavorite", MainActivity.authentication);
				if (setTrustedPeopleToFavoriteResult.ActionStatus == TrustFlowUserFavoriteActionStatus.RemoveSuccess)
				{
					imgTrust.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.activity_my_profile_my_posts_my_trust_star_off));
					currentUserInfo.IsTop25 = false;
				}
				if (!string.IsNullOrEmpty(setTrustedPeopleToFavoriteResult.FeedBackString))
				{
					Toast.MakeText(activity, setTrustedPeopleToFavoriteResult.FeedBackString, ToastLength.Short).Show();
				}
			}
			else
			{
				var setTrustedPeopleToFavoriteResult =
					await new WebDataRequestHandler().UpdateFavoriteStatus(currentUserInfo.userInfo.userNumber, "AddFavorite", MainActivity.authentication);
				if (setTrustedPeopleToFavoriteResult.ActionStatus == TrustFlowUserFavoriteActionStatus.AddSuccess)
				{
					imgTrust.SetImageDrawable(ContextCompat.GetDrawable(activity, Resource.Drawable.activity_my_profile_my_posts_my_trust_star_on));
					currentUserInfo.IsTop25 = true;
				}
				if (!string.IsNullOrEmpty(setTrustedPeopleToFavoriteResult.FeedBackString))
				{
					Toast.MakeText(activity, setTrustedPeopleToFavoriteResult.FeedBackString, ToastLength.Short).Show();
				}
			}
		}
	}
}
