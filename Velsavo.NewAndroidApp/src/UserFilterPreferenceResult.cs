/*
 * Feed filter preferences: the available groups, the selected group IDs, and whether friends, fans
 * and influencers are shown, along with the inherited Success and Message.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
    public class UserFilterPreferenceResult : GeneralResponseResult
    {
        public List<Category> listOfGroup;
        public bool FriendsShown;
        public bool FansShown;
        public bool InfluencersShown;
        public List<Int64> SelectedGroups;
    }

}
