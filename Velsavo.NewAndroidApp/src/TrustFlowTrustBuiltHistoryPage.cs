/*
 * Shows one profile owner's trust details and a scrolling, paged list of trust-built history.
 * OnCreate reads the owner's number from the intent and loads the owner's info. It fetches the
 * visitor info only if the downloader has none cached. The first history page is requested only
 * when both owner and visitor info exist. Each history response stores a bookmark whose Date
 * starts the next request and whose Continue tells whether more pages exist. Pages are appended to
 * one list behind the adapter, and isLoadingHistory keeps the scroll handler from starting a fetch
 * while one is running.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Threading.Tasks;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "Trust Built History", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TrustFlowTrustBuiltHistoryPage : Activity
    {
        ImageView imgUserProfile;
        ImageView imgPowerUserLevel;
        ImageView imgHandShake;
        TextView txtUserName;
        TextView txtTrustDesc;
        RoundCornerProgressBar trustBuiltProgressBar;
        ColorfulRingProgressView ringProgressView;
        ListView lvTrustBuiltHistory;
        bool isLoadingHistory;
        int profileOwnerUserNumber;

        TrustFlowUserProfileInfo userProfileInfo;
        List<TrustFlowActionHistoryAggTimeRangeBE> historyList;
        TrustFlowActionAggBookmark bookmark;
        TrustFlowTrustBuiltHistoryAdapter adapter;

        /// <summary>
        /// Static, so the value is shared across instances and overwritten each time an owner's
        /// info loads.
        /// </summary>
        public static string profileOwnerUserName;

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.TrustBuiltHistoryGridPage);
            imgHandShake = FindViewById<ImageView>(Resource.Id.imgHandShake);
            imgUserProfile = FindViewById<ImageView>(Resource.Id.imgUserProfile);
            imgPowerUserLevel = FindViewById<ImageView>(Resource.Id.imgUserPowerLevel);
            txtUserName = FindViewById<TextView>(Resource.Id.txtUserName);
            txtTrustDesc = FindViewById<TextView>(Resource.Id.txtTrustDesc);
            trustBuiltProgressBar = FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar);
            ringProgressView = FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgressView);
            lvTrustBuiltHistory = FindViewById<ListView>(Resource.Id.lvTrustBuiltHistory);
            // Defaults to 0 when the intent carries no user number.
            profileOwnerUserNumber = Intent.GetIntExtra("ProfileOwnerUserNumber", 0);

            var progress = Utilities.BuildProgressDialog(this, "Loading...");

            await GetTargetProfileOwnerUserInfo();

            if (TrustFlowUserInfoDownloader.visitorUserInfo == null)
                await TrustFlowUserInfoDownloader.GetVisitorUserInfo();

            // History needs both the profile owner and the visitor info.
            if (userProfileInfo != null && TrustFlowUserInfoDownloader.visitorUserInfo != null)
                await GetTrustBuiltHistoryList();

            progress.Dismiss();
        }

        // Get profile owner's user information
        private async Task GetTargetProfileOwnerUserInfo()
        {
            var targetProfileOwnerResult = await new WebDataRequestHandler().GetProfileOwnerUserInfo(profileOwnerUserNumber);
            // On failure or an empty result an alert is shown and userProfileInfo stays null,
            // which stops OnCreate from requesting history.
            if (targetProfileOwnerResult.Success && targetProfileOwnerResult.UserInfoList.Count != 0)
            {
                userProfileInfo = targetProfileOwnerResult.UserInfoList[0];

                TrustFlowUserImageUtility.SetUserImage(imgUserProfile, userProfileInfo.userInfo.profilePhotos[80], userProfileInfo.userInfo.gender);
                TrustFlowUserImageUtility.SetPowerLevel(imgPowerUserLevel, userProfileInfo.userInfo.powerLevel);
                // Prefers the full name; otherwise joins first and last name with a space.
                profileOwnerUserName = string.IsNullOrEmpty(userProfileInfo.userInfo.name) ? userProfileInfo.userInfo.firstName + " " + userProfileInfo.userInfo.lastName : userProfileInfo.userInfo.name;
                txtUserName.Text = profileOwnerUserName;
                var trustDuration = TrustFlowUtility.GetTrustDuration(userProfileInfo.TrustDate);

                if (string.IsNullOrEmpty(trustDuration))
                {
                    txtTrustDesc.Visibility = ViewStates.Invisible;
                }
                else
                {
                    txtTrustDesc.Visibility = ViewStates.Visible;
                    txtTrustDesc.Text = TrustFlowUtility.GetTrustHistoryText(userProfileInfo.TransactionCount, trustDuration);
                }

                ringProgressView.SetPercent((float)userProfileInfo.userInfo.TrustLoopPercentage);
                // The handshake icon is shown only while ActivityRemainderShown is false.
                imgHandShake.Visibility = (userProfileInfo.ActivityRemainderShown) ? ViewStates.Invisible : ViewStates.Visible;
                trustBuiltProgressBar.SetProgress((float)userProfileInfo.userInfo.TrustBarPercentage);
            }
            else
                Utilities.ShowAlertDialog(this, "Network Error", "Please check your network connection, and try again.", null);
        }

        // Get trust built history list
        private async Task GetTrustBuiltHistoryList(bool loadHistory = false)
        {
            // Stays set for the whole request, so the scroll handler cannot start a second,
            // overlapping fetch.
            isLoadingHistory = true;
            TrustFlowBuiltHistoryResult result;

            // The first page is requested from five days after now; later pages start from the
            // Date of the bookmark saved by the previous response.
            if (!loadHistory)
                result = await new WebDataRequestHandler().GetTrustBuiltHistory(profileOwnerUserNumber, DateTime.Now.AddDays(5), MainActivity.authentication);
            else
                result = await new WebDataRequestHandler().GetTrustBuiltHistory(profileOwnerUserNumber, bookmark.Date, MainActivity.authentication);
            
            if (result.Success)
            {
                var trustHistory = result.trustBuiltHistory;
                var trustDuration = TrustFlowUtility.GetTrustDuration(trustHistory.TrustDate);
                txtTrustDesc.Text = TrustFlowUtility.GetTrustHistoryText(trustHistory.TransactionCount, trustDuration);
                // Replaced on every successful response; its Date and Continue drive the next
                // request.
                bookmark = trustHistory.Bookmark;

                // A first load, or a follow-up when the list is still empty, puts a new adapter
                // over the response's own list; otherwise the page is appended to that list and
                // the adapter is notified.
                if (!loadHistory)
                {
                    historyList = trustHistory.HistoryAggItemList;
                    adapter = new TrustFlowTrustBuiltHistoryAdapter(this, historyList, userProfileInfo);
                    lvTrustBuiltHistory.Adapter = adapter;
                }
                else if (historyList.Count == 0)
                {
                    historyList = trustHistory.HistoryAggItemList;
                    adapter = new TrustFlowTrustBuiltHistoryAdapter(this, historyList, userProfileInfo);
                    lvTrustBuiltHistory.Adapter = adapter;
                }
                else
                {
                    historyList.AddRange(trustHistory.HistoryAggItemList);
                    adapter.NotifyDataSetChanged();
                }

                // An empty page with Continue still set immediately requests the next page. This
                // repeats until a page has items or Continue turns false.
                if (result.trustBuiltHistory.HistoryAggItemList.Count == 0 && bookmark.Continue)
                    await GetTrustBuiltHistoryList(true);
                    
                lvTrustBuiltHistory.Scroll += async (sender, e) =>
                {
                    if (historyList == null || historyList.Count == 0)
                        return;

                    // Loads the next page once the last row is visible, no request is running, and
                    // the bookmark says more pages exist.
                    if (lvTrustBuiltHistory.LastVisiblePosition == historyList.Count - 1 && !isLoadingHistory && bookmark.Continue)
                         await GetTrustBuiltHistoryList(true);
                };
            }

            // Cleared after both success and failure, so scrolling can trigger another attempt.
            isLoadingHistory = false;
        }

    }

}
