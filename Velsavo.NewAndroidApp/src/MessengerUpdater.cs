/*
 * Wraps the messaging handlers of the mobile service: recipient autocomplete, composing a message,
 * polling a conversation for newer messages, acting on a conversation and loading its history.
 * Each call builds either a GET query string or a form-encoded POST body, attaches the caller's
 * UserAuthentication cookie container, awaits the response and deserializes the JSON that starts
 * at the first '{' of the body. The conversation POSTs also send authentication.FormCodeProperty
 * and return null on a non-OK status. The history call and the three-argument conversationHandler
 * additionally return null when the body holds no '{'. The other methods let a missing brace or a
 * failed request throw to the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Velsavo;

namespace Velsavo.NewAndroidApp
{
    public class MessengerUpdater
    {
        public MessengerUpdater()
        {
        }

        /// <summary>
        /// Sends the partial name as nm=...; for "jo smith" the URL ends in nm=jo+smith.
        /// </summary>
        public async Task<MessageRecipientAutoCompleteResult> getMessageRecipientAutoComplete(String searchText, UserAuthentication authentication)
        {
            String urlData = "nm=" + WebUtility.UrlEncode(searchText);
            HttpWebRequest messageAutoCompleteRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/MessageRecipientAutoComplete.ashx?" + urlData);
            messageAutoCompleteRequest.Method = "GET";
            messageAutoCompleteRequest.Headers.Set("Accept-Language", "en-US");
            messageAutoCompleteRequest.UserAgent = UserAuthentication.UserAgent;
            messageAutoCompleteRequest.ContentType = "application/x-www-form-urlencoded";
            messageAutoCompleteRequest.CookieContainer = authentication.Cookies;
            HttpWebResponse messageAutoCompletePerformed = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(messageAutoCompleteRequest.BeginGetResponse, messageAutoCompleteRequest.EndGetResponse, null);

            Stream dataStream = messageAutoCompletePerformed.GetResponseStream();

            // Open the stream using a StreamReader for easy access.
            string jsonFile;
            using (StreamReader reader = new StreamReader(dataStream))
            {
                string body = await reader.ReadToEndAsync();
                // A body with no '{' makes IndexOf return -1 and Substring throw, so callers see
                // an exception here instead of null.
                jsonFile = body.Substring(body.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<MessageRecipientAutoCompleteResult>(jsonFile);
        }

        /// <summary>
        /// Posts recipientID, subject, message and source as one form body. Each value is
        /// URL-encoded, so line breaks or '&amp;' inside the message text stay within the message
        /// field. No form code is added to this body, unlike the conversation calls below.
        /// </summary>
        public async Task<MessageComposeHandlerResult> messageComposer(String recipientID, String subject, String message, String source, UserAuthentication authentication)
        {
            string requestBody = "recipientID=" + WebUtility.UrlEncode(recipientID) + "&subject=" + WebUtility.UrlEncode(subject) + "&message=" + WebUtility.UrlEncode(message) + "&source=" + WebUtility.UrlEncode(source);
            HttpWebRequest loginRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/MessageComposeHandler.ashx");
            loginRequest.Method = "POST";
            loginRequest.Headers.Set("Accept-Language", "en-US");
            loginRequest.UserAgent = UserAuthentication.UserAgent;
            loginRequest.ContentType = "application/x-www-form-urlencoded";
            loginRequest.CookieContainer = authentication.Cookies;
            // The whole body is written and the stream finished before the response is requested,
            // which HttpWebRequest requires for the POST content to go out.
            Stream requestStream = await loginRequest.GetRequestStreamAsync();
            using (StreamWriter requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            // Disposing the writer has already closed this stream, so this Close adds nothing to
            // what was sent.
            requestStream.Close();
            // No status check follows, so an error status surfaces as a WebException from
            // EndGetResponse.
            HttpWebResponse response = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(loginRequest.BeginGetResponse, loginRequest.EndGetResponse, null);
            Stream dataStream = response.GetResponseStream();

            // Open the stream using a StreamReader for easy access.
            string jsonFile;
            using (StreamReader reader = new StreamReader(dataStream))
            {
                string body = await reader.ReadToEndAsync();
                jsonFile = body.Substring(body.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<MessageComposeHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Polls the message stream handler with two numbers passed straight into the query string:
        /// the PastMessage marker and the conversation ID.
        /// </summary>
        public async Task<ConversationMessageStreamResult> getNewerMessages(long PastMessage, long Conversation, UserAuthentication authentication)
        {
            // The longs are appended without URL encoding. For example, PastMessage=1200 and
            // Conversation=45 produce the query PastMessage=1200&Conversation=45.
            String urlData = "PastMessage=" + PastMessage + "&Conversation=" + Conversation;
            HttpWebRequest getMessageStreamRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/ConversationMessageStream.ashx?" + urlData);
            getMessageStreamRequest.Method = "GET";
            getMessageStreamRequest.Headers.Set("Accept-Language", "en-US");
            getMessageStreamRequest.UserAgent = UserAuthentication.UserAgent;
            getMessageStreamRequest.ContentType = "application/x-www-form-urlencoded";
            getMessageStreamRequest.CookieContainer = authentication.Cookies;
            HttpWebResponse getMessageStreamPerformed = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(getMessageStreamRequest.BeginGetResponse, getMessageStreamRequest.EndGetResponse, null);


            Stream dataStream = getMessageStreamPerformed.GetResponseStream();

            // Open the stream using a StreamReader for easy access.
            string jsonFile;
            using (StreamReader reader = new StreamReader(dataStream))
            {
                string body = await reader.ReadToEndAsync();
                jsonFile = body.Substring(body.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<ConversationMessageStreamResult>(jsonFile);
        }

        /// <summary>
        /// Posts an action for one conversation to the conversation handler, sending the ID under
        /// the ConversationIDs key together with the session form code. A non-OK status yields null
        /// instead of a result.
        /// </summary>
        public async Task<ConversationHanlderResult> conversationHandler(long conversationID, String action, String replyText, UserAuthentication authentication)
        {
            string requestBody;
            // The reply text goes into the body only when action is exactly "Reply". The
            // comparison is ordinal and case-sensitive, so "reply" or any other action drops
            // replyText entirely.
            if(action == "Reply")
            { requestBody = "ConversationIDs=" + conversationID.ToString() + "&Action=" + WebUtility.UrlEncode(action) + "&reply=" + WebUtility.UrlEncode(replyText) + "&FormCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty); }
            else
            { 
                // Other actions send the same fields without reply, the same body the
                // three-argument overload builds.
                requestBody = "ConversationIDs=" + conversationID.ToString() + "&Action=" + WebUtility.UrlEncode(action) + "&FormCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
            }
            HttpWebRequest loginRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/ConversationHanlder.ashx");
            loginRequest.Method = "POST";
            loginRequest.Headers.Set("Accept-Language", "en-US");
            loginRequest.UserAgent = UserAuthentication.UserAgent;
            loginRequest.ContentType = "application/x-www-form-urlencoded";
            loginRequest.CookieContainer = authentication.Cookies;
            Stream requestStream = await loginRequest.GetRequestStreamAsync();
            using (StreamWriter requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            requestStream.Close();
            HttpWebResponse response = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(loginRequest.BeginGetResponse, loginRequest.EndGetResponse, null);
            // Only the status is guarded here. Parsing below still throws when the body has no
            // '{', unlike the three-argument overload.
            if (response == null || response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }

            Stream dataStream = response.GetResponseStream();

            // Open the stream using a StreamReader for easy access.
            string jsonFile;
            using (StreamReader reader = new StreamReader(dataStream))
            {
                string body = await reader.ReadToEndAsync();
                jsonFile = body.Substring(body.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<ConversationHanlderResult>(jsonFile);
        }

        /// <summary>
        /// Sends info under LastMessageInfo together with the conversation ID and form code.
        /// Returns null for a non-OK status, an empty body or a body with no '{'.
        /// </summary>
        public async Task<ConversationHistoryResult> conversationHistoryHandler(long conversationID, String info, UserAuthentication authentication)
        {
            // The conversation ID is formatted without encoding, while info and the form code are
            // URL-encoded because they may hold arbitrary text.
            string requestBody = "ConversationIDs=" + conversationID.ToString() + "&LastMessageInfo=" + WebUtility.UrlEncode(info) + "&FormCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
            HttpWebRequest loginRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/ConversationHistory.ashx");
            loginRequest.Method = "POST";
            loginRequest.Headers.Set("Accept-Language", "en-US");
            loginRequest.UserAgent = UserAuthentication.UserAgent;
            loginRequest.ContentType = "application/x-www-form-urlencoded";
            loginRequest.CookieContainer = authentication.Cookies;
            Stream requestStream = await loginRequest.GetRequestStreamAsync();
            using (StreamWriter requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            requestStream.Close();
            HttpWebResponse response = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(loginRequest.BeginGetResponse, loginRequest.EndGetResponse, null);
            if (response == null || response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }

            Stream dataStream = response.GetResponseStream();

            // Open the stream using a StreamReader for easy access.
            string jsonFile = "";
            using (StreamReader reader = new StreamReader(dataStream))
            {
                string body = await reader.ReadToEndAsync();
                // Checking IsNullOrEmpty and Contains first keeps Substring from ever receiving
                // -1. When either check fails, jsonFile stays empty and the test below turns that
                // into a null result.
                if (!String.IsNullOrEmpty(body) && body.Contains("{"))
                {
                    jsonFile = body.Substring(body.IndexOf('{'));
                }
            }

            if (!String.IsNullOrEmpty(jsonFile))
            {
                return JsonConvert.DeserializeObject<ConversationHistoryResult>(jsonFile);
            }
            return null;
        }

        /// <summary>
        /// Sends the same request as the four-argument overload does for non-Reply actions, with no
        /// reply parameter at all. It also parses defensively, so an empty body or one without '{'
        /// returns null instead of throwing.
        /// </summary>
        public async Task<ConversationHanlderResult> conversationHandler(long conversationID, String action, UserAuthentication authentication)
        {
            string requestBody;

            requestBody = "ConversationIDs=" + conversationID.ToString() + "&Action=" + WebUtility.UrlEncode(action) + "&FormCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
            HttpWebRequest loginRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/ConversationHanlder.ashx");
            loginRequest.Method = "POST";
            loginRequest.Headers.Set("Accept-Language", "en-US");
            loginRequest.UserAgent = UserAuthentication.UserAgent;
            loginRequest.ContentType = "application/x-www-form-urlencoded";
            loginRequest.CookieContainer = authentication.Cookies;
            Stream requestStream = await loginRequest.GetRequestStreamAsync();
            using (StreamWriter requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            requestStream.Close();
            HttpWebResponse response = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(loginRequest.BeginGetResponse, loginRequest.EndGetResponse, null);
            // Treats a null response and any status other than 200 the same way, returning null
            // before the body is read.
            if (response == null || response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }

            Stream dataStream = response.GetResponseStream();

            // Open the stream using a StreamReader for easy access.
            string jsonFile = "";
            using (StreamReader reader = new StreamReader(dataStream))
            {
                string body = await reader.ReadToEndAsync();
                if (!String.IsNullOrEmpty(body) && body.Contains("{"))
                {
                    // Leading text before the first brace is dropped; for example, ok{"done":true}
                    // becomes {"done":true}.
                    jsonFile = body.Substring(body.IndexOf('{'));
                }
            }
            if (!String.IsNullOrEmpty(jsonFile))
            {
                return JsonConvert.DeserializeObject<ConversationHanlderResult>(jsonFile);
            }
            return null;
        }
	}
}
