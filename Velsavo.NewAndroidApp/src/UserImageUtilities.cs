/*
 * Fills a user info view holder with the user's avatar, title badge colour and power-level icon.
 * Data comes either from the UserInfo passed to the constructor, through BindData(bool), or from a
 * server lookup by user number, through BindData(int, bool). Both run SetUserImage, SetTitleBadge
 * and SetPowerLevel in that order, and only when context, holder and userInfo are all non-null.
 * SetUserImage shows a gender default at once and starts a ChangeDefinedUserImageTask to load the
 * real photo off the UI thread; the instance keeps that task so a later bind can cancel it.
 */
using System;
using System.Net;
using Android.OS;
using System.Collections.Generic;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.App;
using Android.Text.Method;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Net;
using Android.Graphics.Drawables;

namespace Velsavo.NewAndroidApp
{
	public class UserImageUtilities
	{
		public UserInfoViewHolder holder;
		public UserInfo userInfo;
		/// <summary>
		/// Most recent image task started by this instance; SetUserImage cancels it before starting
		/// another, so an older load cannot overwrite a newer one.
		/// </summary>
		public AsyncTask changeDefinedUserImageTask = null;
		public Activity context=null;

		public UserImageUtilities(Activity context,UserInfoViewHolder holder,UserInfo userInfo){
			this.context = context;
			this.holder = holder;
			this.userInfo = userInfo;
		}
		/// <summary>
		/// Leaves userInfo null, so BindData(bool) does nothing until BindData(int, bool) has
		/// fetched and stored one.
		/// </summary>
		public UserImageUtilities(Activity context,UserInfoViewHolder holder){
			this.context = context;
			this.holder = holder;
		}

		public void BindData(bool isProfilePhoto){
			if (context != null && holder!=null && userInfo!=null) {
				SetUserImage(isProfilePhoto);
				SetTitleBadge ();
				SetPowerLevel ();
			}
		}

		/// <summary>
		/// Async void: the caller cannot await it or observe its exceptions. Only a WebException or a
		/// missing entry for userNumber is handled, and either ends the method silently.
		/// </summary>
		public async void BindData(int userNumber, bool isProfilePhoto){
			// The getter takes a list of user numbers as strings, and here it holds only this one.
			List<string> Item = new List<string> ();
			Item.Add (userNumber.ToString ());
			UserInfoGetter getter = new UserInfoGetter ();
			UserInfoHandlerResult UserInfoList = null;
			try{
				UserInfoList = await getter.GetUserInfo (Item, MainActivity.authentication);
			}catch(WebException e){
				return;
			}
			// Returns when the response has no entry for userNumber.
			try{
				userInfo=UserInfoList.users [userNumber];
			}catch(KeyNotFoundException){
				return;
			}
			// A null value stored for the user also ends here with nothing bound.
			if (context != null && holder!=null && userInfo!=null) {
				SetUserImage(isProfilePhoto);
				SetTitleBadge ();
				SetPowerLevel ();
			}
		}

		private void SetUserImage(bool isProfilePhoto)
		{
			
			// Profile screens use the 200 photo entry and other places the 80 entry.
			var userImage = isProfilePhoto ? userInfo.profilePhotos[200] : userInfo.profilePhotos[80];
			var gender = userInfo.gender;
			// Anything other than exactly "Female" or "Male" gets the unknown avatar. This
			// placeholder stays when the photo URL is null or empty.
			if (gender.Equals("Female"))
			{
				holder.userImage.SetImageResource(Resource.Drawable.defaultfemaleavatar);
			}
			else if (gender.Equals("Male"))
			{
				holder.userImage.SetImageResource(Resource.Drawable.defaultmaleavatar);
			}
			else
			{
				holder.userImage.SetImageResource(Resource.Drawable.defaultunknownavatar);
			}

			if (!string.IsNullOrEmpty(userImage))
			{
				// Cancel(false) does not interrupt a running download, but a cancelled AsyncTask
				// skips OnPostExecute, so its bitmap is never applied.
				if (changeDefinedUserImageTask != null)
				{
					changeDefinedUserImageTask.Cancel(false);
				}

				changeDefinedUserImageTask = new ChangeDefinedUserImageTask(userImage, holder.userImage);
				changeDefinedUserImageTask.Execute();
				if (holder.userImage != null)
				{
					holder.userImage.SetTag(Resource.Id.MyFirstTag, holder.userImage);
				}
				else
				{
					System.Console.WriteLine("Im here");
				}
				
			}  // if exists profile photo url
		}

		public void SetTitleBadge()
		{
			// A colour with no matching case keeps the drawable's own default colour.
			var titleBadgeDrawable = new TitleBadgeDrawable(context);
			switch (userInfo.color)
			{
				case GaugeColor.DarkGreen:
					titleBadgeDrawable.setUpColor(Resource.Color.titleBadge_dark_green);
					break;
				case GaugeColor.LightGreen:
					titleBadgeDrawable.setUpColor(Resource.Color.titleBadge_loght_green);
					break;
				case GaugeColor.Yellow:
					titleBadgeDrawable.setUpColor(Resource.Color.titleBadge_yellow);
					break;
				case GaugeColor.DarkRed:
					titleBadgeDrawable.setUpColor(Resource.Color.titleBadge_dark_red);
					break;
				case GaugeColor.LightRed:
					titleBadgeDrawable.setUpColor(Resource.Color.titleBadge_light_red);
					break;				
				default:
					break;
			} // switch color
			
			// The Background setter needs API 16, so older versions use SetBackgroundDrawable.
			if ((int) Build.VERSION.SdkInt < 16)
			{
				holder.titleBadge.SetBackgroundDrawable(titleBadgeDrawable);
			}else
			{
				holder.titleBadge.Background = titleBadgeDrawable;
			}
		} // SetTitleBadge()


