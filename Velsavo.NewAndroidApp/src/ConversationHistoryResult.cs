/*
 * Holds a conversation's history: its messages, a last-message info string and the list of
 * participants.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
public class ConversationHistoryResult
    {
        public List<Message> messages;
        public string lastMessageInfo;
        public List<Participent> participents;
    }
}
