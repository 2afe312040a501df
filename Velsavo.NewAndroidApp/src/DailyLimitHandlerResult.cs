/*
 * Carries daily action limits for bids, listings, posts and shares, each as a maximum paired with
 * a count already taken, plus a power level and its description.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class DailyLimitHandlerResult : GeneralResponseResult{

        public short PowerLevel{ get; set; }

        public string PowerLevelDescription{ get; set; }
      
        public Int32 BidLimitMax{ get; set; }
        public Int32 ListLimitMax{ get; set; }
        public Int32 PostLimitMax{ get; set; }
        public Int32 ShareLimitMax{ get; set; }

        public Int32 BidActionsTaken{ get; set; }
        public Int32 ListActionsTaken{ get; set; }
        public Int32 PostActionsTaken{ get; set; }
        public Int32 ShareActionsTaken{ get; set; }

        /// <summary>
        /// This is set as its own flag; nothing in this class derives it from the counts above.
        /// </summary>
        public Boolean ActionReachLimit{ get; set; }
        public string IncreasePowerLink{ get; set; }
    }
}
