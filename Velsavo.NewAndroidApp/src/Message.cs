/*
 * One message in a conversation: its ID, date, sender, text, hidden flag, owning conversation ID,
 * sender info and color, and link positions. Content type and template ID are nullable, so either
 * can be left unset. needWebView together with messageViewURL describe a message shown through a
 * web view.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class Message
    {
        public long messageID;
        public DateTime messageDate;
        public int senderID;
        public string message;
        public bool isHidden;
        public MessageContentType? contentType;
        public long ConversationID;
        public InboxTypedTemplateID? TemplateID; 

        public UserInfo profileUserInfo;
        public GaugeColor color;

        public bool needWebView;
        public string messageViewURL;

        // message hyperlink object
        public List<textLinkObject> links;

    }
}
