/*
 * Holds a batch of streamed messages together with a refresh interval given in seconds.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class ConversationMessageStreamResult
    {
        public List<Message> messages;
        public Int32 refreshSeconds;
    }
}
