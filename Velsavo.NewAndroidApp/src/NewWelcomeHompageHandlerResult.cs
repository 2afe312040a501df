/*
 * Reply for a welcome home page. It carries the user's name and email, friend and fan counts,
 * total balance, an SC name, photos keyed by int and an SC user number. It also carries advisors,
 * FAQ pairs, several section video links, book and constitution links, fan recommendations, and
 * success with error text. AdvisorInfo and FanInfo are the shapes of the list items, and FanInfo
 * also maps int keys to photo strings.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
    public class NewWelcomeHompageHandlerResult
    {
        public string userName;
        public string userEmail;
        public int numOfFriends;
        public int numofFans;
        public decimal totalBalance;
        public string SCName;
        public Dictionary<int, string> SCProfilePhoto;
        public int SCUserNumber;
        public List<AdvisorInfo> advisors;
        /// <summary>
        /// Both keys and values of the FAQ entries are plain strings.
        /// </summary>
        public Dictionary<string, string> faqs;
        public string sectionOneFirstVideo;
        public string sectionOneSecondVideo;
        public string sectionTwoVideo;
        public string sectionFiveVideo;
        public string sectionSixVideo;
        public string bookinfo;
        public string bookLinkURL;
        public string constitutionURL;
        public List<FanInfo> fanRecommendations;

        public bool success;
        public string errorMessage;
    }

    [Serializable]
    public class AdvisorInfo
    {
        public string photoURL;
        public string name;
        public string title;
        public string moreURL;
    }

    [Serializable]
    public class FanInfo
    {
        public Dictionary<int, string> profilePhoto;
        public string name;
        public int userNumber;
    }
}