		public void SetPowerLevel()
		{
			// Made visible first, so a view hidden by an earlier call's default branch shows
			// again.
			holder.powerUserLevel.Visibility = ViewStates.Visible;
			// GetName returns null for a power level not defined in PowerUserColor; such values are
			// cast directly so the default branch hides the icon.
			var powerLevelColor = Enum.GetName(typeof (PowerUserColor), (int) userInfo.powerLevel);


			// When a name is found, parsing it back gives the same numeric value as a direct cast.
			var powerLevelButt = powerLevelColor == null ? (PowerUserColor) (int) userInfo.powerLevel : (PowerUserColor) Enum.Parse(typeof (PowerUserColor), powerLevelColor);
			// Each colour has four tiers, and Tier1 to Tier4 map to the power, good, positive and
			// great drawables.
			switch (powerLevelButt)
			{
				case PowerUserColor.Tier1Orange:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_orange_power);
					break;
				case PowerUserColor.Tier2Orange:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_orange_good);
					break;
				case PowerUserColor.Tier3Orange:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_orange_positive);
					break;
				case PowerUserColor.Tier4Orange:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_orange_great);
					break;
				case PowerUserColor.Tier1Green:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_green_power);
					break;
				case PowerUserColor.Tier2Green:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_green_good);
					break;
				case PowerUserColor.Tier3Green:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_green_positive);
					break;
				case PowerUserColor.Tier4Green:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_green_great);
					break;
				case PowerUserColor.Tier1Blue:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_blue_power);
					break;
				case PowerUserColor.Tier2Blue:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_blue_good);
					break;
				case PowerUserColor.Tier3Blue:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_blue_positive);
					break;
				case PowerUserColor.Tier4Blue:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_blue_great);
					break;
				case PowerUserColor.Tier1Red:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_red_power);
					break;
				case PowerUserColor.Tier2Red:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_red_good);
					break;
				case PowerUserColor.Tier3Red:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_red_positive);
					break;
				case PowerUserColor.Tier4Red:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_red_great);
					break;
				case PowerUserColor.Tier1Purple:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_purple_power);
					break;
				case PowerUserColor.Tier2Purple:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_purple_good);
					break;
				case PowerUserColor.Tier3Purple:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_purple_positive);
					break;
				case PowerUserColor.Tier4Purple:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_purple_great);
					break;
				case PowerUserColor.Tier1Teal:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_teal_power);
					break;
				case PowerUserColor.Tier2Teal:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_teal_good);
					break;
				case PowerUserColor.Tier3Teal:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_teal_positive);
					break;
				case PowerUserColor.Tier4Teal:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_teal_great);
					break;
				case PowerUserColor.Tier1Bronze:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_bronze_power);
					break;
				case PowerUserColor.Tier2Bronze:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_bronze_good);
					break;
				case PowerUserColor.Tier3Bronze:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_bronze_positive);
					break;
				case PowerUserColor.Tier4Bronze:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_bronze_great);
					break;
				case PowerUserColor.Tier1Silver:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_silver_power);
					break;
				case PowerUserColor.Tier2Silver:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_silver_good);
					break;
				case PowerUserColor.Tier3Silver:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_silver_positive);
					break;
				case PowerUserColor.Tier4Silver:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_silver_great);
					break;
				case PowerUserColor.Tier1Gold:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_gold_power);
					break;
				case PowerUserColor.Tier2Gold:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_gold_good);
					break;
				case PowerUserColor.Tier3Gold:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_gold_positive);
					break;
				case PowerUserColor.Tier4Gold:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_gold_great);
					break;
				case PowerUserColor.Tier1Platinum:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_platinum_power);
					break;
				case PowerUserColor.Tier2Platinum:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_platinum_good);
					break;
				case PowerUserColor.Tier3Platinum:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_platinum_positive);
					break;
				case PowerUserColor.Tier4Platinum:
					holder.powerUserLevel.SetImageResource(Resource.Drawable.userlevel_platinum_great);
					break;
				default:
					holder.powerUserLevel.Visibility = ViewStates.Invisible;
					break;
			} // switch
			
		}
	} // class UserImageUtilities

	/// <summary>
	/// Loads one user image in the background and sets it on an ImageView. The bitmap passes from
	/// DoInBackground to OnPostExecute through a field, and the returned true is unused.
	/// </summary>
	public class ChangeDefinedUserImageTask : AsyncTask
	{
		private string path;
		private Bitmap userImgBitmap;
		private ImageView userImage;
		public ChangeDefinedUserImageTask(string path, ImageView userImage)
		{
			this.path = path;
			this.userImage = userImage;
		}
		
		protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
		{
			// Runs on a worker thread.
			userImgBitmap = ImageAssetManager.GetCircle(path);
			return true;
		}
		
		/// <summary>
		/// Runs on the UI thread after DoInBackground, unless the task was cancelled.
		/// </summary>
		protected override void OnPostExecute(Java.Lang.Object result)
		{
			try
			{
				if (userImgBitmap!=null && userImage!= null)
				{
					userImage.SetImageBitmap(userImgBitmap);
				}else{
					// With no bitmap the male default avatar is shown, replacing whichever gender
					// placeholder SetUserImage set.
					userImage.SetImageResource(Resource.Drawable.defaultmaleavatar);
				}
			} catch(Exception e)
			{
				// Failures while setting the image are logged under the ImageLoading tag, and the
				// view reference is dropped.
				Android.Util.Log.Debug ("ImageLoading", e.Message);
				userImage = null;
			}
		}
	} // class ChangeDefinedUserImageTask
} // namespace Velsavo
