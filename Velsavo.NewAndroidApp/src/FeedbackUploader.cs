/*
 * Sends a feedback form and runs several search lookups against the mobile service handlers, each
 * as one HTTPS request carrying the caller's UserAuthentication cookies. submitFeedback POSTs a
 * form-encoded body, while the search methods put one URL-encoded parameter on a GET query string.
 * Every method reads the whole response, slices it from the first '{' and deserializes that text
 * into its own result type with Json.NET. None of them catches exceptions or checks the status
 * code, so failures surface to whoever awaits the task.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Velsavo.NewAndroidApp
{
    public class FeedbackUploader
    {
		public FeedbackUploader()
		{
		}

		/// <summary>
		/// The formCode value comes from authentication.FormCodeProperty and is sent in the same
		/// body as the three caller-supplied fields.
		/// </summary>
		public async Task<ApplicationFeedbackHandlerResult> submitFeedback(String rating, String positive, String negative, UserAuthentication authentication)
		{
			// Each field is URL-encoded on its own. A positive note of "fast & easy" becomes
			// positive=fast+%26+easy, so the ampersand cannot split the form into an extra field.
			string requestBody = "rating=" + WebUtility.UrlEncode(rating) + "&positive=" + WebUtility.UrlEncode(positive) + "&negative=" + WebUtility.UrlEncode(negative) + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
			HttpWebRequest loginRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/ApplicationFeedback.ashx");
			loginRequest.Method = "POST";
			loginRequest.Headers.Set("Accept-Language", "en-US");
			loginRequest.UserAgent = UserAuthentication.UserAgent;
			loginRequest.ContentType = "application/x-www-form-urlencoded";
			loginRequest.CookieContainer = authentication.Cookies;
			// The body is written and the request stream finished before the response is
			// requested, as HttpWebRequest expects for a POST.
			Stream requestStream = await loginRequest.GetRequestStreamAsync();
			using (StreamWriter requestWriter = new StreamWriter(requestStream))
			{
				await requestWriter.WriteAsync(requestBody);
			}
			// Disposing the writer above has already closed this stream, so this call has nothing
			// left to flush.
			requestStream.Close();
			HttpWebResponse response = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(loginRequest.BeginGetResponse, loginRequest.EndGetResponse, null);
			

			Stream dataStream = response.GetResponseStream();

			// Open the stream using a StreamReader for easy access.
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string body = await reader.ReadToEndAsync();
				// If the body has no '{', IndexOf returns -1 and Substring throws
				// ArgumentOutOfRangeException to the caller. Otherwise any leading text before the
				// brace is discarded.
				jsonFile = body.Substring(body.IndexOf('{'));
			}

			return JsonConvert.DeserializeObject<ApplicationFeedbackHandlerResult>(jsonFile);
		}

		/// <summary>
		/// Sends the user number as the userno query parameter, URL-encoded so spaces or '&amp;'
		/// cannot break the query string.
		/// </summary>
		public async Task<SearchHandlerResult> getRecentSearch(String userNumber, UserAuthentication authentication)
		{
			string urlData = "userno=" + WebUtility.UrlEncode(userNumber);
			HttpWebRequest downloadSearchRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/RecentSearchHandler.ashx?" + urlData);
			downloadSearchRequest.Method = "GET";
			downloadSearchRequest.Headers.Set("Accept-Language", "en-US");
			downloadSearchRequest.UserAgent = UserAuthentication.UserAgent;
			downloadSearchRequest.ContentType = "application/x-www-form-urlencoded";
			downloadSearchRequest.CookieContainer = authentication.Cookies;
			HttpWebResponse downloadSearchPerformed = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(downloadSearchRequest.BeginGetResponse, downloadSearchRequest.EndGetResponse, null);


			Stream dataStream = downloadSearchPerformed.GetResponseStream();

			// Open the stream using a StreamReader for easy access.
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string body = await reader.ReadToEndAsync();
				jsonFile = body.Substring(body.IndexOf('{'));
			}

			return JsonConvert.DeserializeObject<SearchHandlerResult>(jsonFile);
		}

		/// <summary>
		/// Uses the same request pattern as getRecentSearch against the autocomplete handler. It
		/// also deserializes into SearchHandlerResult, so both methods share one result shape.
		/// </summary>
		public async Task<SearchHandlerResult> getAutoComplete(String query, UserAuthentication authentication)
		{
			string urlData = "query=" + WebUtility.UrlEncode(query);
			HttpWebRequest downloadSearchRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/SearchAutoCompleteSuggestionsHandler.ashx?" + urlData);
			downloadSearchRequest.Method = "GET";
			downloadSearchRequest.Headers.Set("Accept-Language", "en-US");
			downloadSearchRequest.UserAgent = UserAuthentication.UserAgent;
			downloadSearchRequest.ContentType = "application/x-www-form-urlencoded";
			downloadSearchRequest.CookieContainer = authentication.Cookies;
			HttpWebResponse downloadSearchPerformed = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(downloadSearchRequest.BeginGetResponse, downloadSearchRequest.EndGetResponse, null);


			Stream dataStream = downloadSearchPerformed.GetResponseStream();

			// Open the stream using a StreamReader for easy access.
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string body = await reader.ReadToEndAsync();
				jsonFile = body.Substring(body.IndexOf('{'));
			}

			return JsonConvert.DeserializeObject<SearchHandlerResult>(jsonFile);
		}

		/// <summary>
		/// Sends the search text as query=...; for example, "ann lee" goes out as query=ann+lee.
		/// </summary>
		public async Task<UserSearchHandlerResult> searchForPeople(String query, UserAuthentication authentication)
		{
			string urlData = "query=" + WebUtility.UrlEncode(query);
			HttpWebRequest downloadUserAutoCompleteSuggestionsRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/UserSearchHandler.ashx?" + urlData);
			downloadUserAutoCompleteSuggestionsRequest.Method = "GET";
			downloadUserAutoCompleteSuggestionsRequest.Headers.Set("Accept-Language", "en-US");
			downloadUserAutoCompleteSuggestionsRequest.UserAgent = UserAuthentication.UserAgent;
			downloadUserAutoCompleteSuggestionsRequest.ContentType = "application/x-www-form-urlencoded";
			downloadUserAutoCompleteSuggestionsRequest.CookieContainer = authentication.Cookies;
			HttpWebResponse downloadUserAutoCompleteSuggestionsPerformed = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(downloadUserAutoCompleteSuggestionsRequest.BeginGetResponse, downloadUserAutoCompleteSuggestionsRequest.EndGetResponse, null);


			Stream dataStream = downloadUserAutoCompleteSuggestionsPerformed.GetResponseStream();

			// Open the stream using a StreamReader for easy access.
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string body = await reader.ReadToEndAsync();
				jsonFile = body.Substring(body.IndexOf('{'));
			}

			return JsonConvert.DeserializeObject<UserSearchHandlerResult>(jsonFile);
		}

		/// <summary>
		/// Sends a hashtag parameter instead of query. Because the value is encoded, a leading '#'
		/// in "#news" goes out as %23news instead of being read as a URL fragment.
		/// </summary>
		public async Task<HashtagSearchHandlerResult> searchForTopic(String hashtag, UserAuthentication authentication)
		{
			string urlData = "hashtag=" + WebUtility.UrlEncode(hashtag);
			HttpWebRequest downloadUserAutoCompleteSuggestionsRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/HashtagSearchHandler.ashx?" + urlData);
			downloadUserAutoCompleteSuggestionsRequest.Method = "GET";
			downloadUserAutoCompleteSuggestionsRequest.Headers.Set("Accept-Language", "en-US");
			downloadUserAutoCompleteSuggestionsRequest.UserAgent = UserAuthentication.UserAgent;
			downloadUserAutoCompleteSuggestionsRequest.ContentType = "application/x-www-form-urlencoded";
			downloadUserAutoCompleteSuggestionsRequest.CookieContainer = authentication.Cookies;
			// A non-success status makes EndGetResponse throw a WebException, and this method does
			// not catch it.
			HttpWebResponse downloadUserAutoCompleteSuggestionsPerformed = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync(downloadUserAutoCompleteSuggestionsRequest.BeginGetResponse, downloadUserAutoCompleteSuggestionsRequest.EndGetResponse, null);


			Stream dataStream = downloadUserAutoCompleteSuggestionsPerformed.GetResponseStream();

			// Open the stream using a StreamReader for easy access.
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string body = await reader.ReadToEndAsync();
				jsonFile = body.Substring(body.IndexOf('{'));
			}

			return JsonConvert.DeserializeObject<HashtagSearchHandlerResult>(jsonFile);
		}
    }
}
