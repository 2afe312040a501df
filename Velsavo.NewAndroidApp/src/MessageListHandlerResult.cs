/*
 * Message list reply: the conversations, a messageDates string, and whether the user is a success
 * coach.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
public class MessageListHandlerResult
    {
        public List<Conversation> messageList;

        public string messageDates;

        public bool isSuccessCoach;
    }
}
