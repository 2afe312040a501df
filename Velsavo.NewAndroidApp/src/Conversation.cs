/*
 * Models conversations in a message list and the high-priority marker that can be attached to one.
 * MessageListStarredConversation keeps a Reason that may combine several flags, since it is tested
 * with HasFlag. It reduces that Reason to a single value for display, preferring the
 * satisfaction-rating flag over Starred, and its static helper folds a candidate into a running
 * best reason. Conversation carries the data for one list row and picks which ID holds its
 * content, based on its source.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
    public class MessageListStarredConversation
    {
        public int ParticipantUserNumber;
        public long ConversationID;
        public long MessageID;
        public HighPriorityConversationReason Reason;

        /// <summary>
        /// Reduces a possibly combined Reason to one value. None stays None; otherwise the
        /// satisfaction-rating flag wins, then Starred, and if neither is set the raw Reason is
        /// returned unchanged. Example: Starred combined with SuccessCoachClientSatisfactionRating
        /// yields SuccessCoachClientSatisfactionRating.
        /// </summary>
        public HighPriorityConversationReason DisplayReason
        {
            get
            {
                switch (Reason)
                {
                    case HighPriorityConversationReason.None:
                        return HighPriorityConversationReason.None;
                    default:
                        if (Reason.HasFlag(HighPriorityConversationReason.SuccessCoachClientSatisfactionRating))
                            return HighPriorityConversationReason.SuccessCoachClientSatisfactionRating;
                        else if (Reason.HasFlag(HighPriorityConversationReason.Starred))
                            return HighPriorityConversationReason.Starred;
                        else
                            return Reason;
                }
            }
        }

        /// <summary>
        /// Produces text such as {MessageListStarredConversation (participant user number 5,
        /// conversation 12, message 40, reason Starred)}. GetType puts the runtime type name in the
        /// text, so a subclass shows its own name.
        /// </summary>
        public override string ToString()
        {
            return "{" + GetType().Name + " " +
                  "(participant user number " + ParticipantUserNumber +
                ", conversation " + ConversationID +
                ", message " + MessageID +
                ", reason " + Reason +
                ")}";
        }

        // Given a potentially "None" bestReason, return the "most important" reason from either bestReason
        // or candidateReason, or "None" if there is no candidate reason.
        public static HighPriorityConversationReason GetBestSummaryReason(HighPriorityConversationReason bestReason, HighPriorityConversationReason candidateReason)
        {
            // With no best reason yet, the candidate is taken as it is, even if it combines flags
            // or is itself None. Otherwise a candidate carrying the satisfaction-rating flag
            // replaces the current best. Example: best Starred and candidate
            // SuccessCoachClientSatisfactionRating returns SuccessCoachClientSatisfactionRating.
            if (bestReason == HighPriorityConversationReason.None)
                bestReason = candidateReason;
            else if (candidateReason.HasFlag(HighPriorityConversationReason.SuccessCoachClientSatisfactionRating))
                bestReason = HighPriorityConversationReason.SuccessCoachClientSatisfactionRating;
            else if (candidateReason.HasFlag(HighPriorityConversationReason.Starred) && bestReason == HighPriorityConversationReason.None)
                bestReason = HighPriorityConversationReason.Starred;
            return bestReason;
        }
    }

    [Serializable]
    public class Conversation
    {
        public long conversationID;
        public DateTime lastMessageDate;
        public long lastMessageID;
        public long branchedMessageID;
        public long parentConversationID;
        public int participantCount;
        public int displayUserNo;
        public int startedByUserNo;
        public DateTime startDate;
        public string subject;
        public string lastMessagePreview;
        public bool isRead;
        public bool replied;
        public bool isHidden;

        public UserInfo profileUserInfo;
        public MessageListStarredConversation starredConversation;
        public GaugeColor color;
        public ConversationSource ConversationSource;
        /// <summary>
        /// For the two sources in the switch's first cases, the content lives under the parent
        /// conversation, so parentConversationID is returned. Any other source returns the
        /// conversation's own conversationID.
        /// </summary>
        public long ContentConversationID
        {
            get
            {
                switch (ConversationSource)
                {
                    case ConversationSource.Delegate:
                    case ConversationSource.ZendeskToClient:
                        return parentConversationID;
                    default:
                        return conversationID;
                }
            }
        }
    }
}
