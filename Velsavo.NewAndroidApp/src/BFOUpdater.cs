/*
 * Two async calls to the mobile services, each sending the session cookies and user agent taken
 * from UserAuthentication. devoteePreference POSTs a preference action for a user together with
 * the form code, and getBFOList GETs one page of suggestions. Both read the whole response, cut it
 * at the first '{' and deserialize the rest with Json.NET into a typed result.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.IO;

namespace Velsavo.NewAndroidApp
{
	public class BFOUpdater
	{
		public async Task<DevoteePreferencesHandlerResult> devoteePreference (string action, string userNumber, UserAuthentication authentication)
		{
			// Each value is URL-encoded on its own, so a space in action goes out as '+'.
			string requestBody = "Action=" + WebUtility.UrlEncode(action) + "&u=" + WebUtility.UrlEncode(userNumber) +"&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);

			HttpWebRequest loginRequest = (HttpWebRequest)WebRequest.Create("https://mobile.example/MobileAppServices/DevoteePreferencesHandler.ashx");
			loginRequest.Method = "POST";
			loginRequest.Headers.Set ("Accept-Language", "en-US");
			loginRequest.UserAgent = UserAuthentication.UserAgent;
			loginRequest.ContentType = "application/x-www-form-urlencoded";
			loginRequest.CookieContainer = authentication.Cookies;

			Stream requestStream = await loginRequest.GetRequestStreamAsync ();
			// Disposing the writer flushes the body into the request stream, which must happen
			// before GetResponseAsync sends the request.
			using (StreamWriter requestWriter = new StreamWriter (requestStream)) {
				await requestWriter.WriteAsync (requestBody);
			}
			requestStream.Close ();

			HttpWebResponse response = (HttpWebResponse)await loginRequest.GetResponseAsync ();
			Stream s = response.GetResponseStream ();
			string jsonFile;

			using (StreamReader reader = new StreamReader (s)) {
				string json = await reader.ReadToEndAsync ();
				// Drops any text before the JSON object, so ab{"x":1} becomes {"x":1}. A body with
				// no '{' makes IndexOf return -1, and Substring then throws.
				jsonFile = json.Substring (json.IndexOf ('{'));
			}

			DevoteePreferencesHandlerResult devoteePreferencesHandlerResult = JsonConvert.DeserializeObject <DevoteePreferencesHandlerResult> (jsonFile);

			return devoteePreferencesHandlerResult ;
		}

		public async Task<DevoteeSuggestionsHandlerResult> getBFOList (UserAuthentication authentication)
		{
			// The page size of 10 is fixed in the query string. Nothing is posted, and only the
			// cookies identify the user.
			HttpWebRequest bfoRequest = (HttpWebRequest)WebRequest.Create("https://mobile.example/MobileAppServices/DevoteeSuggestions.ashx?pageSize=10");
			bfoRequest.Method = "GET";
			bfoRequest.Headers.Set ("Accept-Language", "en-US");
			bfoRequest.UserAgent = UserAuthentication.UserAgent;
			bfoRequest.ContentType = "application/x-www-form-urlencoded";
			bfoRequest.CookieContainer = authentication.Cookies;

			HttpWebResponse response = (HttpWebResponse)await bfoRequest.GetResponseAsync ();
			Stream s = response.GetResponseStream ();
			string jsonFile;

			using (StreamReader reader = new StreamReader (s)) {
				string json = await reader.ReadToEndAsync ();
				jsonFile = json.Substring (json.IndexOf ('{'));
			}

			DevoteeSuggestionsHandlerResult DevoteeSuggestionsHandlerResult = JsonConvert.DeserializeObject <DevoteeSuggestionsHandlerResult> (jsonFile);

			return DevoteeSuggestionsHandlerResult ;
		}
	}
}
