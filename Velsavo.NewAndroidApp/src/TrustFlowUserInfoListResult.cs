/*
 * User profile list response with a network gauge percentile, live toaster groups, and the same
 * bid, list, post and share maximums and taken counts as the daily limit result.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class TrustFlowUserInfoListResult : GeneralResponseResult{
        
        public List<TrustFlowUserProfileInfo> UserInfoList{get; set;}
		/// <summary>
		/// A decimal, and nothing here fixes whether its range is 0 to 1 or 0 to 100.
		/// </summary>
		public decimal MaximizeYourNetworkGaugePercentile{ get; set;}
        public Boolean NeedsLiveToasters{ get; set;}
        public List<TrustFlowToasterGroup> LiveToasters{get; set;}

        public int BidLimitMax{get; set;}
        public int ListLimitMax{get; set;}
        public int PostLimitMax{get; set;}
        public int ShareLimitMax{get; set;}
		public int BidActionsTaken{ get; set;}
        public int ListActionsTaken{get; set;}
        public int PostActionsTaken{get; set;}
        public int ShareActionsTaken{get; set;}
	
    }
}
