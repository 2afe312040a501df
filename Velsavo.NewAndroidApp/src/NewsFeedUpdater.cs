/*
 * Wraps a set of HTTP endpoints on one mobile service host and turns each reply into a typed
 * result object with Json.NET. Every method builds a URL or form body from its arguments, sets the
 * same headers, attaches a cookie container so the server sees the signed-in session, awaits the
 * response, reads the whole body as text, drops everything before the first '{' and deserializes
 * the rest. The class holds no state; the session lives in the UserAuthentication each caller
 * passes in, except SendMessage, which reads MainActivity.authentication instead. Methods differ
 * mainly in how they react to odd responses: some return null for a non-200 status or an empty
 * body, while others parse the body without checking it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of calls; the constructor does no setup.
    /// </summary>
    public class NewsFeedUpdater
    {
        public NewsFeedUpdater(){}
        /// <summary>
        /// Sends the action and two flags in a GET query string, plus the form code from the
        /// session. It returns null when the body is empty or has no '{'; otherwise it parses the
        /// body from its first '{' onward.
        /// </summary>
        public async Task<EarningPreferenceHandlerResult> updateEarningPreference(string action, Boolean PowerUserRenewalEnabled, Boolean IPLAutomaticPaymentEnabled, UserAuthentication authentication)
        {
            string powerUserRenewalEnabled = "";
            string iplAutomaticPaymentEnabled = "";

            // The service receives the flags as the text 1 or 0. For example, true and false give
            // PowerUserRenewalEnabled=1 and IPLAutomaticPaymentEnabled=0.
            if (PowerUserRenewalEnabled)
                powerUserRenewalEnabled = "1";
            else
                powerUserRenewalEnabled = "0";

            if (IPLAutomaticPaymentEnabled)
                iplAutomaticPaymentEnabled = "1";
            else
                iplAutomaticPaymentEnabled = "0";

            // Only the form code goes through UrlEncode; action is appended as given, so it must
            // already be valid query text. For example, action "save", flags true and false, and
            // form code "a b" give
            // "action=save&PowerUserRenewalEnabled=1&IPLAutomaticPaymentEnabled=0&fc=a+b".
            string requestString = "action=" + action + "&PowerUserRenewalEnabled=" + powerUserRenewalEnabled + "&IPLAutomaticPaymentEnabled=" + iplAutomaticPaymentEnabled + "&fc=" + WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/EarningPreferenceHandler.ashx?" + requestString);
            // Writes the full query string, including the encoded form code, to the console before
            // the request is sent.
            System.Console.WriteLine("before request: " + requestString);
            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            // With the caller's CookieContainer attached, cookies already stored there go out with
            // the request, and cookies set by the response are added back to the same container,
            // so later calls in this class see them.
            request.CookieContainer = authentication.Cookies;

            // GetResponseAsync throws a WebException for HTTP error statuses, so such failures
            // reach the caller as exceptions instead of a null result.
            Stream responseStream = (await request.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile = "";

            using (var reader = new StreamReader(responseStream)) {
                string result = await reader.ReadToEndAsync();

                // The body may carry text before the JSON object, so only the part from the first
                // '{' is kept. For example, "xx{\"a\":1}" becomes "{\"a\":1}". A body that is
                // empty or has no brace leaves jsonFile empty, and the method returns null.
                if (!string.IsNullOrEmpty(result) && result.Contains("{"))
                {
                    jsonFile = result.Substring(result.IndexOf('{'));
                }
            }

            if (string.IsNullOrEmpty(jsonFile))
                return null;

            return JsonConvert.DeserializeObject<EarningPreferenceHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Fetches the link set with no arguments beyond the session and returns null for a missing
        /// or non-200 response or a body without '{'.
        /// </summary>
        public async Task<WebViewLinksResult> getWebviewLinks(UserAuthentication authentication)
        {
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/WebViewLinks.ashx");
            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;
            HttpWebResponse resp = await request.GetResponseAsync() as HttpWebResponse;

            // The 'as' cast gives null if the response is not an HttpWebResponse. Any success
            // status other than 200, such as 204, also returns null here instead of being parsed.
            if (resp == null || resp.StatusCode != HttpStatusCode.OK) {
                return null;
            }

            Stream responseStream = resp.GetResponseStream();

            string jsonFile = "";

            using (var reader = new StreamReader(responseStream)) {
                string result = await reader.ReadToEndAsync();

                // The same guard as in updateEarningPreference: an empty body or one without '{'
                // gives a null result instead of an exception.
                if (!string.IsNullOrEmpty(result) && result.Contains("{")) {
                    jsonFile = result.Substring(result.IndexOf('{'));
                }
            }

            return !string.IsNullOrEmpty(jsonFile) ? JsonConvert.DeserializeObject<WebViewLinksResult>(jsonFile) : null;
        }


        /// <summary>
        /// Asks the message list endpoint for one filter and, optionally, a date set. Both values
        /// go into the query without encoding, so callers must pass query-safe text.
        /// </summary>
        public async Task<MessageListHandlerResult> getMsgList(string filer, string messageDates, UserAuthentication authentication) {
            HttpWebRequest request;

            // A null messageDates drops that parameter entirely, while an empty string still sends
            // "messageDates=&filter=…". For example, filer "all" with null dates gives
            // "MessageList.ashx?filter=all".
            if (messageDates != null)
			    request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/MessageList.ashx?messageDates=" + messageDates + "&filter=" + filer);
           else 
                request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/MessageList.ashx?filter=" + filer);

            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;
            HttpWebResponse Resp1 = await request.GetResponseAsync() as HttpWebResponse;

            // The same status check as getWebviewLinks: a missing or non-200 response returns null
            // before the body is read.
            if (Resp1 == null || Resp1.StatusCode != HttpStatusCode.OK) {
                return null;
            }

            Stream responseStream = Resp1.GetResponseStream ();

            string jsonFile = "";

            using (var reader = new StreamReader(responseStream)) {
                string result = await reader.ReadToEndAsync();

                if (!string.IsNullOrEmpty(result) && result.Contains("{")) {
                    jsonFile = result.Substring(result.IndexOf('{'));

                }
            }

			return !string.IsNullOrEmpty(jsonFile) ? JsonConvert.DeserializeObject<MessageListHandlerResult>(jsonFile) : null;

	    }


		/// <summary>
		/// Reads the unread message count with no status check; only an empty body maps to null.
		/// </summary>
		public async Task<MessengerUnreadMessagesResult> getUnreadMsgNotification(UserAuthentication authentication) {
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/MessengerUnreadMessages.ashx");

			request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;
            HttpWebResponse Resp1 = await request.GetResponseAsync() as HttpWebResponse;

			Stream responseStream = Resp1.GetResponseStream ();

            string jsonFile = "";

			using (var reader = new StreamReader(responseStream)) {
				string result = await reader.ReadToEndAsync();

				// This guard tests only for an empty body. A non-empty body with no '{' makes
				// IndexOf return -1, and Substring(-1) throws ArgumentOutOfRangeException.
				if (!string.IsNullOrEmpty(result)) {
					jsonFile = result.Substring(result.IndexOf('{'));
                }
            }

            return !string.IsNullOrEmpty(jsonFile) ? JsonConvert.DeserializeObject<MessengerUnreadMessagesResult>(jsonFile) : null;

		}


        /// <summary>
        /// Sends Activity and Period as given in the query string, for example
        /// "Activity=x&amp;Period=y", and parses the reply without any null or status checks.
        /// </summary>
        public async Task<NetworkActivityHistoryResult> getNetworkHistory(string Activity, string Period, UserAuthentication authentication)
        {
            var requestString = "Activity=" + Activity + "&Period=" + Period;

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/NetworkActivityHistory.ashx?" + requestString);

            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            Stream responseStream = (await request.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile;
            using (var reader = new StreamReader(responseStream))
            {
                var result = await reader.ReadToEndAsync();

                // This path has no empty-body guard, so the body must contain '{'. If it does not,
                // IndexOf returns -1 and Substring throws ArgumentOutOfRangeException; the caller
                // gets an exception rather than null.
                jsonFile = result.Substring(result.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<NetworkActivityHistoryResult>(jsonFile);
        }

        /// <summary>
        /// Issues a GET with no parameters and parses the reply in the same unguarded way as
        /// getNetworkHistory.
        /// </summary>
        public async Task<ONGOptimizeResult> optimizeAccount(UserAuthentication authentication)
        {

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/ONGOptimize.ashx");

            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            Stream responseStream = (await request.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile;
            using (var reader = new StreamReader(responseStream))
            {
                var result = await reader.ReadToEndAsync();

                jsonFile = result.Substring(result.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<ONGOptimizeResult>(jsonFile);
        }

        /// <summary>
        /// Requests one page of stories. The query has one of two shapes, depending on whether a
        /// user number is given.
        /// </summary>
        public async Task<FanFeedStoryListHandlerResult> getFeed(int pageSize, int userNo, bool fromBFO, long topentry, UserAuthentication authentication)
        {
            string requestString = "";
            // The flag is converted to text even though only the user-number branch sends it.
            string newFromBlackFormOrder = fromBFO ? "1" : "0";
            // A userNo of 0 sends topentry and leaves out user and fromBFO. Any other value does
            // the reverse. For example, pageSize 20, userNo 0 and topentry 500 give
            // "pageSize=20&topentry=500"; pageSize 20, userNo 7 and fromBFO true give
            // "pageSize=20&user=7&fromBFO=1".
            if (userNo == 0)
            {
                requestString = "pageSize=" + pageSize + "&topentry=" + topentry;
            }
            else
            {
                requestString = "pageSize=" + pageSize + "&user=" + userNo + "&fromBFO=" + newFromBlackFormOrder;
            }

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/NewStoryList.ashx?" + requestString);

            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            HttpWebResponse Resp1 = await request.GetResponseAsync() as HttpWebResponse;

            if (Resp1 == null || Resp1.StatusCode != HttpStatusCode.OK) {
                return null;
            }

            Stream responseStream = Resp1.GetResponseStream ();

            string jsonFile = "";

            using (var reader = new StreamReader(responseStream)) {
                string result = await reader.ReadToEndAsync();

                // Only emptiness is tested here, so a non-empty body without '{' throws from
                // Substring, as in getUnreadMsgNotification.
                if (!string.IsNullOrEmpty(result)) {
                    jsonFile = result.Substring(result.IndexOf('{'));

                }
            }

            return !string.IsNullOrEmpty(jsonFile) ? JsonConvert.DeserializeObject<FanFeedStoryListHandlerResult>(jsonFile) : null;

        }

        /// <summary>
        /// Follows a paging link from an earlier reply. The link is resolved against the story list
        /// endpoint, so a relative link works as well as an absolute one.
        /// </summary>
        public async Task<FanFeedStoryListHandlerResult> getMore(string url, UserAuthentication authentication)
        {
            // Resolution follows standard URI rules. "?page=2" keeps the endpoint path and swaps
            // in the query; "NewStoryList.ashx?page=2" resolves within the same MobileAppServices
            // folder; an absolute URL replaces the base entirely.
            var fullurl = new Uri(new Uri("https://mobile.velsavo.com/MobileAppServices/NewStoryList.ashx"), url).AbsoluteUri;
            var request = (HttpWebRequest)HttpWebRequest.Create(fullurl);

            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            HttpWebResponse Resp1 = await request.GetResponseAsync() as HttpWebResponse;

            if (Resp1 != null && Resp1.StatusCode != HttpStatusCode.OK) {
                return null;
            }

            Stream responseStream = Resp1.GetResponseStream ();

            string jsonFile = "";

            using (var reader = new StreamReader(responseStream)) {
                string result = await reader.ReadToEndAsync();

                if (!string.IsNullOrEmpty(result)) {
                    jsonFile = result.Substring(result.IndexOf('{'));

                }
            }

            return !string.IsNullOrEmpty(jsonFile) ? JsonConvert.DeserializeObject<FanFeedStoryListHandlerResult>(jsonFile) : null;


        }

        /// <summary>
        /// Follows a paging link for photo comments, resolved against the photo comment list
        /// endpoint in the same way as in getMore. The body is parsed without checks.
        /// </summary>
        public async Task<PhotoCommentListHandlerResult> getMoreComments(string url, UserAuthentication authentication)
        {
            var fullurl = new Uri(new Uri("https://mobile.velsavo.com/MobileAppServices/PhotoCommentList.ashx"), url).AbsoluteUri;
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(fullurl);

            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            Stream responseStream = (await request.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile;
            using (var reader = new StreamReader(responseStream))
            {
                var result = await reader.ReadToEndAsync();

                jsonFile = result.Substring(result.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<PhotoCommentListHandlerResult>(jsonFile);
        }

        //GetMoreStoryComments
        public async Task<FanFeedCommentListHandlerResult> getMoreStoryComments(string url, UserAuthentication authentication)
        {
            // Resolves the story comment paging link against its own endpoint, so a relative link
            // from the server lands on the matching handler.
            var fullurl = new Uri(new Uri("https://mobile.velsavo.com/MobileAppServices/FanFeedStoryCommentList.ashx"), url).AbsoluteUri;
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(fullurl);

            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            Stream responseStream = (await request.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile;
            using (var reader = new StreamReader(responseStream))
            {
                var result = await reader.ReadToEndAsync();

                jsonFile = result.Substring(result.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<FanFeedCommentListHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Requests details for several photos at once by sending their ids as one comma-separated
        /// query value.
        /// </summary>
        public async Task<PhotoInfoHandlerResult> getPhotoInfo(List<long> list, UserAuthentication authentication)
        {

            string[] stringArray = new string[list.Count];
            for (int i=0; i<list.Count; i++) {
                stringArray[i] = list[i].ToString();
            }

            // UrlEncode turns each comma into %2C. For example, ids 12 and 34 give
            // "photo=12%2C34", and an empty list gives "photo=".
            string requestString = "photo=" + WebUtility.UrlEncode(string.Join(",", stringArray));

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/PhotoInfo.ashx?" + requestString);
            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            Stream responseStream = (await request.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile;
            using (var reader = new StreamReader(responseStream))
            {
                var result = await reader.ReadToEndAsync();

                jsonFile = result.Substring(result.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<PhotoInfoHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Both values are numbers, so the query needs no encoding. For example, photo 42 and
        /// pageSize 10 give "photo=42&amp;pageSize=10".
        /// </summary>
        public async Task<PhotoCommentListHandlerResult> getCommentList(long photo, int pageSize, UserAuthentication authentication)
        {
            string requestString = "photo=" + photo + "&pageSize=" + pageSize;

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/PhotoCommentList.ashx?" + requestString);
            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            Stream responseStream = (await request.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile;
            using (var reader = new StreamReader(responseStream))
            {
                var result = await reader.ReadToEndAsync();

                jsonFile = result.Substring(result.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<PhotoCommentListHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Takes only the query part of the given URL and sends it to a fixed endpoint, so any host
        /// or path in url is ignored.
        /// </summary>
        public async Task<FanFeedCommentListHandlerResult> getStoryCommentList(string url, int pageSize, UserAuthentication authentication)
        {
            // Everything after the first '?' is kept, and the page size is added. For example,
            // "Story.ashx?story=5" with pageSize 10 gives "story=5&pageSize=10". If url has no
            // '?', IndexOf gives -1, the +1 makes it 0, and the whole string is used as the query.
            string requestString = url.Substring(url.IndexOf('?') + 1) + "&pageSize=" + pageSize;

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/FanFeedStoryCommentList.ashx?" + requestString);
            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            // getStoryCommentList, getStoryLikeList and getMoreStoryLikes send this literal
            // user-agent string, so changing UserAuthentication.UserAgent does not affect them.
            request.UserAgent = "Velsavo 0.1";
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            Stream responseStream = (await request.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile;
            using (var reader = new StreamReader(responseStream))
            {
                var result = await reader.ReadToEndAsync();

                jsonFile = result.Substring(result.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<FanFeedCommentListHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Builds its query the same way as getStoryCommentList, taking the text after the first
        /// '?' and adding pageSize, but calls the story like list endpoint.
        /// </summary>
        public async Task<FanFeedStoryLikeListHandlerResult> getStoryLikeList(string url, int pageSize, UserAuthentication authentication)
        {
            string requestString = url.Substring(url.IndexOf('?') + 1) + "&pageSize=" + pageSize;

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/FanFeedStoryLikeList.ashx?" + requestString);
            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = "Velsavo 0.1";
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            Stream responseStream = (await request.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile;
            using (var reader = new StreamReader(responseStream))
            {
                var result = await reader.ReadToEndAsync();

                jsonFile = result.Substring(result.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<FanFeedStoryLikeListHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Resolves the like-list paging link against the story like list endpoint, with the same
        /// rules as getMore.
        /// </summary>
        public async Task<FanFeedStoryLikeListHandlerResult> getMoreStoryLikes(string url, UserAuthentication authentication)
        {
            var fullurl = new Uri(new Uri("https://mobile.velsavo.com/MobileAppServices/FanFeedStoryLikeList.ashx"), url).AbsoluteUri;
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(fullurl);

            request.Method = "GET";
            request.Headers.Set ("Accept-Language", "en-US");
            request.UserAgent = "Velsavo 0.1";
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            Stream responseStream = (await request.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile;
            using (var reader = new StreamReader(responseStream))
            {
                var result = await reader.ReadToEndAsync();

                jsonFile = result.Substring(result.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<FanFeedStoryLikeListHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Posts a new message as a form body. It takes no session argument and uses the cookies of
        /// MainActivity.authentication instead.
        /// </summary>
        public async Task<MessageComposeHandlerResult> SendMessage(string recipientID, string subject, string message, string source)
        {
            // Only subject and message are encoded; recipientID and source must already be
            // form-safe. For example, "12", "Hi there", "ok" and "app" give
            // "recipientID=12&subject=Hi+there&message=ok&source=app".
            string requestBody = "recipientID=" + recipientID + "&subject=" + WebUtility.UrlEncode(subject) + "&message=" + WebUtility.UrlEncode(message) + "&source=" + source;

            HttpWebRequest likeRequest = (HttpWebRequest)HttpWebRequest.Create("https://mobile.velsavo.com/MobileAppServices/MessageComposeHandler.ashx");
            likeRequest.Method = "POST";
            likeRequest.Headers.Set ("Accept-Language", "en-US");
            likeRequest.UserAgent = UserAuthentication.UserAgent;
            likeRequest.ContentType = "application/x-www-form-urlencoded";
            likeRequest.CookieContainer = MainActivity.authentication.Cookies;

            // The body has to be written before GetResponseAsync is called. The request stream is
            // obtained first, and the response is requested only after the writer has finished.
            Stream requestStream = await likeRequest.GetRequestStreamAsync();

            // Disposing the writer flushes the text and closes the request stream, which completes
            // the body. The later Close is a second close of the same stream.
            using (StreamWriter requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            requestStream.Close();


            // The reply is parsed with no status or empty-body checks, so a body without '{'
            // throws here as in the other unguarded methods.
            Stream responseStream = (await likeRequest.GetResponseAsync() as HttpWebResponse).GetResponseStream();

            string jsonFile;
            using (var reader = new StreamReader(responseStream))
            {
                var result = await reader.ReadToEndAsync();

                jsonFile = result.Substring(result.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<MessageComposeHandlerResult>(jsonFile);
        }
    }
}
