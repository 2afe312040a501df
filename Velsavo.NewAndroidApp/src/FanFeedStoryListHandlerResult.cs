/*
 * Defines the reply shapes for a feed story list and for related gauges.
 * FanFeedStoryListHandlerResult bundles the stories, visitor statuses, newer, older and refresh
 * URLs with an interval, suggestions, profile and cover data, gauge and filter results, and
 * unread-message counts. RelationshipGaugeResult and EarningPreferenceHandlerResult add their own
 * fields to the inherited Success and Message, while MessengerUnreadMessagesResult carries only
 * the unread bubble count and its visibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
    [Preserve(AllMembers = true), Serializable]
    public class FanFeedStoryListHandlerResult
    {
        // Derived from ListSortDirection; the prop storySortDirection returns the Int16 conversion of this enum type
        internal ListSortDirection storySortDirectionValue;
        public FanFeedStorySummary[] stories;
        /// <summary>
        /// Casts in both directions without a range check. 0 maps to Ascending and 1 to Descending,
        /// while any other Int16 is stored as an unnamed enum value and read back unchanged.
        /// </summary>
        public Int16 storySortDirection
        {
            get { return (Int16)storySortDirectionValue; }
            set { storySortDirectionValue = (ListSortDirection)value; }
        }
        public Dictionary<Int64, FanFeedStoryVisitorStatus> visitorStatuses;
        public string newerStoryURL;
        public string olderStoryURL;
        public bool success;
        public DevoteeSuggestion[] suggestions;
        public string refreshURL;
        public int refreshSeconds;

        public UserInfo profileUserInfo;
        public ProfileCoverPhoto coverPhoto;
        public NetworkGaugesResult ONGResult;
        public UserFilterPreferenceResult UserFilterResult;
        public RelationshipGaugeResult GaugeResult;
        public RelationshipStatus relationshipStatus;
        public int UnreadMessagesBubbleCount;
        public bool UnreadMessagesBubbleVisible;
    }

    public class RelationshipGaugeResult : GeneralResponseResult
    {
        public int    Angle;
        public bool   Activated;
        /// <summary>
        /// Numeric counterpart of the string field SharesNeededToBeGreen.
        /// </summary>
        public decimal  DecimalSharesNeededToBeGreen;
        public string SharesNeededToBeGreen;
        public string BidsNeededToBeGreen;
        public string MoneySpentNeededToBeGreen;

        public string ImproveMessage;
        public string RelationshipMessage;
    }

    public class EarningPreferenceHandlerResult : GeneralResponseResult
    {
        public bool Status;
        public DateTime StatusPowerUserExpirationDate;
        /// <summary>
        /// Holds the current tier alongside the status flag and the expiration date of that status.
        /// </summary>
        public PowerUserColor CurrentMembershipTier;
    }

    [Serializable]
    public class MessengerUnreadMessagesResult
    {
        public Int32 UnreadMessagesBubbleCount;
        public bool UnreadMessagesBubbleVisible;
    }

}
