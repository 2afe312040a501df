/*
 * Wraps mobile service endpoints for status posts, photo uploads, comments, reposts, bug reports,
 * linked external accounts and posting options, with one async method per endpoint. Each method
 * builds an HttpWebRequest with the same Accept-Language, user agent and cookie container, and
 * sends a URL-encoded or multipart body for a POST or a query string for a GET. It then reads the
 * whole response, takes the JSON from the first '{' onward and deserializes it with Json.NET. The
 * class has no fields, so calls share only the authentication object passed in, or
 * MainActivity.authentication for preset photo parameters. Failure handling differs: some methods
 * throw, some return null or an empty result, and CommentOnAStory also reports its outcome to
 * StatsTracker.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.IO;
using Android.Content.PM;
using Android.Graphics;
using System.Text;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Collections.Generic;
using Android.OS;

namespace Velsavo.NewAndroidApp
{
	public class StatusUpdater
	{
		/// <summary>
		/// Holds no state; each method takes what it needs as arguments.
		/// </summary>
		public StatusUpdater ()
		{

		}
			
		/// <summary>
		/// Sends no form code, so only the session cookies identify the sender. Network errors,
		/// error statuses and a reply without '{' all reach the caller as exceptions.
		/// </summary>
		public async Task<BugReportHandlerResult> ReportBug(string description, UserAuthentication authentication){
			// Build.Model and Build.Manufacturer are joined with ':' before encoding, so model M1
			// from maker X gives Model=M1%3AX.
			string requestBody = "Description=" + WebUtility.UrlEncode (description) + "&Model=" + WebUtility.UrlEncode (Build.Model + ":" + Build.Manufacturer);

			HttpWebRequest questionListRequest = (HttpWebRequest)WebRequest.Create("https://mobile.example/MobileAppServices/UserBugReport.ashx");
			questionListRequest.Method = "POST";
			questionListRequest.Headers.Set ("Accept-Language", "en-US");
			questionListRequest.UserAgent = UserAuthentication.UserAgent;
			questionListRequest.ContentType = "application/x-www-form-urlencoded";
			questionListRequest.CookieContainer = authentication.Cookies;

			Stream requestStream = await questionListRequest.GetRequestStreamAsync ();
			// The writer must be disposed, which flushes the body, before GetResponseAsync sends
			// the request.
			using (StreamWriter requestWriter = new StreamWriter (requestStream)) {
				await requestWriter.WriteAsync (requestBody);
			}
			requestStream.Close ();

			HttpWebResponse response = (HttpWebResponse)await questionListRequest.GetResponseAsync ();
			Stream s = response.GetResponseStream ();
			string jsonFile;

			using (StreamReader reader = new StreamReader (s)) {
				string json = await reader.ReadToEndAsync ();
				jsonFile = json.Substring (json.IndexOf ('{'));
			}

			BugReportHandlerResult bugReportHandlerResult = JsonConvert.DeserializeObject <BugReportHandlerResult> (jsonFile);

			return bugReportHandlerResult;
		}

		/// <summary>
		/// Everything after the request is created runs inside the try. A network error, an error
		/// status (HttpWebRequest throws WebException for these) or a body with no '{' is caught,
		/// its message is printed, and null is returned.
		/// </summary>
		public async Task<WallPostPublishOptionHandlerResult> GetAutoPublishStatus(UserAuthentication authentication)
		{
			HttpWebRequest questionListRequest = (HttpWebRequest)WebRequest.Create("https://mobile.example/MobileAppServices/WallPostPublishOptionHandler.ashx");
            WallPostPublishOptionHandlerResult result = null;
            try
            {
                questionListRequest.Method = "GET";
                questionListRequest.Headers.Set("Accept-Language", "en-US");
                questionListRequest.UserAgent = UserAuthentication.UserAgent;
                questionListRequest.ContentType = "application/x-www-form-urlencoded";
                questionListRequest.CookieContainer = authentication.Cookies;

        
                HttpWebResponse response = (HttpWebResponse)await questionListRequest.GetResponseAsync();
                Stream s = response.GetResponseStream();
                string jsonFile;

                using (StreamReader reader = new StreamReader(s))
                {
                    string json = await reader.ReadToEndAsync();
                    // A body with no '{' makes Substring throw here, and the catch below turns
                    // that into a null result.
                    jsonFile = json.Substring(json.IndexOf('{'));
                }


                if (!string.IsNullOrEmpty(jsonFile))
                {
                    result = JsonConvert.DeserializeObject<WallPostPublishOptionHandlerResult>(jsonFile);
                }
            }
            catch (Exception ex)
            {
                if (ex != null)
                {
                    Console.WriteLine(ex.Message);
                }
                result = null;
            }
			return result;
		}

		/// <summary>
		/// Posts the tokens of a linked external account. An empty reply or one without '{' yields
		/// null, while network failures and error statuses still throw.
		/// </summary>
		public async Task<ExternalAppPostLoginResult> uploadExternalAppCredentials(string actionCode,string authToken,string twitterVerifier, UserAuthentication authentication){
			string requestBody;
		

			// The comparison is exact and case-sensitive. Only "twitter" sends oauth_token and
			// oauth_verifier; any other code sends the token as at and ignores twitterVerifier.
			if (actionCode=="twitter") {
                requestBody = "actionCode=" + WebUtility.UrlEncode (actionCode) + "&oauth_token=" + WebUtility.UrlEncode (authToken) + "&oauth_verifier=" + WebUtility.UrlEncode (twitterVerifier);
            } else {
                requestBody = "actionCode=" + WebUtility.UrlEncode (actionCode) + "&at=" + WebUtility.UrlEncode (authToken);
            }


			HttpWebRequest commentRequest = (HttpWebRequest)WebRequest.Create("https://mobile.example/MobileAppServices/ExternalAppPostLogin.ashx");
			commentRequest.Method = "POST";
			commentRequest.Headers.Set ("Accept-Language", "en-US");
			commentRequest.UserAgent = UserAuthentication.UserAgent;
			commentRequest.ContentType = "application/x-www-form-urlencoded";
			commentRequest.CookieContainer = authentication.Cookies;

			Stream requestStream = await commentRequest.GetRequestStreamAsync ();
			using (StreamWriter requestWriter = new StreamWriter (requestStream)) {
				await requestWriter.WriteAsync (requestBody);
			}
			requestStream.Close ();

			HttpWebResponse response = (HttpWebResponse)await commentRequest.GetResponseAsync ();
			Stream s = response.GetResponseStream ();
			string jsonFile="";

			using (StreamReader reader = new StreamReader (s)) {
				string json = await reader.ReadToEndAsync ();

				// Checking for '{' keeps Substring from being given -1. With no JSON object,
				// jsonFile stays empty and the method returns null.
				if (!string.IsNullOrEmpty (json) && json.Contains ("{")) {
					jsonFile = json.Substring (json.IndexOf ('{'));
				}
			}

			ExternalAppPostLoginResult pasReq = string.IsNullOrEmpty(jsonFile) ? null : JsonConvert.DeserializeObject <ExternalAppPostLoginResult> (jsonFile);

			return pasReq ;
		}

		/// <summary>
		/// Takes no authentication argument and reads the cookies from the static
		/// MainActivity.authentication, so that object must be non-null before the call.
		/// </summary>
		public async Task<PresetPhotoParameterResult> getPresetPhotoParameters(int PostBoxPhotoID){
           
            // The int is appended as text, so ID 42 becomes photoID=42. It goes into the query
            // string because this GET has no body.
            string requestBody = "photoID=" + "" + PostBoxPhotoID;

			HttpWebRequest commentRequest = (HttpWebRequest)WebRequest.Create("https://mobile.example/MobileAppServices/PresetPhotoParameter.ashx?"+requestBody);
			commentRequest.Method = "GET";
			commentRequest.Headers.Set ("Accept-Language", "en-US");
			commentRequest.UserAgent = UserAuthentication.UserAgent;
			commentRequest.ContentType = "application/x-www-form-urlencoded";
			commentRequest.CookieContainer = MainActivity.authentication.Cookies;


			HttpWebResponse response = (HttpWebResponse)await commentRequest.GetResponseAsync ();
			Stream s = response.GetResponseStream ();
			string jsonFile="";

			using (StreamReader reader = new StreamReader (s)) {
							string json = await reader.ReadToEndAsync ();

				if (!string.IsNullOrEmpty (json) && json.Contains ("{")) {
										jsonFile = json.Substring (json.IndexOf ('{'));
					}
			}

			PresetPhotoParameterResult photoParameters = string.IsNullOrEmpty (jsonFile) ? null : JsonConvert.DeserializeObject<PresetPhotoParameterResult> (jsonFile);

			return photoParameters;
		}

		/// <summary>
		/// Fetches the preset for a feed photo post. It returns null when the reply holds no JSON
		/// object and throws on network or status errors.
		/// </summary>
		public async Task<FeedPhotoPostPresetResult> getPresetPhoto(UserAuthentication authentication){

			HttpWebRequest commentRequest = (HttpWebRequest)WebRequest.Create("https://mobile.example/MobileAppServices/FeedPhotoPostPreset.ashx");
			commentRequest.Method = "GET";													
			commentRequest.Headers.Set ("Accept-Language", "en-US");
			commentRequest.UserAgent = UserAuthentication.UserAgent;
			commentRequest.ContentType = "application/x-www-form-urlencoded";
			commentRequest.CookieContainer = authentication.Cookies;

			HttpWebResponse response = (HttpWebResponse)await commentRequest.GetResponseAsync ();
			Stream s = response.GetResponseStream ();
			string jsonFile="";

			using (StreamReader reader = new StreamReader (s)) {
				string json = await reader.ReadToEndAsync ();

				if (!string.IsNullOrEmpty (json) && json.Contains ("{")) {
					jsonFile = json.Substring (json.IndexOf ('{'));
				}
			}

			FeedPhotoPostPresetResult pictureid = string.IsNullOrEmpty(jsonFile) ? null : JsonConvert.DeserializeObject <FeedPhotoPostPresetResult> (jsonFile);

			return pictureid ;

		}

		/// <summary>
		/// Builds one form body in a fixed order: text, user, form code and the two publish
		/// choices, then any extra pairs, the three visibility flags as 1 or 0, one PostCategory
		/// per category, and CountForEarning. For example, flags true, false, true, categories a
		/// and b and onEarning false end the body with
		/// &amp;PostPermissions=1&amp;PostFriends=0&amp;PostFans=1&amp;PostCategory=a&amp;PostCategory=b&amp;CountForEarning=off.
		/// </summary>
		public async Task<FanFeedPostHandlerResult> PostAStatus(string content,string usernumber, UserAuthentication authentication,Dictionary<string, string> dictionary, string postToFacebook,
																string postToTwitter, bool PostPermissions,bool PostFriends, bool PostFans, string[] PostCategory,  bool onEarning)
		{
			
			string requestBody = "txt=" + WebUtility.UrlEncode (content) + "&user=" + WebUtility.UrlEncode (usernumber) + "&formCode=" +
				WebUtility.UrlEncode (authentication.FormCodeProperty) + "&PublishToFacebook=" + WebUtility.UrlEncode (postToFacebook) + "&PublishToTwitter=" + WebUtility.UrlEncode (postToTwitter);

			// Keys and values are encoded separately and appended as &key=value. A null dictionary
			// adds nothing, and a key that matches a field above appears twice in the body.
			if (dictionary != null) {
				StringBuilder sb = new StringBuilder ();
				foreach (KeyValuePair<string, string> nameValuePair in dictionary) {
					sb.Append ("&");
					sb.Append (WebUtility.UrlEncode (nameValuePair.Key.ToString ()));
					sb.Append ("=");
					sb.Append (WebUtility.UrlEncode (nameValuePair.Value));
				}
				requestBody = requestBody + sb.ToString ();
			}

			 requestBody = requestBody + "&PostPermissions=" + WebUtility.UrlEncode(PostPermissions ? "1" : "0") +
					"&PostFriends=" + WebUtility.UrlEncode(PostFriends ? "1" : "0") + "&PostFans=" + WebUtility.UrlEncode(PostFans ? "1" : "0");
			    
			if (PostCategory != null) 
			{
				// The same PostCategory key repeats once per element; an empty or null array adds
				// none.
				for (int i = 0; i < PostCategory.Length; i++) {
					requestBody = requestBody + "&PostCategory=" + WebUtility.UrlEncode (PostCategory [i]);
				}
			}
			if (onEarning) {
				requestBody = requestBody + "&CountForEarning=on";
			} else {
				requestBody = requestBody + "&CountForEarning=off";
			}

			HttpWebRequest postRequest = (HttpWebRequest)WebRequest.Create ("https://mobile.example/MobileAppServices/FanFeedPost.ashx");
			postRequest.Method = "POST";

			postRequest.Headers.Set ("Accept-Language", "en-US");
			postRequest.UserAgent = UserAuthentication.UserAgent;
			postRequest.ContentType = "application/x-www-form-urlencoded";
			postRequest.CookieContainer = authentication.Cookies;

			Stream requestStream = await postRequest.GetRequestStreamAsync ();
			using (StreamWriter requestWriter = new StreamWriter (requestStream)) {
				await requestWriter.WriteAsync (requestBody);
			}
			requestStream.Close ();

			var webRequestTask = postRequest.GetResponseAsync();


            var tokenSource = new System.Threading.CancellationTokenSource();
            var token = tokenSource.Token;

            var response = (HttpWebResponse)await webRequestTask;


            // Error statuses already throw WebException inside GetResponseAsync, so this branch
            // sees only other successful codes such as 204, and the caller gets null.
            if(response == null || response.StatusCode != HttpStatusCode.OK)
             {
                tokenSource.Cancel();
                     return null;
                 }

			tokenSource.Cancel();

			Stream responseStream = response.GetResponseStream();

			string jsonFile = "";

			using (StreamReader reader = new StreamReader (responseStream)) {
				string json = await reader.ReadToEndAsync ();

				// A reply with no JSON object leaves jsonFile empty, which gives a null result.
				if (!string.IsNullOrEmpty (json) && json.Contains ("{")) {
					jsonFile = json.Substring (json.IndexOf ('{'));
				}
			}

			FanFeedPostHandlerResult pasReq = string.IsNullOrEmpty(jsonFile) ? null : JsonConvert.DeserializeObject <FanFeedPostHandlerResult> (jsonFile);
			return pasReq ;
		}
		/// <summary>
		/// Uploads one photo as multipart form data with the form code and an optional session
		/// GUID. MultipartFormDataContent only produces the body, which is copied into an
		/// HttpWebRequest, so its boundary has to match the one written into the request's
		/// Content-Type header.
		/// </summary>
		public async Task<FanFeedPostAttachmentAlbumPhotoUploadHandlerResult> PostPhotos(UserAuthentication authentication, string requestID, System.IO.Stream photo, string sessionGUID)
		{
           

			// Dashes followed by the tick count in hex, so ticks 255 give ----------ff. The same
			// string is passed to the multipart content here and to the Content-Type header below.
			string boundary = "----------" + DateTime.Now.Ticks.ToString ("x");

            MultipartFormDataContent mfdc = new MultipartFormDataContent(boundary);

			StringContent requestNstringContent = new StringContent(authentication.FormCodeProperty);
			// StringContent carries a text/plain content type by default; clearing it leaves the
			// part with only its disposition.
			requestNstringContent.Headers.ContentType = null;
			mfdc.Add(requestNstringContent, "\"formCode\"");

            // When sessionGUID is null, its part is left out of the body altogether.
            if (sessionGUID != null)
			{
				StringContent sessionGUIDString = new StringContent(sessionGUID);
				sessionGUIDString.Headers.ContentType = null;
				mfdc.Add(sessionGUIDString, "\"sessionGUID\"");
			}

            // The photo stream is read from its current position while the body is copied below,
            // so it must stay open until that copy finishes.
            StreamContent imageContent = new StreamContent(photo);
		

            ContentDispositionHeaderValue imageContentDisposition = new ContentDispositionHeaderValue("form-data");
            imageContentDisposition.Name = "\"photoFile\"";
			imageContentDisposition.FileName = "\"FeedStoryPhotoCutoff\"";

            imageContent.Headers.ContentDisposition = imageContentDisposition;
            // The part is labelled image/jpeg whatever bytes the stream holds.
            imageContent.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");

            mfdc.Add(imageContent);



			HttpWebRequest postRequest = (HttpWebRequest)WebRequest.Create ("https://mobile.example/MobileAppServices/FanFeedPostAttachmentAlbumPhotoUpload.ashx");
			postRequest.Method = "POST";

			postRequest.Headers.Set ("Accept-Language", "en-US");
			postRequest.UserAgent = UserAuthentication.UserAgent;
			postRequest.ContentType = "multipart/form-data; boundary=" + boundary;
			postRequest.CookieContainer = authentication.Cookies;

			Stream requestStream = await postRequest.GetRequestStreamAsync ();
			// Writes every part, framed by the boundary, straight into the request stream. The
			// stream is closed before the response is requested.
			await mfdc.CopyToAsync(requestStream);
			requestStream.Close ();

			var webRequestTask = postRequest.GetResponseAsync();

                 var tokenSource = new System.Threading.CancellationTokenSource();
                 var token = tokenSource.Token;

                 var response = (HttpWebResponse)await webRequestTask;

                 // Error statuses throw inside GetResponseAsync. Other non-200 codes reach this
                 // branch and return an empty result object rather than null.
                 if(response == null || response.StatusCode != HttpStatusCode.OK)
             {
                 tokenSource.Cancel();
                 return new FanFeedPostAttachmentAlbumPhotoUploadHandlerResult();

             }
             tokenSource.Cancel();
             Stream s = response.GetResponseStream ();
			string jsonFile;

			using (StreamReader reader = new StreamReader (s)) {
				string json = await reader.ReadToEndAsync ();

				// A body without '{' makes Substring throw. The error is logged and returned as a
				// result whose success is false.
				try {
				jsonFile = json.Substring (json.IndexOf ('{'));
				} catch (Exception e) {
					Android.Util.Log.Error ("VelsavoAndroid", "PostPhoto: " + e.Message);
					return new FanFeedPostAttachmentAlbumPhotoUploadHandlerResult() { success = false };
				}
			}

			FanFeedPostAttachmentAlbumPhotoUploadHandlerResult pasReq = JsonConvert.DeserializeObject <FanFeedPostAttachmentAlbumPhotoUploadHandlerResult> (jsonFile);

			return pasReq ;
		}

		/// <summary>
		/// The photo ID is sent as decimal text with the comment and form code. Network errors,
		/// error statuses and a reply without '{' throw to the caller.
		/// </summary>
		public async Task<PhotoCommentHandlerResult> CommentOnAPhoto(int photo, string comment, UserAuthentication authentication)
		{
			string requestBody = "photo=" + WebUtility.UrlEncode (photo.ToString ()) + "&commentText=" + WebUtility.UrlEncode (comment) +"&formCode="+ WebUtility.UrlEncode(authentication.FormCodeProperty);

			HttpWebRequest commentRequest = (HttpWebRequest)WebRequest.Create("https://mobile.example/MobileAppServices/PhotoComment.ashx");
			commentRequest.Method = "POST";
			commentRequest.Headers.Set ("Accept-Language", "en-US");
			commentRequest.UserAgent = UserAuthentication.UserAgent;
			commentRequest.ContentType = "application/x-www-form-urlencoded";
			commentRequest.CookieContainer = authentication.Cookies;

			Stream requestStream = await commentRequest.GetRequestStreamAsync ();
			using (StreamWriter requestWriter = new StreamWriter (requestStream)) {
				await requestWriter.WriteAsync (requestBody);
			}
			requestStream.Close ();

			HttpWebResponse response = (HttpWebResponse)await commentRequest.GetResponseAsync ();
			Stream s = response.GetResponseStream ();
			string jsonFile;

			using (StreamReader reader = new StreamReader (s)) {
				string json = await reader.ReadToEndAsync ();
				jsonFile = json.Substring (json.IndexOf ('{'));
			}

			PhotoCommentHandlerResult photoCommentHandlerResult = JsonConvert.DeserializeObject <PhotoCommentHandlerResult> (jsonFile);

			return photoCommentHandlerResult ;
		}
		/// <summary>
		/// Times the attempt from startTime and records success or failure under MobileComment with
		/// StatsTracker.
		/// </summary>
		public async Task<FanFeedStoryCommentHandlerResult> CommentOnAStory(string url, string comment, UserAuthentication authentication)
		{
			// The query part of url is forwarded unencoded, so a url ending in ?story=5&t=2 gives
			// story=5&t=2&txt=... When there is no '?', IndexOf gives -1, the start index becomes
			// 0 and the whole url is used.
			string requestBody = url.Substring(url.IndexOf ('?') + 1) + "&txt=" + WebUtility.UrlEncode (comment) +"&formCode="+ WebUtility.UrlEncode(authentication.FormCodeProperty);


			string jsonFile = "";
			DateTime startTime = DateTime.Now;
			try
			{
				
				HttpWebRequest commentRequest = (HttpWebRequest)WebRequest.Create ("https://mobile.example/MobileAppServices/FanFeedStoryComment.ashx");
				commentRequest.Method = "POST";
				commentRequest.Headers.Set ("Accept-Language", "en-US");
				commentRequest.UserAgent = UserAuthentication.UserAgent;
				commentRequest.ContentType = "application/x-www-form-urlencoded";
				commentRequest.CookieContainer = authentication.Cookies;

				Stream requestStream = await commentRequest.GetRequestStreamAsync ();
				using (StreamWriter requestWriter = new StreamWriter (requestStream)) {
					await requestWriter.WriteAsync (requestBody);
				}
				requestStream.Close ();

				HttpWebResponse response = (HttpWebResponse)await commentRequest.GetResponseAsync ();
				Stream s = response.GetResponseStream ();


				using (StreamReader reader = new StreamReader (s)) {
					string json = await reader.ReadToEndAsync ();
					jsonFile = json.Substring (json.IndexOf ('{'));
				}
			}
			catch(Exception)
			{
				// After any exception jsonFile stays empty, and deserializing an empty string
				// gives null. The check below therefore records GenericFailure again and returns
				// null.
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileComment, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");	
			}
			var commentResult = JsonConvert.DeserializeObject <FanFeedStoryCommentHandlerResult> (jsonFile);
			// Success needs both a parsed result and its success flag set; anything else is
			// tracked as GenericFailure.
			if (commentResult != null && commentResult.success)
				StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileComment, StatsTracker.MobileStatusCode.Success, startTime, "");
			else
				StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileComment, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
				
			return commentResult;
		}
		/// <summary>
		/// Takes the story parameters from the query part of url in the same way as
		/// CommentOnAStory, with the caption added. Errors throw and are not tracked.
		/// </summary>
		public async Task<FanFeedStoryRepostHandlerResult> RepostAStory(string url, string comment, UserAuthentication authentication)
		{
			// A url with no '?' is sent whole, because IndexOf returns -1 and the start index
			// becomes 0.
			string requestBody = url.Substring(url.IndexOf ('?') + 1) + "&caption=" + WebUtility.UrlEncode (comment) +"&formCode="+ WebUtility.UrlEncode(authentication.FormCodeProperty);

			HttpWebRequest commentRequest = (HttpWebRequest)WebRequest.Create("https://mobile.example/MobileAppServices/FanFeedStoryRepost.ashx");
			commentRequest.Method = "POST";
			commentRequest.Headers.Set ("Accept-Language", "en-US");
			commentRequest.UserAgent = UserAuthentication.UserAgent;
			commentRequest.ContentType = "application/x-www-form-urlencoded";
			commentRequest.CookieContainer = authentication.Cookies;

			Stream requestStream = await commentRequest.GetRequestStreamAsync ();
			using (StreamWriter requestWriter = new StreamWriter (requestStream)) {
				await requestWriter.WriteAsync (requestBody);
			}
			requestStream.Close ();

			HttpWebResponse response = (HttpWebResponse)await commentRequest.GetResponseAsync ();
			Stream s = response.GetResponseStream ();
			string jsonFile;

			using (StreamReader reader = new StreamReader (s)) {
				string json = await reader.ReadToEndAsync ();
				jsonFile = json.Substring (json.IndexOf ('{'));
			}

			FanFeedStoryRepostHandlerResult fanFeedStoryRepostHandlerResult = JsonConvert.DeserializeObject <FanFeedStoryRepostHandlerResult> (jsonFile);

			return fanFeedStoryRepostHandlerResult ;
		}


		/// <summary>
		/// Both values travel in the query string of a GET, and the built string is printed to the
		/// console before the request is sent.
		/// </summary>
		public async Task<FacebookPostPageSelectionResult> getFacebookPostPage(string Action, string PageSelector, UserAuthentication authentication){

			string requestBody = "action=" + WebUtility.UrlEncode (Action) + "&pageSelector=" + WebUtility.UrlEncode (PageSelector);
			HttpWebRequest commentRequest = (HttpWebRequest)WebRequest.Create("https://mobile.example/MobileAppServices/FacebookPostPageSelection.ashx?"+requestBody);
			Console.WriteLine("requestBody "+ requestBody );
			commentRequest.Method = "GET";													
			commentRequest.Headers.Set ("Accept-Language", "en-US");
			commentRequest.UserAgent = UserAuthentication.UserAgent;
			commentRequest.ContentType = "application/x-www-form-urlencoded";
			commentRequest.CookieContainer = authentication.Cookies;


			HttpWebResponse response = (HttpWebResponse)await commentRequest.GetResponseAsync ();
			Stream s = response.GetResponseStream ();
			string jsonFile="";

			using (StreamReader reader = new StreamReader (s)) {
				string json = await reader.ReadToEndAsync ();

				if (!string.IsNullOrEmpty (json) && json.Contains ("{")) {
					jsonFile = json.Substring (json.IndexOf ('{'));
				}
			}

			// A reply with no JSON object gives null, while network or status errors throw.
			FacebookPostPageSelectionResult pages = string.IsNullOrEmpty(jsonFile) ? null : JsonConvert.DeserializeObject <FacebookPostPageSelectionResult> (jsonFile);

			return pages ;

		}

	}
}
