/*
 * Shows a grid of users returned by the trust flow back-history request and opens a user's profile
 * page when a cell is tapped. OnCreate sets up a custom action bar whose Done button acts as Back,
 * then starts the history request without awaiting it. When the request succeeds with a list, that
 * same list instance goes to TrustFlowBackPageUserInfoAdapter, so a grid position indexes the
 * activity's list directly. The adapter reuses recycled cells through a view holder kept in the
 * view's Tag. It downloads a photo only when the cell's URL changes, hides progress bars whose
 * value is zero, and derives first and last names from the full name when the split fields are
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "TrustFlowBackPageActivity", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]
    public class TrustFlowBackPageActivity : Activity
    {
        View actionBarView;
        GridView gvUserInfo;
        List<UserInfo> userInfoList;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LoadCustomizeActionbar();
            SetContentView(Resource.Layout.TrustFlowBackPage);
            gvUserInfo = FindViewById<GridView>(Resource.Id.gvUserInfo);
            GetUserInfoList();
            // Tap positions index userInfoList directly; this lines up because the adapter was
            // given that same list instance.
            gvUserInfo.ItemClick += (sender, e) =>
            {
               
                // Passes the tapped user's number along with the flag SpecificProfileVisit set to
                // true.
                StartActivity(new Intent(this, Java.Lang.Class.FromType(typeof(TrustFlowProfilePageActivity))).PutExtra("ProfileOwnerUserNumber", userInfoList[e.Position].userNumber).PutExtra("SpecificProfileVisit", true));
            };
        }

        private void LoadCustomizeActionbar()
        {
            ActionBar.SetDisplayShowCustomEnabled(true);
            ActionBar.SetDisplayShowHomeEnabled(false);
            ActionBar.SetDisplayShowTitleEnabled(false);
            // Inflated with a null root, so the custom view's size comes from the LayoutParams
            // passed to SetCustomView.
            var inflator = (LayoutInflater)ApplicationContext.GetSystemService(Context.LayoutInflaterService);
            actionBarView = inflator.Inflate(Resource.Layout.CustomisedActionbarText, null);
            var layout = new ActionBar.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ActionBar.SetCustomView(actionBarView, layout);
            // Invisible rather than Gone, so the logo and title keep their space in the bar
            // layout.
            actionBarView.FindViewById<Button>(Resource.Id.imgbtnLogo).Visibility = ViewStates.Invisible;
            actionBarView.FindViewById<TextView>(Resource.Id.tvTitle).Visibility = ViewStates.Invisible;
            var btnRight = actionBarView.FindViewById<Button>(Resource.Id.imgbtnRightSection);
            // Relabels the right-hand button as Done; tapping it runs OnBackPressed, which closes
            // the page the same way the Back key does.
            btnRight.Text = "Done";
            btnRight.Click += delegate
            {
                this.OnBackPressed();
            };
        }

        /// <summary>
        /// Declared async void, so OnCreate continues without waiting and the grid stays empty
        /// until the response arrives. The progress dialog is shown before the request and
        /// dismissed after it, whether or not the request succeeded.
        /// </summary>
        async void GetUserInfoList()
        {
            var progress = Utilities.BuildProgressDialog(this, "Loading...");
            var backHistoryResult = await WebDataRequest.GetTrustFlowBackHistory();
            if (backHistoryResult.Success)
            {
                // When the request fails or the list is null, no adapter is set and the grid stays
                // empty.
                userInfoList = backHistoryResult.historyList;
                if (userInfoList != null)
                {
                    TrustFlowBackPageUserInfoAdapter backPageAdapter = new TrustFlowBackPageUserInfoAdapter(this, userInfoList);
                    gvUserInfo.Adapter = backPageAdapter;
                }
            }
            progress.Dismiss();
            // Resets a static flag on the profile page after every load attempt.
            TrustFlowProfilePageActivity.BackButtonClicked = false;
        }

    }

    // Adapter for User Info listing
    public class TrustFlowBackPageUserInfoAdapter : BaseAdapter<UserInfo>
    {
        // Declare Variables
        readonly Activity activity;
        List<UserInfo> userInfoList;
        /// <summary>
        /// Passed as the length limit to Utilities.Truncate for both the first name and the last
        /// name.
        /// </summary>
        private static readonly int MAX_NAME_LENGTH = 5;

        // Constructor
        public TrustFlowBackPageUserInfoAdapter(Activity activity, List<UserInfo> userInfoList)
        {
            this.activity = activity;
            this.userInfoList = userInfoList;
        }

        // Get cell from desired index
        public override UserInfo this[int index]
        {
            get { return userInfoList[index]; }
        }

        /// <summary>
        /// Every cell uses one layout, so each recycled view carries a holder of the same type.
        /// </summary>
        public override int ViewTypeCount
        {
            get
            {
                return 1;
            }
        }

        // Number of cells
        public override int Count
        {
            get { return userInfoList.Count; }
        }

        // Get item ID
        public override long GetItemId(int position)
        {
            return position;
        }

        // Populate the cell
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A null holder after the inflate branch means the view was recycled and already has a
            // holder in its Tag.
            TrustFlowUserInfoViewHolder holder = null;
            var item = userInfoList[position];
            var view = convertView;

            if (view == null) // no view to re-use, create new
            {
                holder = new TrustFlowUserInfoViewHolder();
                // Inflated with attachToRoot false, so the grid itself attaches the row; child
                // views are looked up once here and cached in the holder.
                view = activity.LayoutInflater.Inflate(Resource.Layout.TrustFlowBackPageUserInfoAdapter, parent, false);
                holder.txtFirstName = view.FindViewById<TextView>(Resource.Id.txtFirstName);
                holder.txtLastName = view.FindViewById<TextView>(Resource.Id.txtLastName);
                holder.imgUserProfile = view.FindViewById<ImageView>(Resource.Id.imgUserProfile);
                holder.imgUserPowerLevel = view.FindViewById<ImageView>(Resource.Id.imgUserPowerLevel);
                holder.trustLoopProgressBar = view.FindViewById<ColorfulRingProgressView>(Resource.Id.trustLoopProgressBar);
                holder.trustBuiltProgressBar = view.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar);
                view.Tag = holder;
            }

            if (holder == null) // re-use the holder of the recycled view
                holder = (TrustFlowUserInfoViewHolder)view.Tag;

            BindData(holder, item);
            return view;
        }

        // Bind data to UI
        private void BindData(TrustFlowUserInfoViewHolder holder, UserInfo trustFlowUserInfo)
        {
            // The image view's Tag records the last URL requested for this cell, so rebinding the
            // same user does not start the download again.
            var previousUrl = (string)holder.imgUserProfile.Tag;

            var imageUrl = trustFlowUserInfo.profilePhotos[80]; // 80 size photo on list
            if (string.IsNullOrEmpty(previousUrl) || previousUrl != imageUrl)
            {
                // Cancels the download started for the user this recycled cell showed before, so
                // that earlier task is stopped before the new one begins.
                if (holder.changeDefinedUserImageTask != null)
                {
                    holder.changeDefinedUserImageTask.Cancel(true);
                }
                holder.changeDefinedUserImageTask = new ChangeDefinedUserImageTask(imageUrl, holder.imgUserProfile);
                holder.changeDefinedUserImageTask.Execute();
                holder.imgUserProfile.Tag = imageUrl;
            }
                
            TrustFlowUserImageUtility.SetPowerLevel(holder.imgUserPowerLevel, trustFlowUserInfo.powerLevel);

            // Zero hides the ring. The else branch sets Visible again, because a recycled cell may
            // still be hidden from an earlier user.
            if (trustFlowUserInfo.TrustLoopPercentage == 0)
            {
                holder.trustLoopProgressBar.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.trustLoopProgressBar.Visibility = ViewStates.Visible;
                holder.trustLoopProgressBar.SetPercent((float)trustFlowUserInfo.TrustLoopPercentage);
            }

            if (trustFlowUserInfo.TrustBarPercentage == 0)
            {
                holder.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                holder.trustBuiltProgressBar.SetProgress((float)trustFlowUserInfo.TrustBarPercentage);
            }

            // Falls back to the full name: for "Ana Maria Lopez" with no first or last name, the
            // first name is "Ana" and the last name is "Maria Lopez", the text after the first
            // space; both are then truncated.
            var splitName = trustFlowUserInfo.name.Split(' ');
            var firstName = !string.IsNullOrEmpty(trustFlowUserInfo.firstName) ? trustFlowUserInfo.firstName : splitName[0];

            holder.txtFirstName.Text = Utilities.Truncate(firstName, MAX_NAME_LENGTH);

            if (!string.IsNullOrEmpty(trustFlowUserInfo.lastName))
            {
                holder.txtLastName.Text = Utilities.Truncate(trustFlowUserInfo.lastName, MAX_NAME_LENGTH);
            }
            else
            {
                // More than one piece means the name contains at least one space.
                if (splitName.Length > 1)
                {
                    int spaceIndex = trustFlowUserInfo.name.IndexOf(' ');

                    holder.txtLastName.Text = Utilities.Truncate(trustFlowUserInfo.name.Substring(spaceIndex + 1), MAX_NAME_LENGTH);
                }
                else
                {
                    // Cleared explicitly so a recycled cell does not keep the previous user's last
                    // name.
                    holder.txtLastName.Text = "";
                }
            }
        }
    }
}
