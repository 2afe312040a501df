/*
 * Wraps the app's server endpoints in async static calls. Each public method builds its
 * parameters, gets a configured HttpWebRequest from CreateWebRequest, and awaits the response. The
 * body is read as text by HandleWebResponse and deserialized with Json.NET into a result type. On
 * any exception the method logs and returns a default-constructed result, or null for the two bank
 * calls. GET parameters go into the query string, while POST bodies are written separately by
 * WriteStream. One static CookieContainer carries the session across all calls; it is loaded
 * lazily from the app file AppCookie.bin and written back through UpdateCookies and SaveCookies.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Collections.Generic;

using Android.Util;
using Android.Media;
using Android.Graphics;
using Newtonsoft.Json;
using Android.App;
using Android.Content;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Holds no state besides the cookies field, so every request built here shares one cookie
	/// container and sees session cookies set by any earlier response.
	/// </summary>
	public static class WebDataRequest
	{
		private static readonly string TAG = "VelsavoAndroid.WebDataRequest";

		/// <summary>
		/// Endpoint names are appended to this base as name + ".ashx". It is also the Uri under
		/// which cookies are restored and collected, so the saved file only round-trips cookies
		/// that apply to this address.
		/// </summary>
		private static readonly string REQUEST_DOMAIN_URL =
			"https://mobile.appservice.example/MobileAppServices/";

		/// <summary>
		/// CreateWebRequest compares against this exact string; any other method string it receives
		/// is treated as POST.
		/// </summary>
		private static readonly string GET_REQUEST = "GET";
		private static readonly string POST_REQUEST = "POST";

		/// <summary>
		/// Stays null until CreateWebRequest or InitializeCookies first runs. PostCashOutStory
		/// reads it directly without that lazy setup, so it uses whatever container earlier calls
		/// left here.
		/// </summary>
		public static CookieContainer cookies;
			
		/// <summary>
		/// Calls the endpoint with no parameters, so the URL ends in a bare "?".
		/// </summary>
		public static async Task<TrustFlowBackHistoryHandlerResult> GetTrustFlowBackHistory ()
		{
			// Built outside the try, but if CreateWebRequest returns null, the GetResponseAsync
			// call below throws inside the try and ends in the catch.
			HttpWebRequest webRequest = CreateWebRequest (GET_REQUEST, "TrustFlowBackHistoryHandler", string.Empty);

			try {
				// HttpWebRequest raises WebException for error status codes, so most failed
				// responses reach the catch rather than HandleWebResponse's status check.
				var response = await webRequest.GetResponseAsync ();
				using (HttpWebResponse webResponse = (HttpWebResponse)response) {
					string result = await HandleWebResponse (webResponse);
					// An empty string means a non-OK status, a read failure, or a body with no
					// '{'. In each case the caller gets an empty result object rather than null.
					return string.IsNullOrEmpty (result) ? new TrustFlowBackHistoryHandlerResult () : JsonConvert.DeserializeObject<TrustFlowBackHistoryHandlerResult> (result);
				}

			} catch (Exception ex) {
				Log.Error (TAG, ex.Message);
				return new TrustFlowBackHistoryHandlerResult ();
			}
		}

		/// <summary>
		/// Treats url as a query string with one leading character. The first character is dropped,
		/// so "?page=2" is sent as "page=2".
		/// </summary>
		public static async Task<FanFeedStoryListHandlerResult> LoadOlderFeed(string url)
		{
			// Substring runs before the try, so a null or empty url faults the returned task
			// instead of producing an empty result.
			HttpWebRequest webRequest = CreateWebRequest(GET_REQUEST, "NewStoryList", url.Substring(1));
			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return string.IsNullOrEmpty(result) ? new FanFeedStoryListHandlerResult() : JsonConvert.DeserializeObject<FanFeedStoryListHandlerResult>(result);
				}
			}
			catch(Exception ex)
			{
				Log.Error(TAG, ex.Message);
				return new FanFeedStoryListHandlerResult();
			}
		}
			
		/// <summary>
		/// Turns the lane into a filter word and asks NewStoryList for that feed. A topEntryID of 0
		/// means no "topentry" parameter is sent.
		/// </summary>
		public static async Task<FanFeedStoryListHandlerResult> GetTrustFlowNewsFeed(int profileOwnerUserNumber, TrustFlowDisplayLane displayLane, long topEntryID = 0)
		{
			var filter = "";

			// BidBuy maps to "provide", and any lane not listed falls back to "unread", the same
			// as Unread.
			switch (displayLane)
			{
				case TrustFlowDisplayLane.All:
					filter = "all";
					break;
				case TrustFlowDisplayLane.Unread:
					filter = "unread";
					break;
				case TrustFlowDisplayLane.Share:
					filter = "share";
					break;
				case TrustFlowDisplayLane.BidBuy:
					filter = "provide";
					break;
				default:
					filter = "unread";
					break;
			}
			// Example: user 42, lane Share, topEntryID 0 gives
			// "isTrustFlow=1&user=42&filter=share"; with topEntryID 900 it gets "&topentry=900"
			// appended.
			string requestBody = "isTrustFlow=1" + "&user=" + profileOwnerUserNumber + "&filter=" + filter;
			if (topEntryID != 0)
			{
				requestBody += "&topentry=" + topEntryID;
			}

			HttpWebRequest webRequest = CreateWebRequest(GET_REQUEST, "NewStoryList", requestBody);
			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return string.IsNullOrEmpty(result) ? new FanFeedStoryListHandlerResult() : JsonConvert.DeserializeObject<FanFeedStoryListHandlerResult>(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
				return new FanFeedStoryListHandlerResult();
			}
		}

		/// <summary>
		/// Declared async void, so callers cannot await it or see whether it succeeded. Failures
		/// are only logged, and the response body is read and discarded.
		/// </summary>
		public static async void CancelAutoInvitation()
		{
			string requestBody = "platform=2&action=cancel";
			HttpWebRequest webRequest = CreateWebRequest(GET_REQUEST, "TrustFlowSyncHandler", requestBody);

			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
			}
		}

		/// <summary>
		/// The enum is sent as its integer value. For example, a code whose value is 3 with the
		/// default actionValue gives "platform=2&amp;actionCode=3&amp;actionValue=1".
		/// </summary>
		public static async void LogIniteSyncStats(EmailSyncStatActionCode actionCode, int actionValue = 1)
		{
			string requestBody = "platform=2" + "&actionCode=" + (int)actionCode + "&actionValue=" + actionValue;
			HttpWebRequest webRequest = CreateWebRequest(GET_REQUEST, "InviteSyncStatsHandler", requestBody);

			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
			}
		}
			
		/// <summary>
		/// Encodes the URL so characters such as '&amp;' or '=' inside it stay within the single
		/// "url" parameter.
		/// </summary>
		public static async Task<GeneralResponseResult> SetProfileUrl(string profileUrl)
		{
			string requestBody = "url=" + WebUtility.UrlEncode(profileUrl);
			HttpWebRequest webRequest = CreateWebRequest(GET_REQUEST, "VanityUrlHandler", requestBody);

			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return string.IsNullOrEmpty(result) ? new GeneralResponseResult() : JsonConvert.DeserializeObject<GeneralResponseResult>(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
				return new GeneralResponseResult();
			}
		}

		/// <summary>
		/// Uses the same handler as SetProfileUrl; the literal "get" in the url parameter selects a
		/// read instead of a write.
		/// </summary>
		public static async Task<GeneralResponseResult> GetProfileUrl()
		{
			string requestBody = "url=get";
			HttpWebRequest webRequest = CreateWebRequest(GET_REQUEST, "VanityUrlHandler", requestBody);

			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return string.IsNullOrEmpty(result) ? new GeneralResponseResult() : JsonConvert.DeserializeObject<GeneralResponseResult>(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
				return new GeneralResponseResult();
			}
		}

		// Asynchronous Get User Info Web Request
		public static async Task<UserInfoHandlerResult> GetUserInfo(List<string> userInfoList)
		{
			// Ids are joined with commas and sent without encoding. An empty list sends "user=",
			// and a null list throws before the try, faulting the task.
			string requestBody =
				"user=" + string.Join(",", userInfoList.ToArray());

			HttpWebRequest webRequest =
				CreateWebRequest(GET_REQUEST, "UserInfo", requestBody);
			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return string.IsNullOrEmpty(result) ? new UserInfoHandlerResult() :
						JsonConvert.DeserializeObject<UserInfoHandlerResult>(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
				return new UserInfoHandlerResult();
			}
		}


		// Get Conversation Message
		public static async Task<ConversationMessageStreamResult> RefreshMessages(long lastMessageID, long Conversation)
		{
			// Set request body
			string requestBody =
				"PastMessage=" + lastMessageID +
				"&Conversation=" + Conversation;

			// send message and handle response
			HttpWebRequest webRequest =
				CreateWebRequest(GET_REQUEST, "ConversationMessageStream", requestBody);
			// Both ids are sent as plain numbers; the response is deserialized like the other GET
			// calls, with an empty object on failure.
			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return string.IsNullOrEmpty(result) ? new ConversationMessageStreamResult() :
						JsonConvert.DeserializeObject<ConversationMessageStreamResult>(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
				return new ConversationMessageStreamResult();
			}
		}

		public static async Task<WebViewLinksResult> GetWebviewLinks()
		{
			HttpWebRequest webRequest =
				CreateWebRequest(GET_REQUEST, "WebViewLinks", string.Empty);
			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return string.IsNullOrEmpty(result) ? new WebViewLinksResult() :
						JsonConvert.DeserializeObject<WebViewLinksResult>(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
				return new WebViewLinksResult();
			}
		}

		/// <summary>
		/// Sends "usernoToVisit" only when it is non-empty. Otherwise the query is empty and the
		/// URL ends in "?".
		/// </summary>
		public static async Task<MobileCOTHandlerResponse> GetMobileCOTAutoLoginURL(string usernoToVisit)
		{
			string requestBody = "";

			if (!string.IsNullOrEmpty(usernoToVisit))
			{
				requestBody = "usernoToVisit=" + usernoToVisit;
			}

			HttpWebRequest webRequest =
				CreateWebRequest(GET_REQUEST, "MobileCOTHandler", requestBody);
			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return string.IsNullOrEmpty(result) ? new MobileCOTHandlerResponse() :
						JsonConvert.DeserializeObject<MobileCOTHandlerResponse>(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
				return new MobileCOTHandlerResponse();
			}
		}

		/// <summary>
		/// A GET with no parameters; the empty-result and exception handling is the same as the
		/// other lookups.
		/// </summary>
		public static async Task<MobileListingResponseHandler> GetMobileResponsiveListingURL()
		{
			HttpWebRequest webRequest =
				CreateWebRequest(GET_REQUEST, "GetMobileResponsiveListingURL", string.Empty);
			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return string.IsNullOrEmpty(result) ? new MobileListingResponseHandler() :
						JsonConvert.DeserializeObject<MobileListingResponseHandler>(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
				return new MobileListingResponseHandler();
			}
		}

		/// <summary>
		/// The action enum is sent by its integer value under "Action".
		/// </summary>
		public static async Task<DailyLimitHandlerResult> GetDailyLimit(RateLimitingActionType action)
		{
			string requestBody = "Action=" + (int)action;
			HttpWebRequest webRequest =
				CreateWebRequest(GET_REQUEST, "DailyLimitHandler", requestBody);

			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return string.IsNullOrEmpty(result) ? new DailyLimitHandlerResult() : JsonConvert.DeserializeObject<DailyLimitHandlerResult>(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
				return new DailyLimitHandlerResult();
			}
		}

		/// <summary>
		/// Uploads a multipart form with the text, the story id, the form code and an optional
		/// photo. Parts are assembled with System.Net.Http content types but sent through
		/// HttpWebRequest. Nothing is sent when cashStoryId or formCode is empty. As async void, it
		/// reports nothing back to callers.
		/// </summary>
		public static async void PostCashOutStory(string postText, string cashStoryId, 
			string formCode, string photoPath = null)
		{
			if (string.IsNullOrEmpty(cashStoryId) || 
				string.IsNullOrEmpty(formCode))
			{
				return;
			}

			// Uses the current tick count in hex so each call gets its own boundary. The same
			// string must appear in the Content-Type header set below, or the server cannot split
			// the parts.
			string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
			var dataContent = new MultipartFormDataContent(boundary);

			// Step 1:  Add InputStream objects to Content
			StringContent httpFormCode = new StringContent (WebUtility.UrlDecode (formCode));
			// Removes the default text/plain content type that StringContent adds, so each field
			// goes out as a bare form-data part. The form code is URL-decoded for this raw part,
			// whereas the query-string calls URL-encode GetFormCode().
			httpFormCode.Headers.ContentType = null;
			// The quotes become part of the header, giving Content-Disposition a quoted name such
			// as name="FormCode".
			dataContent.Add (httpFormCode, "\"FormCode\"");
			StringContent httpPostText = new StringContent (postText);
			httpPostText.Headers.ContentType = null;
			dataContent.Add (httpPostText, "\"Testimonial\"");
			StringContent httpCashStoryId = new StringContent (cashStoryId);
			httpCashStoryId.Headers.ContentType = null;
			dataContent.Add (httpCashStoryId, "\"CashOutStoryId\"");
			// Example: "/pics/a.jpg" gives type "jpeg", a part filename of
			// FeedStoryPhotoCutoff.jpeg and a content type of image/jpeg.
			if (!string.IsNullOrEmpty (photoPath)) {
				var photoType = GetFileType (photoPath);
				var httpPhoto = new StreamContent (File.OpenRead (photoPath));
				var photoDisposition = new ContentDispositionHeaderValue ("form-data");
				photoDisposition.Name = "\"photoFile\"";
				photoDisposition.FileName = "\"FeedStoryPhotoCutoff." + photoType + "\"";
				httpPhoto.Headers.ContentDisposition = photoDisposition;
				httpPhoto.Headers.ContentType = new MediaTypeHeaderValue ("image/" + photoType);
				dataContent.Add (httpPhoto);
			}

			try
			{
				// Create Post Web Request
				HttpWebRequest postRequest = (HttpWebRequest)WebRequest.Create ("https://mobile.appservice.example/MobileAppServices/SaveTestimonialHandler.ashx");
				postRequest.Method = "POST";
				postRequest.Headers.Set("Accept-Language", "en-US");
				postRequest.UserAgent = UserAuthentication.UserAgent;
				postRequest.ContentType = "multipart/form-data; boundary=" + boundary;
				postRequest.CookieContainer = cookies;

				// Get request stream object
				var requestStream = await postRequest.GetRequestStreamAsync();
				// Serializes every part with its boundary into the request stream. The stream is
				// closed before the response is requested, because HttpWebRequest needs the body
				// finished first.
				await dataContent.CopyToAsync(requestStream);
				requestStream.Close();

				// Get Response and handle response stream
				var response = await postRequest.GetResponseAsync ();
				using (HttpWebResponse postResponse = (HttpWebResponse)response) {
					// The response text is read and then discarded.
					await HandleWebResponse (postResponse);
				}
			} catch (Exception ex) {
				Log.Error (TAG, ex.StackTrace);
			}
		}
		/// <summary>
		/// A POST: the body is passed to CreateWebRequest only to satisfy its signature (the POST
		/// URL ignores it) and is actually sent by WriteStream. The info value is sent without
		/// encoding.
		/// </summary>
		public static async Task<ConversationHistoryResult> GetInboxMessageHistory(long conversationID, string info)
		{
			string requestBody =
				"ConversationIDs=" + conversationID +
				"&LastMessageInfo=" + info +
				"&FormCode=" + WebUtility.UrlEncode(GetFormCode());

			// Starts as an empty result, so a failed write or an exception still returns a
			// non-null object.
			ConversationHistoryResult conversationResult = new ConversationHistoryResult();

			try
			{
				HttpWebRequest webRequest =
					CreateWebRequest(POST_REQUEST, "ConversationHistory", requestBody);
				// The response is requested only after the body was fully written; on a false
				// result the caller gets the empty result.
				if (await WriteStream(webRequest, requestBody))
				{
					var response = await webRequest.GetResponseAsync();
					using (HttpWebResponse webResponse = (HttpWebResponse)response)
					{
						string result = await HandleWebResponse(webResponse);
						conversationResult = string.IsNullOrEmpty(result) ? new ConversationHistoryResult() :
							JsonConvert.DeserializeObject<ConversationHistoryResult>(result);
					}

				}
				else
				{
					Log.Error(TAG, "Fail to Write POST Stream");
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, "GetInboxMessageHistory: " + ex.Message);
			}

			return conversationResult;
		}


		// seeding file stream for uploading photo
		private static Stream GetUploadStream(string photoPath)
		{
			BitmapFactory.Options bmpFactoryOptions = new BitmapFactory.Options();
			// False means pixels are actually decoded rather than only the size being measured.
			bmpFactoryOptions.InJustDecodeBounds = false;

			var exif = new ExifInterface(photoPath);
			Bitmap originalImg = null;
			byte[] imageData = exif.GetThumbnail();
			if (imageData != null)
			{
				originalImg =
					BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
			}
			else
			{
				originalImg =
					BitmapFactory.DecodeFile(photoPath, bmpFactoryOptions);
			}

			var stream = new MemoryStream();
			originalImg.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
			var uploadStream = new MemoryStream(stream.ToArray());

			return uploadStream;
		}


		// Perform Inbox Message Action
		public static async Task<ConversationHistoryResult> PerformInboxMessageAction(long conversationID, string action, string replyText = null)
		{
			StringBuilder requestBody = new StringBuilder();
			requestBody.Append("ConversationIDs=" + conversationID);
			requestBody.Append("&Action=" + action);
			if (action == "Reply")
			{
				requestBody.Append("&reply=" + WebUtility.UrlEncode(replyText));
			}

			requestBody.Append("&FormCode=" + WebUtility.UrlEncode(GetFormCode()));

			ConversationHistoryResult conversationResult = new ConversationHistoryResult();
			try
			{
				HttpWebRequest webRequest = CreateWebRequest(GET_REQUEST, "ConversationHanlder", requestBody.ToString());
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					conversationResult = string.IsNullOrEmpty(result) ? new ConversationHistoryResult() :
						JsonConvert.DeserializeObject<ConversationHistoryResult>(result);
				}

			}
			catch (Exception ex)
			{
				Log.Error(TAG, "PerformInboxMessageAction: " + ex.Message);
			}

			return conversationResult;
		}

		// Inbox Message List
		public static async Task<MessageListHandlerResult> GetMessageList(string messageType,
			string messageDate = null)
		{
			// Captured before the request so the tracked duration covers the network round trip
			// and parsing.
			DateTime startTime = DateTime.Now;
			// Falls back to user number 0 when no "UserNumber" has been stored.
			int visitorUserNumber = Application.Context.
				GetSharedPreferences("MyApp", FileCreationMode.Private).
				GetInt("UserNumber", 0);

			StringBuilder requestBody = new StringBuilder();

			requestBody.Append("filter=" + messageType);
			if (!string.IsNullOrEmpty(messageDate))
			{
				requestBody.Append("&messageDates=" + messageDate);
			}

			HttpWebRequest webRequest =
				CreateWebRequest(GET_REQUEST, "MessageList", requestBody.ToString());

			MessageListHandlerResult messageListResult;
			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					messageListResult = JsonConvert.DeserializeObject<MessageListHandlerResult>(result);
				}
			}
			catch (Exception ex)
			{
				// Records the failure and returns here, so an exception is tracked once and skips
				// the success/failure check below.
				Log.Error(TAG, ex.StackTrace);
				messageListResult = new MessageListHandlerResult();
				StatsTracker.TrackAppPerformance(visitorUserNumber, StatsTracker.LoadingActivityType.MobileInboxPageFailure, 
					startTime, DateTime.Now);
				return messageListResult;
			}

			// A parsed result counts as success only when its messageList is non-null.
			if (messageListResult.messageList == null)
			{
				StatsTracker.TrackAppPerformance(visitorUserNumber, StatsTracker.LoadingActivityType.MobileInboxPageFailure, 
					startTime, DateTime.Now);
			}
			else
			{
				StatsTracker.TrackAppPerformance(visitorUserNumber, StatsTracker.LoadingActivityType.MobileInboxPageSuccess, 
					startTime, DateTime.Now);
			}

			return messageListResult;
		}

		// GetBankTransactionHistory
		public static async Task<BankTransactionHistoryHandlerResult> GetBankTransactionHistory ()
		{
			HttpWebRequest webRequest =
				CreateWebRequest (GET_REQUEST, "BankTransactionHistory", string.Empty);
			try {
				var response = await webRequest.GetResponseAsync ();
				using (HttpWebResponse webResponse = (HttpWebResponse)response) {
					string result = await HandleWebResponse (webResponse);
					return JsonConvert.DeserializeObject<BankTransactionHistoryHandlerResult> (result);
				}
			} catch (Exception ex) {
				Log.Error (TAG, ex.StackTrace);
				return null;
			}
		}

		// GetBalance
		public static async Task<BankBalanceSummaryHandlerResult> GetBalance ()
		{
			// Marks the start time that StatsTracker uses to measure the balance load.
			DateTime startTime = DateTime.Now;

			HttpWebRequest webRequest =
				CreateWebRequest (GET_REQUEST, "BankBalanceSummary", string.Empty);
			BankBalanceSummaryHandlerResult balanceResult;
			try {
				var response = await webRequest.GetResponseAsync ();
				using (HttpWebResponse webResponse = (HttpWebResponse)response) {
					string result = await HandleWebResponse (webResponse);
					balanceResult = JsonConvert.DeserializeObject<BankBalanceSummaryHandlerResult> (result);
				}
			}
			catch (Exception ex) {
				Log.Error (TAG, ex.StackTrace);
				balanceResult = null;
				StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAccountBalance, StatsTracker.MobileStatusCode.GenericFailure, 
					startTime, "");
			}

			// A null result, whether from deserialization or from the catch above, is reported as
			// GenericFailure; only a non-null one counts as Success.
			if (balanceResult == null) {
				StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAccountBalance, StatsTracker.MobileStatusCode.GenericFailure, 
					startTime, "");
			} else {
				StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAccountBalance, StatsTracker.MobileStatusCode.Success, 
					startTime, "");
			}

			return balanceResult;
		}

		/// <summary>
		/// Encodes the URL as one parameter. The response text goes straight to Json.NET, with no
		/// empty-string check first.
		/// </summary>
		public static async Task<GeneralResponseResult> GetDetailURL(string URL)
		{
			string requestBody =
				"url=" + WebUtility.UrlEncode(URL);
			HttpWebRequest webRequest =
				CreateWebRequest(GET_REQUEST, "LinkProcessingHandler", requestBody);
			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					return JsonConvert.DeserializeObject<GeneralResponseResult>(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.StackTrace);
				return new GeneralResponseResult();
			}
		}

		/// <summary>
		/// Async void and fire-and-forget. Only deviceToken is URL-encoded; deviceID and appVersion
		/// go into the query as given. The response is disposed without reading its body.
		/// </summary>
		public static async void SendPushNotificationStatusRecord(string deviceID, 
			string appVersion, string deviceToken)
		{
			string requestBody = 
				"os=Android&status=true" +
				"&deviceID=" + deviceID +
				"&appVersion="+ appVersion +
				"&deviceToken="+ WebUtility.UrlEncode(deviceToken);
			HttpWebRequest webRequest = 
				CreateWebRequest(GET_REQUEST, "PushNotificationStatusRecordHandler", requestBody);
			try
			{
				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
				}
			}
			catch(Exception ex)
			{
				Log.Error(TAG, "SendPushNotificationStatusRecord." + ex.Message);
			}
		}

		// PostStatus method
		public static async Task<FanFeedPostHandlerResult> PostStatus(
			string postText, int userNumber,
			Dictionary<string, string> dictionary, string postToFacebook,
			string postToTwitter, bool postFriends, bool postFans,
			List<long> postCategory, bool earningOn)
		{
			// Set up POST request body
			StringBuilder requestBody = new StringBuilder();
			// Boolean flags become 1/0, while earning becomes "on"/"off". PostPermissions is
			// always 1.
			requestBody.Append("txt=" + WebUtility.UrlEncode(postText))
				.Append("&user=" + userNumber)
				.Append("&formCode=" + WebUtility.UrlEncode(GetFormCode()))
				.Append("&PublishToFacebook=" + postToFacebook)
				.Append("&PublishToTwitter=" + postToTwitter)
				.Append("&PostPermissions=1")
				.Append("&PostFriends=" + (postFriends ? 1 : 0))
				.Append("&PostFans=" + (postFans ? 1 : 0))
				.Append("&CountForEarning=" + (earningOn ? "on" : "off"));

			// Keys and values are appended unencoded, so callers must pass them already
			// form-encoded.
			if (dictionary != null && dictionary.Count > 0)
			{
				foreach (KeyValuePair<string, string> kvp in dictionary)
				{
					requestBody.Append("&");
					requestBody.Append(kvp.Key);
					requestBody.Append("=");
					requestBody.Append(kvp.Value);
				}
			}

			if (postCategory != null && postCategory.Count > 0)
			{
				// Each category repeats the same key; for example, [5, 7] adds
				// "&PostCategory=5&PostCategory=7".
				foreach (long category in postCategory)
				{
					requestBody.Append("&PostCategory=" + category);
				}
			}

			// Declared outside the try so the finally can close it on both the success path and
			// the error path.
			HttpWebResponse webResponse = null;
			FanFeedPostHandlerResult postResult = new FanFeedPostHandlerResult();
			var body = requestBody.ToString();
			try
			{
				HttpWebRequest webRequest =
					CreateWebRequest(POST_REQUEST, "FanFeedPost", body);
				// The body is posted via WriteStream; the response is only requested if every byte
				// was written.
				if (await WriteStream(webRequest, body))
				{
					var response = await webRequest.GetResponseAsync();
					webResponse = (HttpWebResponse)response;

					string result = await HandleWebResponse(webResponse);
					postResult = string.IsNullOrEmpty(result) ? new FanFeedPostHandlerResult() :
						JsonConvert.DeserializeObject<FanFeedPostHandlerResult>(result);
				}
				else 
				{
					Log.Error(TAG, "Fail to Write POST Stream");
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, "PostStatus: " + ex.Message);
			}
			finally
			{
				if (webResponse != null)
				{
					webResponse.Close();
				}
			}

			return postResult;
		}

		/// <summary>
		/// Sends the purchase as a GET, including the price and version the user saw and the form
		/// code. The decimal price is formatted with the current culture's ToString.
		/// </summary>
		public static async Task<MarketPlaceItemHandlerResult> PurchaseItem(
			string listing, decimal price, long listVersionID, 
			string referer)
		{
			string requestBody =
				"listing=" + listing +
				"&purchase=1" + "&PreviousPrice="+ price +
				"&public=1" + "&PreviousVersionCode=" + listVersionID +
				"&fbreferrer=" + referer +
				"&formCode=" + WebUtility.UrlEncode(GetFormCode());

			HttpWebResponse webResponse = null;
			MarketPlaceItemHandlerResult marketPlaceItemResult = new MarketPlaceItemHandlerResult();
			try
			{
				HttpWebRequest webRequest =
					CreateWebRequest(GET_REQUEST, "MarketPlaceItemHandler", requestBody);

				var response = await webRequest.GetResponseAsync();
				webResponse = (HttpWebResponse)response;

				string result = await HandleWebResponse(webResponse);
				marketPlaceItemResult = string.IsNullOrEmpty(result) ? new MarketPlaceItemHandlerResult() :
					JsonConvert.DeserializeObject<MarketPlaceItemHandlerResult>(result);
			}
			catch (Exception ex)
			{
				Log.Error(TAG, "PurchaseItem: " + ex.Message);
			}
			finally
			{
				if (webResponse != null)
				{
					webResponse.Close();
				}
			}

			return marketPlaceItemResult;
		}

		/// <summary>
		/// Places a bid through the same handler as PurchaseItem, adding the auction id in place of
		/// the version code.
		/// </summary>
		public static async Task<MarketPlaceItemHandlerResult> BidItem(string item, string nextBid,
			int auctionID, string referrer)
		{
			// Commas become dots, so "12,50" is sent as "12.50".
			nextBid = nextBid.Replace(',', '.');
			string requestBody =
				"listing=" + item +
				"&purchase=1" + "&PreviousPrice="+ nextBid +
				"&auction=" + auctionID +
				"&fbreferrer=" + referrer +
				"&formCode=" + WebUtility.UrlEncode(GetFormCode());

			MarketPlaceItemHandlerResult marketPlaceItemResult = new MarketPlaceItemHandlerResult();
			try
			{
				HttpWebRequest webRequest =
					CreateWebRequest(GET_REQUEST, "MarketPlaceItemHandler", requestBody);

				var response = await webRequest.GetResponseAsync();
				using (HttpWebResponse webResponse = (HttpWebResponse)response)
				{
					string result = await HandleWebResponse(webResponse);
					marketPlaceItemResult = string.IsNullOrEmpty(result) ? new MarketPlaceItemHandlerResult() :
						JsonConvert.DeserializeObject<MarketPlaceItemHandlerResult>(result);
				}

				// Incremented only when the request and parsing finished without throwing, even if
				// the result came back empty.
				TrustFlowUserInfoDownloader.BidActionsTaken++;
			}
			catch (Exception ex)
			{
				Log.Error(TAG, "BidItem: " + ex.Message);
			}

			return marketPlaceItemResult;
		}

		public static async Task<TrustFlowUserInfoListResult> GetTrustFlowPeopleLine()
		{
			// Asks the handler for a fixed count of 4 users.
			string requestBody = "num=4";

			HttpWebResponse webResponse = null;
			TrustFlowUserInfoListResult userInfoListResult = new TrustFlowUserInfoListResult();
			try
			{
				HttpWebRequest webRequest =
					CreateWebRequest(GET_REQUEST, "TrustFlowGetUserInfoListHandler", requestBody);

				var response = await webRequest.GetResponseAsync();
				webResponse = (HttpWebResponse)response;

				string result = await HandleWebResponse(webResponse);
				userInfoListResult = string.IsNullOrEmpty(result) ? new TrustFlowUserInfoListResult() :
					JsonConvert.DeserializeObject<TrustFlowUserInfoListResult>(result);
			}
			catch (Exception ex)
			{
				Log.Error(TAG, "GetTrustFlowPeopleLine: " + ex.Message);
			}
			finally
			{
				if (webResponse != null)
				{
					webResponse.Close();
				}
			}

			return userInfoListResult;
		}
			
		public static async Task<TrustFlowToasterHandlerGetResult> GetToasterStatus(int profileUserNumber)
		{
			string requestBody = "Action=get&profileUser=" + profileUserNumber;

			HttpWebResponse webResponse = null;
			TrustFlowToasterHandlerGetResult toasterResult = new TrustFlowToasterHandlerGetResult();
			try
			{
				HttpWebRequest webRequest =
					CreateWebRequest(GET_REQUEST, "TrustFlowToasterHandler", requestBody);

				// CreateWebRequest returns null when the URL cannot be created; this returns an
				// empty result before any network call.
				if (webRequest == null)
				{
					return new TrustFlowToasterHandlerGetResult();
				}

				// ConfigureAwait(false) lets the rest of this method run off the caller's context,
				// so callers must marshal any UI work back themselves.
				var response = await webRequest.GetResponseAsync().ConfigureAwait(false);
				webResponse = (HttpWebResponse)response;

				string result = await HandleWebResponse(webResponse).ConfigureAwait(false);
				toasterResult = string.IsNullOrEmpty(result) ? new TrustFlowToasterHandlerGetResult() :
					JsonConvert.DeserializeObject<TrustFlowToasterHandlerGetResult>(result);
			}
			catch (Exception ex)
			{
				Log.Error(TAG, "GetToasterStatus: " + ex.Message);
			}
			finally
			{
				if (webResponse != null)
				{
					webResponse.Close();
				}
			}

			return toasterResult;
		}

		// Helper Method
		private static string GetFormCode()
		{
			// Reads the form code stored under "FormCode" in the "MyApp" preferences, or the empty
			// string if none is stored.
			string formCode = Application.Context.
				GetSharedPreferences("MyApp", FileCreationMode.Private).
				GetString("FormCode", string.Empty);

			Log.Info(TAG, "formCode: " + formCode);
			return formCode;
		}

		// Creates HttpWebRequest
		private static HttpWebRequest CreateWebRequest(
			string method, string domain, string requestBody)
		{
			// Builds a request for base + domain + ".ashx", applies the shared headers and
			// cookies, and returns null if creation fails.
			HttpWebRequest webRequest;

			string requestURL;
			// determine web request url for GET method
			if (method == GET_REQUEST)
			{
				// Example: GET with domain "UserInfo" and body "user=1,2" gives base +
				// "UserInfo.ashx?user=1,2". An empty body leaves a trailing "?".
				requestURL = REQUEST_DOMAIN_URL + domain + ".ashx" + "?" + requestBody;
			}
			else
			{
				// For POST the body is not used here; callers must write it afterwards with
				// WriteStream.
				requestURL = REQUEST_DOMAIN_URL + domain + ".ashx";
			}

			try
			{
				webRequest = (HttpWebRequest)WebRequest.Create(requestURL);
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.Message);
				return null;
			}

			// configure webRequest setting
			webRequest.Method = method == GET_REQUEST ? GET_REQUEST : POST_REQUEST;
			webRequest.Headers.Set("Accept-Language", "en-US");
			webRequest.UserAgent = "Velsavo Android";
			if (method != GET_REQUEST)
			{
				webRequest.ContentType = "application/x-www-form-urlencoded";
			}
			// Lazily loads the saved cookie file on the first request, so all later requests share
			// that container.
			if (cookies == null)
			{
				InitializeCookies();
			}
			webRequest.CookieContainer = cookies;

			return webRequest;
		}
			
		// Handle web response
		private static async Task<string> HandleWebResponse(
			HttpWebResponse webResponse)
		{
			// Any status other than 200 gives "", which callers treat as an empty result.
			if (webResponse == null || webResponse.StatusCode != HttpStatusCode.OK)
			{
				return "";
			}

			Stream responseStream = null;
			string result = "";
			try
			{
				responseStream = webResponse.GetResponseStream();
				using (StreamReader reader = new StreamReader(responseStream))
				{
					result = await reader.ReadToEndAsync();
				}
			}
			catch (Exception ex)
			{
				Log.Debug(TAG, ex.Message);
				result = "";
			}
			finally
			{
				if (responseStream != null)
				{
					responseStream.Close();
				}
			}

			// In case JSON output was not aligned from the head
			if (!string.IsNullOrEmpty(result) && result.Contains("{"))
			{
				return result.Substring(result.IndexOf('{'));
			}

			return "";
		}

		// Writes to Stream
		private static async Task<bool> WriteStream(
			HttpWebRequest webRequest, string requestBody)
		{
			Stream requestStream = null;
			try
			{
				requestStream = await webRequest.GetRequestStreamAsync();
				using (StreamWriter requestWriter = new StreamWriter(requestStream))
				{
					await requestWriter.WriteAsync(requestBody);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, ex.Message);
				return false;
			}
			finally
			{
				if (requestStream != null)
				{
					requestStream.Close();
				}
			}

			return true;
		}
			
		/////////////////////// Cookie Utility ////////////////////
		public static void InitializeCookies()
		{
			try
			{
				// Any failure, including a missing file on first run, leaves an empty container,
				// so cookies is never null after this call.
				using (Stream stream = Application.Context.OpenFileInput("AppCookie.bin"))
				{
					// Loading goes through UserAuthentication.RestoreCookies, not the
					// RestoreCookies method in this class.
					cookies = UserAuthentication.RestoreCookies(stream);
				}
			}
			catch (Exception ex)
			{
				Log.Error(TAG, "Cookie Initialization: " + ex.Message);
				cookies = new CookieContainer();
			}
		}

		/// <summary>
		/// Overwrites AppCookie.bin in private mode with the current container's cookies for the
		/// base URL. A null container is saved as an empty list.
		/// </summary>
		public static void UpdateCookies()
		{
			using (Stream cookiesToBeSaved = SaveCookies(WebDataRequest.cookies))
			{
				using (Stream outFile = Application.Context.OpenFileOutput("AppCookie.bin", FileCreationMode.Private))
				{
					cookiesToBeSaved.CopyTo (outFile);
				}
			}
		}

		/// <summary>
		/// Parses a JSON list of StoredCookie and adds every cookie under the base Uri. When the
		/// JSON deserializes to null, an empty container is returned.
		/// </summary>
		public static CookieContainer RestoreCookies(Stream stream)
		{
			CookieContainer cookieJar = new CookieContainer();
			StreamReader reader = new StreamReader(stream);
			var savedCookies = JsonConvert.DeserializeObject<List<StoredCookie>>(reader.ReadToEnd());
			if (savedCookies != null)
			{
				Uri serviceUri = new Uri(REQUEST_DOMAIN_URL);
				foreach (StoredCookie saved in savedCookies)
				{
					Cookie cookie = new Cookie(saved.Name, saved.Value, saved.Path, saved.Domain);
					cookie.Expires = saved.Expires;
					cookie.Secure = saved.Secure;
					cookie.HttpOnly = saved.HttpOnly;
					cookieJar.Add(serviceUri, cookie);
				}
			}
			return cookieJar;
		}

		/// <summary>
		/// Collects only the cookies that GetCookies returns for the base URL and serializes them
		/// as a UTF-8 JSON array. The caller owns and disposes the returned stream, which starts at
		/// position 0.
		/// </summary>
		public static Stream SaveCookies(CookieContainer cookieJar)
		{
			var savedCookies = new List<StoredCookie>();
			if (cookieJar != null)
			{
				foreach (Cookie cookie in cookieJar.GetCookies(new Uri(REQUEST_DOMAIN_URL)))
				{
					savedCookies.Add(new StoredCookie
					{
						Name = cookie.Name,
						Value = cookie.Value,
						Path = cookie.Path,
						Domain = cookie.Domain,
						Expires = cookie.Expires,
						Secure = cookie.Secure,
						HttpOnly = cookie.HttpOnly
					});
				}
			}
			MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(savedCookies)));
			stream.Seek(0, SeekOrigin.Begin);
			return stream;
		}

		/// <summary>
		/// Plain JSON shape mirroring the Cookie properties that SaveCookies writes and
		/// RestoreCookies reads back.
		/// </summary>
		private class StoredCookie
		{
			public string Name { get; set; }
			public string Value { get; set; }
			public string Path { get; set; }
			public string Domain { get; set; }
			public DateTime Expires { get; set; }
			public bool Secure { get; set; }
			public bool HttpOnly { get; set; }
		}

		// --------------Helper-------------------
		private static String GetFileType(string photoPath)
		{
			// Takes the text after the last dot and turns "jpg" into "jpeg". Replace is
			// case-sensitive, so ".JPG" stays "JPG". A path with no dot returns the whole path,
			// since LastIndexOf gives -1.
			int dotLocation = photoPath.LastIndexOf('.');
			return photoPath.Substring(dotLocation + 1).Replace("jpg", "jpeg");
		}
	}
}
