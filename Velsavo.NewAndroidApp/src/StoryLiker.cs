/*
 * Sends like requests for feed stories and photos to the mobile service and turns each JSON reply
 * into a result object. Both methods take the same path: build a form-encoded body ending with the
 * user's form code, POST it with the user's cookies and user agent, cut the reply down to the text
 * from its first brace, deserialize it, then record a quality event timed from the start. A
 * failure inside the try is caught, so the caller gets null instead of an exception.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin;

namespace Velsavo.NewAndroidApp
{
	public class StoryLiker
	{
		public StoryLiker()
		{
		}

		/// <summary>
		/// Returns the parsed reply, or null when the request failed; a reply whose success is
		/// false is still returned, so callers must check both.
		/// </summary>
		public async Task<FanFeedStoryLikeHandlerResult> LikeAStory(string url, UserAuthentication authentication)
		{
			// Reuses the query string of the story link as the body: for "…/story?id=7&t=2" the
			// body becomes "id=7&t=2&formCode=…"; with no '?', IndexOf gives -1 and the whole url
			// is sent. This line sits outside the try, so a null url or authentication throws to
			// the caller.
			var requestBody = url.Substring(url.IndexOf('?') + 1) + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
			string jsonFile = "";
			// Taken before the request so that every tracking call below measures from the same
			// moment.
			DateTime startTime = DateTime.Now;
			try{
				var likeRequest = (HttpWebRequest)WebRequest.Create(@"https://mobile.velsavo.example/MobileAppServices/FanFeedStoryLike.ashx");
				likeRequest.Method = "POST";
				likeRequest.Headers.Set("Accept-Language", "en-US");
				likeRequest.UserAgent = UserAuthentication.UserAgent;
				likeRequest.ContentType = @"application/x-www-form-urlencoded";
				// Sharing the user's cookie container sends the session cookies and keeps any new
				// ones the server sets.
				likeRequest.CookieContainer = authentication.Cookies;

				
				Stream requestStream = await likeRequest.GetRequestStreamAsync ();
				
				// Disposing the writer flushes the body into the request stream before the
				// response is requested.
				using (StreamWriter requestWriter = new StreamWriter(requestStream)) {
					await requestWriter.WriteAsync (requestBody);
				}
				requestStream.Close ();
				
				HttpWebResponse response = (HttpWebResponse)await likeRequest.GetResponseAsync ();
				Stream dataStream = response.GetResponseStream ();
				using (StreamReader reader = new StreamReader(dataStream)) {
					string html = await reader.ReadToEndAsync ();
					// Keeps only the text from the first '{' on so just the JSON reaches the
					// parser; with no brace, IndexOf returns -1, Substring throws, and the catch
					// handles it.
					jsonFile = html.Substring (html.IndexOf ('{'));
				}
			}catch(Exception ex){
				Insights.Report (ex); // first one is for tracking the issue, second one for status of app

				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileLike, StatsTracker.MobileStatusCode.GenericFailure, startTime);
			}


			// When the catch ran, jsonFile is still empty and deserializes to null, which sends
			// control to the failure branch.
			var parsed = JsonConvert.DeserializeObject<FanFeedStoryLikeHandlerResult> (jsonFile);

			if(parsed != null && parsed.success)
			{
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileLike, StatsTracker.MobileStatusCode.Success, startTime);
			}
			else
			{
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileLike, StatsTracker.MobileStatusCode.GenericFailure, startTime);
			}

			return parsed;
		}

		public async Task<PhotoLikeHandlerResult> LikeAPhoto(long photoID, int like, UserAuthentication authentication)
		{
			// Example: photoID 42 and like 1 give "photo=42&like=1&formCode=…", each value
			// URL-encoded so the form stays parseable.
			var requestBody = "photo=" + WebUtility.UrlEncode(photoID.ToString()) + "&like=" + WebUtility.UrlEncode(like.ToString()) + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
			string jsonFile = "";
			DateTime startTime = DateTime.Now;
			try{
				var likeRequest = (HttpWebRequest)WebRequest.Create(@"https://mobile.velsavo.example/MobileAppServices/PhotoLike.ashx");
				likeRequest.Method = "POST";
				likeRequest.Headers.Set("Accept-Language", "en-US");
				likeRequest.UserAgent = UserAuthentication.UserAgent;
				likeRequest.ContentType = @"application/x-www-form-urlencoded";
				likeRequest.CookieContainer = authentication.Cookies;


				Stream requestStream = await likeRequest.GetRequestStreamAsync ();

				using (StreamWriter requestWriter = new StreamWriter(requestStream)) {
					await requestWriter.WriteAsync (requestBody);
				}
				requestStream.Close ();

				HttpWebResponse response = (HttpWebResponse)await likeRequest.GetResponseAsync ();
				Stream dataStream = response.GetResponseStream ();
				using (StreamReader reader = new StreamReader(dataStream)) {
					string html = await reader.ReadToEndAsync ();
					jsonFile = html.Substring (html.IndexOf ('{'));
				}
			}catch(Exception){
				// Unlike LikeAStory, the exception is not reported to Insights here; only the
				// failure status is recorded.
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileLike, StatsTracker.MobileStatusCode.GenericFailure, startTime);
			}


			var parsed = JsonConvert.DeserializeObject<PhotoLikeHandlerResult> (jsonFile);

			if(parsed != null && parsed.success)
			{
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileLike, StatsTracker.MobileStatusCode.Success, startTime);
			}
			else
			{
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileLike, StatsTracker.MobileStatusCode.GenericFailure, startTime);
			}

			return parsed;
		}

	}
}
