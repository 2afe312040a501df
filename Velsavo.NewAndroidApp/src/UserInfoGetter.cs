/*
 * Wraps a set of HTTP endpoints on the mobile services host for finding users, managing friend and
 * follower relationships, managing friend categories, sending invitations and setting feed
 * filters. Each method builds a form-encoded key=value string, creates an HttpWebRequest with the
 * same language, user-agent and content-type headers, and attaches the caller's UserAuthentication
 * cookie container so the signed-in session goes with the call. It then reads the whole response,
 * drops everything before the first '{', and deserializes the rest with Json.NET into a
 * method-specific result type. Most calls also send the authentication's FormCodeProperty. The
 * class holds no state, and only GetUserInfo catches exceptions; the other methods let network,
 * parsing and deserialization errors reach the caller.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Stateless client: every call takes its session from the UserAuthentication argument and the
    /// shared static UserAuthentication.UserAgent, so one instance can serve any number of calls
    /// and accounts.
    /// </summary>
    public class UserInfoGetter
    {
        public UserInfoGetter()
        { }
        /// <summary>
        /// Sends a list of email addresses in one POST body and returns the server's matches.
        /// Unlike most methods here, the data goes in the request body rather than the query
        /// string, so a long contact list does not lengthen the URL. No form code is sent.
        /// </summary>
        public async System.Threading.Tasks.Task<EmailAddressUserFinderHandlerResult> contactMatching(List<string> list, UserAuthentication authentication)
        {
            // Copies the list into an array for String.Join; an empty list yields "email=" with an
            // empty value.
            string[] array = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                array[i] = list[i];
            }
            var requestBody = "email=" + System.Net.WebUtility.UrlEncode(String.Join(",", array));

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/EmailAddressUserFinder.ashx?");
            relationRequest.Method = "POST";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            // Sharing the caller's CookieContainer sends the session cookies, and any cookies the
            // server sets are stored back into that same container for later calls.
            relationRequest.CookieContainer = authentication.Cookies;

            // ConfigureAwait(false) lets the rest of this method resume without returning to the
            // caller's synchronization context.
            var requestStream = await relationRequest.GetRequestStreamAsync().ConfigureAwait(false);

            // Disposing the writer flushes the body and closes the request stream. The body must
            // be complete before GetResponseAsync is called, so this block has to finish first.
            using (var requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            // The writer's Dispose has already closed this stream; calling Close again on a closed
            // stream has no further effect.
            requestStream.Close();

            // Awaits the server's reply. By default HttpWebRequest raises WebException for
            // non-success status codes, and that exception is not caught here.
            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                // Removes any text the server puts before the JSON object. If the reply contains
                // no '{', IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            // Json.NET fills the properties of the result type that match the JSON names; fields
            // that are missing keep their default values.
            return JsonConvert.DeserializeObject<EmailAddressUserFinderHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Creates a category for the given target through a GET whose parameters are all in the
        /// query string. The name and form code are URL-encoded, but targetId is inserted exactly
        /// as passed, so the caller must supply a value that is already safe in a URL.
        /// </summary>
        public async System.Threading.Tasks.Task<AddNewCategoryHandlerResult> AddNewCategoryHandler(string targetId, string name, UserAuthentication authentication)
        {
            var requestBody = "targetId=" + targetId + "&name=" + System.Net.WebUtility.UrlEncode(name) + "&fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            // The query string is appended directly after the trailing '?' in the endpoint
            // address.
            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/AddNewCategoryHandler.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<AddNewCategoryHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Sends an invitation to a name and email address, together with a list of category ids.
        /// The ids travel in the query string of a GET request.
        /// </summary>
        public async System.Threading.Tasks.Task<GeneralResponseResult> InvitationHandler(string name,string email, List<long> glist, UserAuthentication authentication)
        {
            var requestBody = "name=" + System.Net.WebUtility.UrlEncode(name) + "&email=" + System.Net.WebUtility.UrlEncode(email) + "&glist=";
            string[] array = new string[glist.Count];
            for (int i = 0; i < glist.Count; i++)
            {
                array[i] = glist[i].ToString();
            }
            // The ids are joined with colons: [3, 7, 12] becomes "glist=3:7:12". An empty list
            // leaves "glist=" with no value. The colons are not URL-encoded; long values format
            // only as digits and an optional minus sign.
            requestBody += String.Join(":", array);
            // The form code is added last, so it always follows glist in the query.
            requestBody += "&fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/InvitationHandler.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
        }

        /// <summary>
        /// Reads the current user's saved filter preferences. The request carries only the form
        /// code, and the user is identified by the session cookies.
        /// </summary>
        public async System.Threading.Tasks.Task<UserFilterPreferenceResult> UserFilterPreference(UserAuthentication authentication)
        {
            var requestBody = "fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/UserFilterPreference.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<UserFilterPreferenceResult>(jsonFile);
        }

        /// <summary>
        /// Saves feed filter settings. Each flag is sent as "1" or "0": true, false, true gives
        /// "friendshown=1&amp;fanshown=0&amp;influencersshown=1", followed by the colon-joined
        /// category ids and the form code.
        /// </summary>
        public async System.Threading.Tasks.Task<FeedFiltersHandlerResult> FeedFiltersHandler(bool FriendsShwon,bool FansShown,bool InfluencersShown,List<long> glist, UserAuthentication authentication)
        {
            var requestBody = "friendshown=" + System.Net.WebUtility.UrlEncode(FriendsShwon ? "1" : "0")
                + "&fanshown=" +  System.Net.WebUtility.UrlEncode(FansShown ? "1" : "0")
                + "&influencersshown="  +  System.Net.WebUtility.UrlEncode(InfluencersShown ? "1" : "0") 
                + "&glist=";
            // Uses the same colon-joined glist encoding as InvitationHandler, so an empty list
            // sends an empty glist value.
            string[] array = new string[glist.Count];
            for (int i = 0; i < glist.Count; i++)
            {
                array[i] = glist[i].ToString();
            }
            requestBody += String.Join(":", array);
            requestBody += "&fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/FeedFiltersHandler.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<FeedFiltersHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Removes a friend relationship with targetId using a GET. Like the other targetId
        /// methods, the id is inserted without URL-encoding, and only fc is encoded.
        /// </summary>
        public async System.Threading.Tasks.Task<GeneralResponseResult> UnFriendHandler(string targetId, UserAuthentication authentication)
        {
            var requestBody = "targetid=" + targetId + "&fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/UnFriendHandler.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
        }

        /// <summary>
        /// Declines a pending request from targetId. It builds the same query shape as
        /// UnFriendHandler and differs only in the endpoint it calls.
        /// </summary>
        public async System.Threading.Tasks.Task<GeneralResponseResult> DeclineRequest(string targetId, UserAuthentication authentication)
        {
            var requestBody = "targetid=" + targetId + "&fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/DeclineRequestHandler.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
        }

        /// <summary>
        /// Fetches the categories assigned to the friend targetId. The query has the same
        /// "targetid", "fc" shape as UnFriendHandler and DeclineRequest.
        /// </summary>
        public async System.Threading.Tasks.Task<FriendCategoryHandlerResult> FriendCategories(string targetId, UserAuthentication authentication)
        {
            var requestBody = "targetid=" + targetId + "&fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/FriendCategories.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<FriendCategoryHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Replaces the categories assigned to targetId with glist. The ids are joined with colons,
        /// so [5, 9] is sent as "glist=5:9", and an empty list sends an empty value.
        /// </summary>
        public async System.Threading.Tasks.Task<UpdateCategoryListHandlerResult> UpdateCategoryList(string targetId, List<long> glist, UserAuthentication authentication)
        {
            var requestBody = "targetid=" + targetId + "&glist=";
            string[] array = new string[glist.Count];
            for (int i = 0; i < glist.Count; i++)
            {
                array[i] = glist[i].ToString();
            }
            requestBody += String.Join(":", array);
            requestBody += "&fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/UpdateCategoryListHandler.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<UpdateCategoryListHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Deletes the category groupId. The id is formatted with the current culture's ToString
        /// and then URL-encoded; for a long this is plain digits, with a leading minus sign for
        /// negative values.
        /// </summary>
        public async System.Threading.Tasks.Task<RemoveCategoryHandlerResult> RemoveCategory(long groupId,UserAuthentication authentication)
        {
            var requestBody = "groupid=" + System.Net.WebUtility.UrlEncode(groupId.ToString()) + "&fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);
            
            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/RemoveCategoryHandler.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<RemoveCategoryHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Sends targetId and the colon-joined category ids to the friend-relationship endpoint as
        /// a GET query. friendAction calls the same endpoint as a POST with a different set of
        /// fields.
        /// </summary>
        public async System.Threading.Tasks.Task<BefriendUserHandlerResult> FriendRelationship(string targetId, List<long> glist, UserAuthentication authentication)
        {
            var requestBody = "targetid=" + targetId + "&glist=";
            string[] array = new string[glist.Count];
            for (int i = 0; i < glist.Count; i++)
            {
                array[i] = glist[i].ToString();
            }
            requestBody += String.Join(":", array);
            requestBody += "&fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/FriendRelationship.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<BefriendUserHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Sends a friend request to targetId with the categories to place them in. The query is
        /// built the same way as in FriendRelationship, but it goes to the send-request endpoint
        /// and is read as a GeneralResponseResult.
        /// </summary>
        public async System.Threading.Tasks.Task<GeneralResponseResult> SendFriendRequest(string targetId, List<long> glist, UserAuthentication authentication)
        {
            var requestBody = "targetid=" + targetId + "&glist=";
            string[] array = new string[glist.Count];
            for (int i = 0; i < glist.Count; i++)
            {
                array[i] = glist[i].ToString();
            }
            requestBody += String.Join(":", array);
            requestBody += "&fc=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/SendFriendRequestHandler.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;


            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
        }

        /// <summary>
        /// Looks up one or more users by identifier in a single GET. This is the only method that
        /// catches errors: any exception, bad status or reply with no JSON produces a new, empty
        /// UserInfoHandlerResult instead of an exception.
        /// </summary>
        public async System.Threading.Tasks.Task<UserInfoHandlerResult> GetUserInfo(List<string> list, UserAuthentication authentication)
        {
            string[] array = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                array[i] = list[i];
            }
            // The identifiers are joined with commas and encoded as one value, so ["12","34"]
            // becomes "user=12%2C34".
            var requestBody = "user=" + System.Net.WebUtility.UrlEncode(String.Join(",", array));
            // Starts empty so that every failure path below ends at the IsNullOrEmpty check and
            // returns the default result.
            string jsonFile = "";
            try
            {
                HttpWebRequest userInfoRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/UserInfo.ashx?" + requestBody);
                userInfoRequest.Method = "GET";
                userInfoRequest.Headers.Set("Accept-Language", "en-US");
                userInfoRequest.UserAgent = UserAuthentication.UserAgent;
                userInfoRequest.ContentType = "application/x-www-form-urlencoded";
                userInfoRequest.CookieContainer = authentication.Cookies;

                // A non-success status usually makes GetResponseAsync throw WebException, which
                // the catch below turns into an empty result. The status check that follows covers
                // replies that arrive without an exception.
                HttpWebResponse response = (HttpWebResponse)await userInfoRequest.GetResponseAsync();
                if (response == null || response.StatusCode != HttpStatusCode.OK)
                {
                    // Logs the status code under the "GetUserInfo" tag. If response were null,
                    // reading StatusCode here would throw, and the catch would handle that
                    // exception the same way.
                    Android.Util.Log.Debug("GetUserInfo", response.StatusCode.ToString());
                    // Returns early without reading the body. The response object is not disposed
                    // on this path.
                    return new UserInfoHandlerResult();
                }
                
                Stream stream = response.GetResponseStream();
                using (StreamReader reader = new StreamReader(stream))
                {

                    var s = await reader.ReadToEndAsync();
                    // Guards the Substring call. A body without '{' leaves jsonFile empty instead
                    // of throwing, which the other methods do not do.
                    if (s != null && s.Contains("{"))
                    {
                        jsonFile = s.Substring(s.IndexOf('{'));
                    }

                }
            }
            catch (Exception ex)
            {
                // Logs only the exception message under the "UserInfoGetter" tag. The stack trace
                // is discarded and the caller sees an empty result.
                Android.Util.Log.Debug("UserInfoGetter", ex.Message);
                jsonFile = "";
            }

            // Anything empty at this point, whether from a bad status, a body with no JSON or a
            // caught exception, becomes an empty result object instead of null.
            if (string.IsNullOrEmpty(jsonFile))
            {
                return new UserInfoHandlerResult();
            }
            else
            {
                // Deserialization runs outside the try, so malformed JSON after the '{' still
                // throws JsonException to the caller.
                return JsonConvert.DeserializeObject<UserInfoHandlerResult>(jsonFile);
            }
        }

        /// <summary>
        /// Fetches the profile of one user by number. No form code is sent, and the user number is
        /// formatted and URL-encoded into the "user" parameter.
        /// </summary>
        public async System.Threading.Tasks.Task<ProfileHandlerResult> getUserProfile(int userNo, UserAuthentication authentication)
        {
            var requestBody = "user=" + System.Net.WebUtility.UrlEncode(userNo.ToString());

            HttpWebRequest userProfileRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/Profile.ashx?" + requestBody);
            userProfileRequest.Method = "GET";
            userProfileRequest.Headers.Set("Accept-Language", "en-US");
            userProfileRequest.UserAgent = UserAuthentication.UserAgent;
            userProfileRequest.ContentType = "application/x-www-form-urlencoded";
            userProfileRequest.CookieContainer = authentication.Cookies;

            Stream stream = (await userProfileRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<ProfileHandlerResult>(jsonFile);
        }

		/// <summary>
		/// Gets the relationship status between the session user and each listed user. The
		/// identifiers are comma-joined and encoded in the same way as in GetUserInfo, but errors
		/// are not caught here.
		/// </summary>
		public async System.Threading.Tasks.Task<RelationshipStatusHandlerResult> getRelationship(List<string> list, UserAuthentication authentication)
		{
			string[] array = new string[list.Count];
			for (int i=0; i < list.Count; i++){
				array[i] = list[i];
			}
			var requestBody = "user=" + System.Net.WebUtility.UrlEncode(String.Join(",", array));


			HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/RelationshipStatus.ashx?" + requestBody);
			relationRequest.Method = "GET";
			relationRequest.Headers.Set("Accept-Language", "en-US");
			relationRequest.UserAgent = UserAuthentication.UserAgent;
			relationRequest.ContentType = "application/x-www-form-urlencoded";
			relationRequest.CookieContainer = authentication.Cookies;

			Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
			string jsonFile;
			using (StreamReader reader = new StreamReader(stream))
			{
				var s = await reader.ReadToEndAsync();
				jsonFile = s.Substring(s.IndexOf('{'));
			}

			return JsonConvert.DeserializeObject<RelationshipStatusHandlerResult>(jsonFile);
		}

        /// <summary>
        /// Acts on a friend relationship with userNo using a POST to the same endpoint as
        /// FriendRelationship. The integer action is sent as "agreement". This method names the
        /// form-code field "formCode", where the GET methods use "fc". The server decides what each
        /// action value means.
        /// </summary>
        public async System.Threading.Tasks.Task<BefriendUserHandlerResult> friendAction(string userNo, int action, UserAuthentication authentication)
        {
            var requestBody = "targetid=" + userNo + "&agreement=" + System.Net.WebUtility.UrlEncode(action.ToString()) + "&formCode=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            // The address has no '?' because all parameters go in the request body.
            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/FriendRelationship.ashx");
            relationRequest.Method = "POST";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;

            // No ConfigureAwait here, so the continuations return to the caller's synchronization
            // context if one exists.
            var requestStream = await relationRequest.GetRequestStreamAsync();

            // The body must be fully written and the stream closed before the response is
            // requested; disposing the writer does both.
            using (var requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            requestStream.Close();

            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<BefriendUserHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Acts on a follower relationship with userNo using a POST. It uses the same body layout
        /// as friendAction, except that the target field is named "user" and the number is
        /// URL-encoded.
        /// </summary>
        public async System.Threading.Tasks.Task<FollowUserHandlerResult> fanAction(int userNo, int action, UserAuthentication authentication)
        {
            var requestBody = "user=" + System.Net.WebUtility.UrlEncode(userNo.ToString()) + "&agreement=" + System.Net.WebUtility.UrlEncode(action.ToString()) + "&formCode=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/FollowerRelationship.ashx");
            relationRequest.Method = "POST";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;

            var requestStream = await relationRequest.GetRequestStreamAsync();

            using (var requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            requestStream.Close();

            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            return JsonConvert.DeserializeObject<FollowUserHandlerResult>(jsonFile);
        }

        /// <summary>
        /// Gets invitation message text for an action code and a reward. "OS=Android" is fixed in
        /// the query. actionCode and reward are inserted without encoding, so they must already be
        /// URL-safe. No form code is sent, and authentication supplies only the cookies.
        /// </summary>
        public async System.Threading.Tasks.Task<InvitationMessageResult> GetInvitationMessage(string actionCode, string reward, UserAuthentication authentication)
        {
            var requestBody = "actionCode=" + actionCode + "&OS=Android&reward=" + reward;

            HttpWebRequest relationRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/InvitationMessageHandler.ashx?" + requestBody);
            relationRequest.Method = "GET";
            relationRequest.Headers.Set("Accept-Language", "en-US");
            relationRequest.UserAgent = UserAuthentication.UserAgent;
            relationRequest.ContentType = "application/x-www-form-urlencoded";
            relationRequest.CookieContainer = authentication.Cookies;

            Stream stream = (await relationRequest.GetResponseAsync()).GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(stream))
            {
                var s = await reader.ReadToEndAsync();
                jsonFile = s.Substring(s.IndexOf('{'));
            }

            // The result is deserialized the same way as in every other method; a reply without
            // '{' throws ArgumentOutOfRangeException before this line is reached.
            return JsonConvert.DeserializeObject<InvitationMessageResult>(jsonFile);
        }
    }
}
