/*
 * Bundles link strings for many web-view destinations. These include news, fans and friends,
 * power, communities and the leaderboard, the learning center and blogs, posting, buying, selling
 * and sponsoring lists, ads, coaching, clients and team, support, the earnings slider and daily
 * goals. A few values that are not links come along too: a success-coach flag, the coach's user
 * number, an earnings percentage and the count of approved listings.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class WebViewLinksResult
    {
        public string WhatsNew;
        public string Fans;
        public string Friends;
        public string GetMorePower;
        public string ViewCommunities;
        public string ViewLeaderBoard;
        public string LearningCenter;
        public string Blog;
        public string MyBlogs;
        public string NewPost;
        public string NewBlog;
        public string ImportBlog;
        public string NeedIdeas;
        public string ForSale;
        public string IveBid;
        public string IveBought;
        public string ImSelling;
        public string IveSold;
        public string ImSponsoring;
        public string IveSponsored;
        public string Advertise;
        public string MyAds;
        public string MyAdCampaigns;
        public string MyAdCredits;
        public string MyCoach;
        public bool isSuccessCoach;
        public string MyClients;
        public string MyPowerTeam;
        public string SupportTickets;
        public string SCBlog;
        public int MySuccessCoachNumber;
		public string EarningsSliderURL;
        public string DailyGoalsURL;
        public decimal EarningsPercent;
        public int NumApprovedListings;
    }
}
