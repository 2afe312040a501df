/*
 * Process-wide static cache for the trust flow: a queue of user numbers to show, their profiles
 * and news feeds keyed by user number, the network gauge, per-action limit statistics and page
 * state. GetUserInfoList fetches the people line and appends user numbers never seen before to
 * both the queue and the history. For every returned user it then fetches a feed and stores
 * profile and feed. RemoveFirst pops the head of the queue and refetches once two or fewer remain.
 * Clear resets most state.
 */
using System;
using Android.Util;
using System.Collections.Generic;
using Android.Content;
using System.Linq;
using Android.Content.Res;
using System.Threading.Tasks;

namespace Velsavo.NewAndroidApp
{
    public class TrustFlowUserInfoDownloader
    {
        private static readonly string TAG = "Velsavo.Android";

        /// <summary>
        /// The 10 is only an initial capacity, not a limit on the queue size.
        /// </summary>
        public static List<int> UserInfoList = new List<int>(10);
        /// <summary>
        /// Keeps every number ever queued until Clear, so a user removed by RemoveFirst is not
        /// queued again by later fetches.
        /// </summary>
        public static List<int> UserInfoHistoryList = new List<int>();

        public static decimal GaugePercentage = 0;

        public static UserInfo visitorUserInfo;
        
        public static Story CurrentStory;
        public static float BidLimitPercentage { get; set; }
        public static float ListLimitPercentage { get; set; }
        public static float PostLimitPercentage { get; set; }
        public static float ShareLimitPercentage { get; set; }

        public static int BidActionsTaken { get; set; }
        public static int ListActionsTaken { get; set; }
        public static int PostActionsTaken { get; set; }
        public static int ShareActionsTaken { get; set; }

        public static Dictionary<int, FanFeedStoryListHandlerResult> UserFeedDictionary =
            new Dictionary<int, FanFeedStoryListHandlerResult>();

        public static Dictionary<int, TrustFlowUserProfileInfo> UserInfoDictionary =
           new Dictionary<int, TrustFlowUserProfileInfo>();
        //default assign a value first
        public static TrustFlowPageType ReferPage = TrustFlowPageType.Self;

        public static List<string> InvitationEmailList = new List<string>();

        public static bool PhotoPostSuccess = false;

        /// <summary>
        /// On a failed response nothing is changed. Feeds are awaited one user at a time, so the
        /// call takes as long as all feed requests together.
        /// </summary>
        public static async Task GetUserInfoList()
        {
            var result = await WebDataRequest.GetTrustFlowPeopleLine();
            Log.Info(TAG, "Get User Info");
            if (result.Success)
            {
                Log.Info(TAG, "Get User Info Successfully");
                GaugePercentage = result.MaximizeYourNetworkGaugePercentile;

                BindUserLimitData(result);

                if (UserInfoList == null)
                {
                    UserInfoList = new List<int>(10);
                }

                foreach (TrustFlowUserProfileInfo userInfo in result.UserInfoList)
                {
                    // A user already in the history is not queued again, but the profile and feed
                    // are still fetched and stored below.
                    if ((!UserInfoList.Contains(userInfo.userInfo.userNumber)) && (!UserInfoHistoryList.Contains(userInfo.userInfo.userNumber)))
                    {
                        UserInfoList.Add(userInfo.userInfo.userNumber);
                        UserInfoHistoryList.Add(userInfo.userInfo.userNumber);
                    }

                    FanFeedStoryListHandlerResult feed = await 
                        WebDataRequest.GetTrustFlowNewsFeed(userInfo.userInfo.userNumber,
                        userInfo.DefaultDisplayLane,0L);

                    // Existing entries are replaced, so each user keeps the latest profile and
                    // feed.
                    if (UserInfoDictionary.ContainsKey(userInfo.userInfo.userNumber))
                    {
                        UserInfoDictionary[userInfo.userInfo.userNumber] = userInfo;
                    }
                    else
                    {
                        UserInfoDictionary.Add(userInfo.userInfo.userNumber, userInfo);
                    }

                    if (UserFeedDictionary.ContainsKey(userInfo.userInfo.userNumber))
                    {
                        UserFeedDictionary[userInfo.userInfo.userNumber] = feed;
                    }
                    else
                    {
                        UserFeedDictionary.Add(userInfo.userInfo.userNumber, feed);
                    }
                }
                Log.Info(TAG, "Finish Update User Info");
            }
        }

        public static void BindUserLimitData(TrustFlowUserInfoListResult listResult)
        {
          BidActionsTaken = listResult.BidActionsTaken;
           ListActionsTaken = listResult.ListActionsTaken;
          PostActionsTaken = listResult.PostActionsTaken;
           ShareActionsTaken =listResult.ShareActionsTaken;

            // Each ratio is actions taken over the maximum: 3 of 10 gives 0.3. It can exceed 1
            // when the taken count passes the maximum.
            BidLimitPercentage = GetLimitPercentage(listResult.BidActionsTaken, listResult.BidLimitMax);
            ListLimitPercentage = GetLimitPercentage(listResult.ListActionsTaken, listResult.ListLimitMax);
            PostLimitPercentage = GetLimitPercentage(listResult.PostActionsTaken, listResult.PostLimitMax);
            ShareLimitPercentage = GetLimitPercentage(listResult.ShareActionsTaken, listResult.ShareLimitMax);
        }

        public static float GetLimitPercentage(int actionTaken, int limit)
        {
            // A maximum of zero returns 1, so the action reads as fully used.
            if(limit==0)
            {
                return 1;
            }
            // The cast comes before the division; integer 3/10 would give 0.
            return (float)actionTaken/limit;
        }

        public static async Task GetVisitorUserInfo()
        {
            Log.Info(TAG, "Get Visitor User Info");
            // Gives 0 when no user number has been saved.
            int visitorUserNumber = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);
            var result = await WebDataRequest.GetUserInfo(new List<string>() { visitorUserNumber.ToString() });
            if (result.users != null && result.users.Count > 0)
            {
                visitorUserInfo = result.users[visitorUserNumber];
            }
            Log.Info(TAG, "Get Visitor User Info Done");
        }

        /// <summary>
        /// Async void: callers cannot await the refill or learn when it ends.
        /// </summary>
        public static async void RemoveFirst()
        {
            if (UserInfoList.Count == 0)
            {
                return;
            }

            int removeUserNumber = UserInfoList[0];
            UserInfoList.RemoveAt(0);

            // The profile and feed of the removed user are dropped along with its queue entry.
            UserInfoDictionary.Remove(removeUserNumber);
            UserFeedDictionary.Remove(removeUserNumber);
            
            // For example, with 3 queued, one removal leaves 2 and triggers a fetch; users already
            // in the history are not added, so the queue may stay short.
            if (UserInfoList.Count <= 2)
            {
                await GetUserInfoList();
            }
        }

        /// <summary>
        /// The action counts and limit percentages are not reset here.
        /// </summary>
        public static void Clear()
        {
            UserInfoList.Clear();
            UserInfoHistoryList.Clear();
            GaugePercentage = 0;
            UserInfoDictionary.Clear();
            UserFeedDictionary.Clear();
            visitorUserInfo = null;
            ReferPage = TrustFlowPageType.Self;
            CurrentStory = null;
            InvitationEmailList.Clear();
            PhotoPostSuccess = false;
        }
    }
}
