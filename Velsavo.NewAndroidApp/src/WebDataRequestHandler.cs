/*
 * Wraps the app's server calls. Each public method builds a parameter string, passes it to
 * WebRequestProcessing to get a GET or POST HttpWebRequest that carries the session cookies and
 * user agent, awaits the response, and hands it to HandleWebResponse, which returns the body from
 * its first '{' or an empty string. Most methods then deserialize that JSON with Newtonsoft.Json,
 * substituting a new default result object when nothing usable came back. POST calls must write
 * their body with HandleStreamWriter or another stream writer before asking for the response,
 * because WebRequestProcessing puts parameters into the URL only for GET. The async void methods
 * are fire-and-forget recorders, while the Task-returning ones differ in whether failures are
 * swallowed or reach the caller.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

using Org.Json;

using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;

using System.Threading;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Holds no per-instance state, so one instance can serve every call; the only shared inputs
	/// are the static TAG and MainActivity.authentication, which several methods read instead of
	/// taking an authentication parameter.
	/// </summary>
	public class WebDataRequestHandler
	{
		
		/// <summary>
		/// Log tag passed to Android.Util.Log by the methods that log locally instead of reporting
		/// through Xamarin.Insights.
		/// </summary>
		static readonly string TAG = "WebDataRequestHandler";

		/* this calls the Mobile version of Trustflow Profile Stats Landing Web Handler */
		/* basically, no need to waste precious loading time to wait for this call to return. In fact, i'll be totally happy if it just got sent out */
		/*loadTime: number of milisecs between start page load and end of full load
        	targetUser: userno for profile user
	        referPage: sending page of request
	        preRendered: did we choose to pre-render the most expensive element? 1=yes, 2=no

	        No Response String
        */
		public async void RecordTrustFlowProfileStatsLanding (int loadTime, int targetUser, TrustFlowPageType referPage, int isPreRendered)
		{
			// Values are appended as given and the enum is sent as its integer value, e.g. 1200,
			// 42, a page whose value is 3 and 1 give
			// "loadTime=1200&targetUser=42&referringPage=3&isPreRendered=1".
			string requestBody = "loadTime=" + loadTime + "&targetUser=" + targetUser + "&referringPage=" + ((int)referPage) + "&isPreRendered=" + isPreRendered;
			
				// Being async void, the caller cannot await this or see its exceptions, so
				// everything, including a null request from WebRequestProcessing, has to be caught
				// here and only logged.
				try{
					// The body is read and discarded; HandleWebResponse is awaited only so the
					// response is consumed before the connection is closed below.
					var myRequest = await WebRequestProcessing(true, MainActivity.authentication, "TrustFlowProfileLandStatsHandler", requestBody).GetResponseAsync ();
					var webResponse = (HttpWebResponse)myRequest;
					await HandleWebResponse(webResponse);
					if (webResponse != null)
						webResponse.Close();
				}
				catch(Exception ex) {
					if (ex != null)
						Android.Util.Log.Info(TAG, ex.Message );
				}
			
		}


		/*
			This method is for updating the status of TrustFlow action on Server side
			profileOwnerUserNumber: the trustnumber of the connected Profile User
			loopPercentage: number time the user has seen the TrustFlow (this does not represent the number of loop sessions)
		*/
		public async Task<TrustFlowStatusHandlerResult> UpdateTrustFlowActionStatus(int profileOwnerUserNumber, double loopPercentage)
		{
			// The double is formatted with the current culture, so 0.5 becomes "0.5" on a
			// dot-decimal device but "0,5" where the comma is the decimal separator.
			string requestBody = "profileUserNo=" + profileOwnerUserNumber + "&loopPercentage=" + loopPercentage;
			string jsonFile = "";
			try
			{
				var myRequest = await WebRequestProcessing(true, MainActivity.authentication, "TrustFlowStatusHandler", requestBody).GetResponseAsync();
				var webResponse = (HttpWebResponse)myRequest;
				jsonFile = await HandleWebResponse(webResponse);
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex.Message);
				Xamarin.Insights.Report(ex,Xamarin.Insights.Severity.Warning );
			}
			// On any failure jsonFile stays empty, so the caller receives a default
			// TrustFlowStatusHandlerResult rather than null and must inspect its fields to detect
			// the failure.
			return string.IsNullOrEmpty(jsonFile) ? new TrustFlowStatusHandlerResult() : 
				Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowStatusHandlerResult>(jsonFile);
		}




		public async Task<GeneralResponseResult> SendProfileLandingRequest(int profileUserNumber, long bufferID, long latestStoryID)
		{
			// The request ends with an empty sessionDateTicks value, which gives the key with no
			// value; RecordTrustFlowProfileLanding sends the same handler a real tick count.
			string requestBody = "profileUser=" + profileUserNumber + "&bufferEntryID=" +
				bufferID + "&latestStoryIDRead=" + latestStoryID + "&sessionDateTicks=" ;
			string jsonFile = "";
			try
			{
				var response = (HttpWebResponse)await WebRequestProcessing(true, MainActivity.authentication, "TrustFlowProfileLandHandler", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(response);
			}
			catch (Exception ex)
			{
				Xamarin.Insights.Report(ex,Xamarin.Insights.Severity.Warning );
			}
			return string.IsNullOrEmpty(jsonFile) ? new GeneralResponseResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
		}





		/*
			This method is specifically for older feed Queries
			For security reason all new request should use WebRequestProcessing
		*/
		public async Task<FanFeedStoryListHandlerResult> LoadOlderFeed(string url, UserAuthentication authentication)
		{
			// Unlike the other queries, this one targets the story list handler directly and
			// resolves the caller's url against it, rather than going through
			// WebRequestProcessing.
			Uri baseUri = new Uri("https://mobile.velsavo.com/MobileAppServices/NewStoryList.ashx");

			// The url is resolved against the handler address by the standard relative-URI rules,
			// so the caller decides whether it supplies just a query, a sibling path or a whole
			// address.
			Uri actualUri = new Uri(baseUri, url);
			
			string jsonFile = "";
			try
			{
				// The request is built by hand but mirrors the GET setup in WebRequestProcessing:
				// the same language header, user agent and session cookies from the supplied
				// authentication.
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(actualUri.AbsoluteUri);
				request.Method = "GET";
				request.Headers.Set("Accept-Language", "en-US");
				request.UserAgent = UserAuthentication.UserAgent;
				request.ContentType = "application/x-www-form-urlencoded";
				request.CookieContainer = authentication.Cookies;

				HttpWebResponse webResponse = (HttpWebResponse)await request.GetResponseAsync();

				// This method returns null, not an empty result object, for a missing or non-200
				// response, so callers must null-check it, unlike most other methods here.
				if (webResponse == null || webResponse.StatusCode != HttpStatusCode.OK)
				{
					return null;
				}

				Stream stream = webResponse.GetResponseStream();
				using (StreamReader reader = new StreamReader(stream))
				{
					string responseFromServer = await reader.ReadToEndAsync();

					// Everything before the first '{' is dropped. A non-empty body with no '{'
					// makes IndexOf return -1, and Substring(-1) throws
					// ArgumentOutOfRangeException, which the catch below turns into a null result.
					if (!string.IsNullOrEmpty(responseFromServer))
						jsonFile = (responseFromServer.Substring(responseFromServer.IndexOf('{')));
				}
			}
			catch (Exception ex)
			{
				if (ex != null)
					Xamarin.Insights.Report(ex, Xamarin.Insights.Severity.Warning);
			}

			// An empty jsonFile, from an empty body or any caught exception, also yields null
			// here.
			return string.IsNullOrEmpty(jsonFile) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<FanFeedStoryListHandlerResult>(jsonFile); 

		}




		
		public async Task<FanFeedStoryListHandlerResult> GetTrustFlowNewsFeed(int profileOwnerUserNumber, TrustFlowDisplayLane displayLane, long topEntryID = 0)
		{
			string filter;

			// Each lane maps to the server's filter keyword; BidBuy is sent as "provide", and any
			// unlisted enum value falls back to "unread".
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
			string requestBody = "isTrustFlow=1&user=" + profileOwnerUserNumber + "&filter=" + filter;

			string jsonFile = "";
			// A zero topEntryID means no paging anchor, so the parameter is left out. For example,
			// user 42, lane BidBuy and entry 900 give
			// "isTrustFlow=1&user=42&filter=provide&topentry=900".
			if (topEntryID != 0)
				requestBody += "&topentry=" + topEntryID;
			try
			{
				var response = (HttpWebResponse)await WebRequestProcessing(true, MainActivity.authentication, "NewStoryList", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(response);
			}
			catch (Exception ex)
			{
				Xamarin.Insights.Report(ex,Xamarin.Insights.Severity.Warning );
			}
			return string.IsNullOrEmpty(jsonFile) ? new FanFeedStoryListHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<FanFeedStoryListHandlerResult>(jsonFile);
			
		}


		public async Task<FanFeedStoryListHandlerResult> GetProfileNewsFeed()
		{
			// The visitor's user number comes from the private "MyApp" preferences; if it was
			// never stored, GetInt returns 0 and the request is sent for user 0.
			int visitorUserNumber = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);


			// The same handler and parameters as GetTrustFlowNewsFeed with the "all" lane, but for
			// the stored visitor rather than a given profile owner.
			string requestBody = "isTrustFlow=1&user=" + visitorUserNumber + "&filter=all";
			string jsonFile = "";

			// Start of the window passed to StatsTracker; the end is taken with DateTime.Now at
			// each tracking call, so the measured span covers the request and the reading of the
			// body.
			DateTime startTime = DateTime.Now;
			try
			{
				var response = (HttpWebResponse)await WebRequestProcessing(true, MainActivity.authentication, "NewStoryList", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(response);
			}
			catch (Exception ex)
			{
				Android.Util.Log.Debug(TAG, ex.Message);
				StatsTracker.TrackAppPerformance(visitorUserNumber, StatsTracker.LoadingActivityType.MobileProfileLoadFailure, startTime, DateTime.Now);
			}

			StatsTracker.TrackAppPerformance (visitorUserNumber, StatsTracker.LoadingActivityType.MobileProfileLoadSuccess, startTime, DateTime.Now);	

			return string.IsNullOrEmpty(jsonFile) ? new FanFeedStoryListHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<FanFeedStoryListHandlerResult>(jsonFile);

		}

		public async Task<TrustFlowUserInfoListResult> GetProfileOwnerUserInfo(int profileOwnerUserNumber)
		{
			string requestBody = "profileUserNo=" + profileOwnerUserNumber;
			string jsonFile = "";
			try
			{
				var response = (HttpWebResponse)await WebRequestProcessing(true, MainActivity.authentication, "TrustFlowGetUserInfoListHandler", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(response);
			}
			catch (Exception ex)
			{
				Xamarin.Insights.Report(ex,Xamarin.Insights.Severity.Warning );
			}
			return string.IsNullOrEmpty(jsonFile) ? new TrustFlowUserInfoListResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowUserInfoListResult>(jsonFile);
			
		}





		public async Task<NetworkGaugesResult> GetNetworkGaugeInfo()
		{

			string userRequest = "";
			string jsonFile = "";

			try
			{
				var webResponse = (HttpWebResponse)await WebRequestProcessing(true, MainActivity.authentication, "NetworkGauges", userRequest).GetResponseAsync();
				jsonFile = await HandleWebResponse(webResponse);
			}
			catch (Exception ex)
			{

				Xamarin.Insights.Report(ex,Xamarin.Insights.Severity.Warning );

			}
			return string.IsNullOrEmpty(jsonFile) ? new NetworkGaugesResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<NetworkGaugesResult>(jsonFile);
		}




		public async Task<TrustFlowUserInfoListResult> GetTrustFlowPeopleLine(UserAuthentication authentication)
		{
			// Shares its handler with GetProfileOwnerUserInfo but asks for a count of 4 instead of
			// naming a profile user, and uses the authentication passed in rather than
			// MainActivity's.
			string userRequest = "num=4";

			string jsonFile = "";
			
			try
			{
				var webResponse = (HttpWebResponse)await WebRequestProcessing(true, authentication, "TrustFlowGetUserInfoListHandler", userRequest).GetResponseAsync();
				jsonFile = await HandleWebResponse(webResponse);
			}
			catch (Exception ex)
			{
				if (ex != null)
					System.Console.WriteLine(ex.Message);
			}
			return string.IsNullOrEmpty(jsonFile) ? new TrustFlowUserInfoListResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowUserInfoListResult>(jsonFile);
		}

		/*
			### Record TrustFlowProfileLanding to Background Thread (generalized) with no return string. 
		*/
		public async void RecordTrustFlowProfileLanding(long latestStoryIDRead, int profileUser, long bufferEntryID, long sessionDateTicks, UserAuthentication authentication)
		{
			// All four values are integers turned into text, so none of them needs URL encoding.
			string requestBody = "latestStoryIDRead=" + latestStoryIDRead.ToString() + "&profileUser=" + profileUser.ToString() +
				"&bufferEntryID=" + bufferEntryID.ToString() + "&sessionDateTicks=" + sessionDateTicks.ToString() ;
			
			try
			{
				var webResponse = (HttpWebResponse)await WebRequestProcessing(true, authentication, "TrustFlowProfileLandHandler", requestBody).GetResponseAsync();
				await HandleWebResponse(webResponse);
				if (webResponse != null)
					webResponse.Close();
			}
			catch (Exception ex)
			{
				Android.Util.Log.Info(TAG, ex.Message );
			}

		}

		/*
			### Record TrustFlowSwipe to Background Thread (generalized) with no return string. 
		*/
		public async void RecordTrustFlowSwipe(int numActions, int profileUser, UserAuthentication authentication)
		{
			// Fire-and-forget like the other async void recorders: the response is read, closed
			// and ignored, and failures are only reported.
			string requestBody = "numActions=" + numActions.ToString() + "&profileUser=" + profileUser.ToString();
			
			try
			{
				var myRequest = await WebRequestProcessing(true, authentication, "TrustFlowSwipeHandler", requestBody).GetResponseAsync();
				var webResponse = (HttpWebResponse)myRequest;
				await HandleWebResponse(webResponse);
				if (webResponse != null)
					webResponse.Close();
			}
			catch (Exception ex)
			{
				Xamarin.Insights.Report(ex,Xamarin.Insights.Severity.Warning );
			}

		}

		/*
			### Hide the target user for a individual User based for a duration of time
            ### Success Response String => {"Success":true,ErrorCode=0,ErrorType=""}
		*/
		public async Task<GeneralResponseResult> HideTrustFlowUser(int target, int duration, UserAuthentication authentication)
		{
			// The body is read and deserialized, but the result carries no more than the success
			// and error fields the server returns for this call.
			string requestBody = "target=" + target.ToString() + "&duration=" + duration.ToString();
			string jsonFile = "";
			try
			{
				var response = (HttpWebResponse)await WebRequestProcessing(true, authentication, "TrustFlowHideUserHandler", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(response);
			}
			catch (Exception ex)
			{
				Android.Util.Log.Info(TAG, ex.Message );
			}
			return string.IsNullOrEmpty(jsonFile) ? new GeneralResponseResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
		}


		public async Task<TrustFlowPeopleITrustResult> GetTrustedPeopleList(int lastSeen, int pageSize, decimal percentage, UserAuthentication authentication)
		{
			// The decimal is formatted with the current culture, so 0.25 may be sent as "0,25" on
			// a comma-decimal device.
			string requestBody = "lastSeen=" + lastSeen.ToString() + "&pageSize=" + pageSize.ToString() + "&percentage=" + percentage.ToString();
			string jsonFile = "";
			try
			{
				var response = (HttpWebResponse)await WebRequestProcessing(true, authentication, "TrustFlowPeopleITrustHandler", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(response);
			}
			catch (Exception ex)
			{
				Android.Util.Log.Info(TAG, ex.Message );
			}
			return string.IsNullOrEmpty(jsonFile) ? new TrustFlowPeopleITrustResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowPeopleITrustResult>(jsonFile);

		}





		/* get the list of people who have trusted you */
		public async Task<TrustFlowBuiltHistoryResult> GetTrustBuiltHistory(int ownerUserNo, DateTime dateTime, UserAuthentication authentication)
		{	
			// DateTime.ToString() uses the current culture's general format and is appended
			// without URL encoding, so the exact text the server receives depends on device
			// settings.
			string requestBody = "ownerUserNo=" + ownerUserNo.ToString() + "&dateTime=" + dateTime.ToString() ;
			string jsonFile = "";
			try
			{
				var response = (HttpWebResponse)await WebRequestProcessing(true, authentication, "TrustFlowBuiltHistoryHandler", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(response);
			}
			catch (Exception ex)
			{
				Android.Util.Log.Info(TAG, ex.Message );
			}

			return string.IsNullOrEmpty(jsonFile) ? new TrustFlowBuiltHistoryResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowBuiltHistoryResult>(jsonFile);
		}




		/* get the TrustFlow Back History */
		public async Task<TrustFlowBackHistoryHandlerResult> GetTrustFlowBackHistory(UserAuthentication authentication)
		{
			
			string requestBody = "";

			string jsonFile = "";
			try
			{
				var response = (HttpWebResponse)await WebRequestProcessing(true, authentication, "TrustFlowBackHistoryHandler", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(response);
			}
			catch (Exception ex)
			{
				Android.Util.Log.Info(TAG,  ex.Message);
			}

			return string.IsNullOrEmpty(jsonFile) ? new TrustFlowBackHistoryHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowBackHistoryHandlerResult>(jsonFile);
		}


		/*
			### Update the Manual Favorited Status
		*/
		public async Task<TrustFlowSetUserFavoriteHandlerResult> UpdateFavoriteStatus(int profileOwnerUserNumber, String Action, UserAuthentication authentication)
		{	

            // The form code from the authentication travels in the query string alongside the user
            // number and action, which are appended unencoded.
            string requestBody = "FormCode=" + authentication.FormCodeProperty + "&userNo=" + profileOwnerUserNumber + "&Action=" + Action;
			string jsonFile = "";
            try
            {
                var response = (HttpWebResponse)await WebRequestProcessing(true, authentication, "TrustFlowSetUserFavoriteHandler", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(response);
            }
            catch (Exception ex)
            {
				Xamarin.Insights.Report(ex,Xamarin.Insights.Severity.Warning );
            }

			return string.IsNullOrEmpty(jsonFile) ? new TrustFlowSetUserFavoriteHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowSetUserFavoriteHandlerResult>(jsonFile);
		}


		/// <summary>
        /// Record User Geo Location of Start Trading
        /// </summary>
        ///<param name="latitude">The full latitude </param>
		///<param name="longitude"> The full longitude </param>
		public async Task<TrustFlowLocationHandlerResult> UploadGeoLocation(double latitude, double longitude, string address, string country, string publicAddress)
		{
			HttpWebResponse webResponse = null;
			string jsonFile;

			// Free-text fields are URL-encoded and the coordinates are formatted with the current
			// culture. For example, an address "1 Main St" becomes "1+Main+St", because
			// WebUtility.UrlEncode turns spaces into '+'.
			string requestBody = "Action=set&latitude=" + latitude + "&longitude=" + longitude + "&address=" +
				System.Net.WebUtility.UrlEncode(address) + "&country=" + System.Net.WebUtility.UrlEncode(country) + "&publicAddress=" + System.Net.WebUtility.UrlEncode(publicAddress);

			try
			{
				// ConfigureAwait(false) lets the code after each await run on a thread-pool
				// thread, so callers must marshal any UI work back to the main thread themselves.
				var myRequest = await WebRequestProcessing(true, MainActivity.authentication, "TrustFlowLocationHandler", requestBody).GetResponseAsync().ConfigureAwait(false);
				webResponse = (HttpWebResponse)myRequest;
				jsonFile = await HandleWebResponse(webResponse).ConfigureAwait(false);
			} catch(Exception ex) {
				jsonFile = null;
				Android.Util.Log.Debug(TAG, ex.Message);
			} finally {
				// The finally closes the response whether reading succeeded or threw; a failure
				// before the cast leaves webResponse null, and nothing is closed.
				if (webResponse != null)
					webResponse.Close();
			}

            return string.IsNullOrEmpty(jsonFile) ? new TrustFlowLocationHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowLocationHandlerResult>(jsonFile);
		}

		/// <summary>
        /// Get User Geo Location of at Start Trading
        /// </summary>
        ///<returns> Latitude </returns>
		///<returns> Longitude </returns>
		///<returns> Reverse-Geocoded Address </returns>
		///<returns> Country name of the district/ address </returns>
		public async Task<TrustFlowLocationHandlerResult> GetGeoLocation()
		{
			HttpWebResponse webResponse = null;
			string jsonFile;

			string requestBody = "Action=get";
			try {
				var myRequest = await WebRequestProcessing(true, MainActivity.authentication, "TrustFlowLocationHandler", requestBody).GetResponseAsync().ConfigureAwait(false);
				webResponse = (HttpWebResponse)myRequest;
				jsonFile = await HandleWebResponse(webResponse).ConfigureAwait(false);
			} catch (Exception ex) {
				jsonFile = null;
				Android.Util.Log.Error(TAG, "GetGeoLocation: " + ex.Message);
			} finally {
				if (webResponse != null)
					webResponse.Close();
			}

			return string.IsNullOrEmpty(jsonFile) ? new TrustFlowLocationHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowLocationHandlerResult>(jsonFile);


		}

		/// <summary>
        /// Get User Pre-AutoComplete Location Response string
        /// returns predictions results in Json file
        /// </summary>
		///<param name="query"> The pre-address that get typed in by user; </param>
		///<returns> Json Object File (a List of Object of Formatted Address, including address, city, state, and full name) </returns> 
		
		public async Task<TrustFlowGeoLocationAutoCompleteResult> GetAutoCompleteAddressList(String query)
        {
			string jsonFile = "";
			// This call goes to the Google Places autocomplete service, not the app's server, so
			// it carries no session cookies, user agent or form code.
			StringBuilder sbUrl = new StringBuilder("https://maps.googleapis.com/maps/api/place/autocomplete/json");
			try {
				sbUrl.Append ("?key=YOUR_GOOGLE_PLACES_API_KEY"); //replace with Type "Server" API KEY
				// The user's partial address is URL-encoded so that spaces and '&' in the text
				// cannot break the query string.
				sbUrl.Append("&input="+System.Net.WebUtility.UrlEncode(query));
				// WebRequest.Create with a plain URL defaults to a GET; the JSON reply goes
				// through the same HandleWebResponse trimming as the server calls.
				var myRequest = await WebRequest.Create(sbUrl.ToString()).GetResponseAsync().ConfigureAwait(false);
				HttpWebResponse webResponse = (HttpWebResponse)myRequest;
				jsonFile = await HandleWebResponse(webResponse).ConfigureAwait(false);

			} catch(Exception ex) {
				if (ex != null)
					Android.Util.Log.Debug(TAG, ex.Message);
				jsonFile = null;
			}

			return string.IsNullOrEmpty(jsonFile) ? new TrustFlowGeoLocationAutoCompleteResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowGeoLocationAutoCompleteResult>(jsonFile);
		}

		/*
			### UpdateToasterStatus
			### Success Response String => {"Success":true,ErrorCode=0,ErrorType=""}
		*/
		public async void UpdateToasterStatus(UserAuthentication authentication, short type, int profile)
		{
			
			// The short type is URL-encoded after conversion to text, which leaves a plain number
			// unchanged.
			string requestBody = "Action=update&ToasterID=" + System.Net.WebUtility.UrlEncode(type.ToString());

			try
			{
				var webResponse = (HttpWebResponse)await WebRequestProcessing(true, authentication, "TrustFlowToasterHandler", requestBody).GetResponseAsync().ConfigureAwait(false);
				await HandleWebResponse(webResponse).ConfigureAwait(false);
				if (webResponse != null)
					webResponse.Close();
			}
			catch (Exception ex)
			{
				Xamarin.Insights.Report(ex,Xamarin.Insights.Severity.Warning );
			}
		}


		/*
			### Get My Toaster Status
		*/
		public async Task<TrustFlowToasterHandlerGetResult> GetToasterStatus(int profileUserNumber)
		{
			string requestBody = "Action=get&profileUser=" + profileUserNumber;
			string jsonFile;
			
			try
			{
				var myRequest = await WebRequestProcessing(true, MainActivity.authentication, "TrustFlowToasterHandler", requestBody).GetResponseAsync().ConfigureAwait(false);
				var webResponse = (HttpWebResponse)myRequest;
				jsonFile = await HandleWebResponse(webResponse).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				Xamarin.Insights.Report(ex,Xamarin.Insights.Severity.Warning );
				jsonFile = null;
			}

			return string.IsNullOrEmpty(jsonFile) ? new TrustFlowToasterHandlerGetResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<TrustFlowToasterHandlerGetResult>(jsonFile);
		}




		/*
			### Returns the unique CashOut Keycode assigned to the Device IMEI
            ### Success Response String => {"Success":true,ErrorCode=0,ErrorType="", KeyCode="ABCDE"}
		*/
		public async Task<GeneralResponseResult> GetMobileCashOutKeyCode(string ecoDeviceID, string deviceID, string appVersion, UserAuthentication authentication)
		{
			string requestBody;
			// All three identifiers are URL-encoded, so the values may contain any characters
			// without corrupting the query.
			requestBody = "ecoDeviceID=" + System.Net.WebUtility.UrlEncode(ecoDeviceID)
				+ "&deviceID=" + System.Net.WebUtility.UrlEncode(deviceID)
				+ "&appVersion=" + System.Net.WebUtility.UrlEncode(appVersion);

			string jsonFile;

			try
			{
				var myRequest = await WebRequestProcessing(true, authentication, "MobileCashOutKeyCodeHandler", requestBody).GetResponseAsync().ConfigureAwait(false);
				HttpWebResponse webResponse = (HttpWebResponse)myRequest;
				jsonFile = await HandleWebResponse(webResponse).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				if (ex != null)
					Android.Util.Log.Debug(TAG, ex.Message);
				jsonFile = null;
			}

			return string.IsNullOrEmpty(jsonFile) ? new GeneralResponseResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
		}



		/*
			Mostly for 'Future Develop Purpose' - Uploads user mirror contacts to server.
		*/
		public async Task<EmailAddressUserFinderHandlerResult> UploadMobileContacts(List<MobileContact> contacts, UserAuthentication authentication)
		{
			DateTime startTime = DateTime.Now;
			string jsonFile;
			EmailAddressUserFinderHandlerResult result;

			try
			{
				// Passing false makes this a POST with no query string, and the null body is
				// ignored because the contacts are written to the request stream below.
				var webRequest = WebRequestProcessing (false, authentication, "ContactInfoRecordHandler", null);
				using (Stream requestStream = await webRequest.GetRequestStreamAsync ()) {
					// The list is sent as XmlSerializer output even though WebRequestProcessing
					// set the header to form-urlencoded; the request stream must be fully written
					// and closed before GetResponseAsync is called.
					var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<MobileContact>));
					serializer.Serialize(requestStream, contacts);
					requestStream.Close();
				}
				var webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
				jsonFile = await HandleWebResponse (webResponse);
				// Unlike most methods, an empty body gives null rather than a default object, and
				// the catch also sets null, so callers must handle a null result.
				result = string.IsNullOrEmpty (jsonFile) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<EmailAddressUserFinderHandlerResult> (jsonFile);
			}
			catch (Exception ex)
			{
				Android.Util.Log.Debug(TAG, ex.Message);
				result = null;
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileContacts, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
			} 
			StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileContacts, StatsTracker.MobileStatusCode.Success, startTime, "");

			return result;
					
		}
		/*
			### RecordSocNetProductUsageStat
		*/
		public async void RecordSocNetProductUsageStat(int action, string phone, UserAuthentication authentication)
		{
			// Action and phone are appended without encoding, so a phone number containing '+'
			// reaches the server as whatever the query decoder makes of it.
			string requestBody = "action=" + action + "&phone=" + phone;
			HttpWebResponse webResponse;
			
			try
			{
				var myRequest = await WebRequestProcessing(true, authentication, "SocNetProductUsageStatHandler", requestBody).GetResponseAsync();
				
			webResponse = (HttpWebResponse)myRequest;

				
				await HandleWebResponse(webResponse);
			}

			catch(Exception ex)
			{
				Android.Util.Log.Debug (TAG, ex.Message);
				webResponse = null;
			}
			if (webResponse != null)  webResponse.Close();

			
		}



		/* Checks if there is a new welcome homepage resource file to download.
			this new downloaded file will be used for a little animation welcoming the user */
		public async Task<NewWelcomeHompageHandlerResult> GetWelcomeHomePageResources()
		{
			// The request is created outside the try; if WebRequestProcessing returns null, the
			// NullReferenceException from GetResponseAsync is still caught below.
			HttpWebRequest request = WebRequestProcessing (true, MainActivity.authentication, "NewWelcomeHomepage", "");

			string jsonFile;

			try
			{
				var webResponse = (HttpWebResponse)await request.GetResponseAsync();
				jsonFile = await HandleWebResponse (webResponse);
			}
			catch(Exception ex)
			{
				Android.Util.Log.Debug(TAG, ex.Message);
				jsonFile = null;
			}


			return string.IsNullOrEmpty(jsonFile) ? new NewWelcomeHompageHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<NewWelcomeHompageHandlerResult>(jsonFile);
		}
		
		/* Tracks the quality of a certain velsavo feature */
		public async void RecordFeatureQualityStat(short feature, byte status, Double duration, UserAuthentication authentication, string qid)
		{
			string requestBody;

			// Integer, byte and double values are concatenated with the current culture's
			// formatting, e.g. 3, 1, 2.5 and "q7" give "feature=3&status=1&duration=2.5&qid=q7" on
			// a dot-decimal device.
			requestBody = "feature=" + feature + "&status=" + status + "&duration=" +
				duration + "&qid=" + qid;


			// Only the status matters here, so the body is never read; the finally closes the
			// response so the connection is released either way.
			HttpWebRequest request = WebRequestProcessing(true, authentication, "FeatureQualityStatHandler", requestBody);
			HttpWebResponse webResponse = null;
			try
			{
				var myRequest = await request.GetResponseAsync();
				webResponse = (HttpWebResponse)myRequest;
				
			}
			catch (Exception ex)
			{
				Android.Util.Log.Debug(TAG, ex.Message);

			}
			finally
			{
				if (webResponse != null)
					webResponse.Close();
			}
		}
		


		/* LISTING RELATED METHODS */

		/*
			### Fetches the default values for the Product Listing create-listing to populate the database
		*/
		public async Task<ProductListingDefaultHandlerResult> GetProductListingDefaultValues(UserAuthentication authentication)
		{
			
			// There is no try in this method, so a network error, or a null request from
			// WebRequestProcessing, propagates to the caller as an exception.
			string requestBody = "";
			
			var webResponse = (HttpWebResponse)await WebRequestProcessing(true, authentication, "ProductListingDefaultHandler", requestBody).GetResponseAsync();
			string jsonFile = await HandleWebResponse(webResponse);


			return string.IsNullOrEmpty(jsonFile) ? new ProductListingDefaultHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<ProductListingDefaultHandlerResult>(jsonFile);


					

		}

		/// <summary>
		// post photos dedicated to Trade listings
		/// </summary>
		public async Task<ProductListingPhotoUploadHandlerResult> postListingPhotos(UserAuthentication authentication, Stream photo)
		{
			HttpWebResponse webResponse;

			try{

			// The boundary must be identical here and in the Content-Type header below; the hex
			// form of the current tick count makes it unlikely to occur inside the photo bytes,
			// e.g. ticks 255 would give "----------ff".
			string sFileBoundary = "----------" + DateTime.Now.Ticks.ToString("x");
			MultipartFormDataContent mfdc = new MultipartFormDataContent(sFileBoundary);

				// The form code part is added first and its default text/plain content type is
				// removed, so the server sees it as a plain form field.
				StringContent formCode = new StringContent(authentication.FormCodeProperty);
				//when setting content-type header in api placement of data matters, formCode is not a file, and so should not have content-type headerparameters
				formCode.Headers.ContentType = null;

				//when setting content-type header in api placement of data matters. only submit headerparameters with the first httpcontent in a content-disposition header. all other HttpContents to be added should not have headerprameters

				mfdc.Add(formCode, "\"formCode\"");
				//pass the photo to a new streamContent and add it to the multipart content
				
				StreamContent photoFile = new StreamContent(photo);
				// The name and filename values are quoted by hand because
				// ContentDispositionHeaderValue writes them as given.
				System.Net.Http.Headers.ContentDispositionHeaderValue contentDispositionHeaderValue = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data");
				contentDispositionHeaderValue.Name = "\"photoFile\"";
				contentDispositionHeaderValue.FileName = "\"FeedStoryPhotoCutoff\"";
				photoFile.Headers.ContentDisposition = contentDispositionHeaderValue;
				// The stream is labelled as JPEG whatever its actual contents are, so callers must
				// pass JPEG data.
				photoFile.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/jpeg");
				mfdc.Add(photoFile);

			//build and make the webrequest to the server

			//handle timeout here because webrequestprocessing doesn't handle it in any way

			//for posting the image, send it to server
			var postRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/ProductListingPhotoUpload.ashx");
			// This endpoint is called directly rather than through WebRequestProcessing because
			// the body is multipart, not form-urlencoded, and needs its own Content-Type with the
			// boundary.
			postRequest.Method = "POST";
			postRequest.Headers.Set("Accept-Language", "en-US");
			postRequest.UserAgent = UserAuthentication.UserAgent;
			postRequest.ContentType = "multipart/form-data; boundary=" + sFileBoundary;
			postRequest.CookieContainer = authentication.Cookies;

			// The whole multipart body is copied into the request stream and the stream is closed
			// before the response is requested; the response cannot be obtained until the body is
			// complete.
			Stream requestStream = await postRequest.GetRequestStreamAsync();
			await mfdc.CopyToAsync(requestStream);
			requestStream.Close();

			// The response task is started before the timer so the 20-second limit covers only the
			// wait for the server's reply, not the upload above.
			var getResponseTask = postRequest.GetResponseAsync();
			var completed = false;

			// GetResponseAsync does not apply HttpWebRequest.Timeout, so a cancellable Task.Delay
			// serves as the limit.
			CancellationTokenSource tokenSource = new CancellationTokenSource();
			CancellationToken token = tokenSource.Token;
			// ContinueWith runs even when the delay is cancelled, which is why the completed flag,
			// not the cancellation, decides whether Abort is called; an abort makes the awaited
			// response task fail with a WebException.
			var tokenSourceTask = Task.Delay (20000, token).ContinueWith((arg) => {
				if (!completed) postRequest.Abort();
			});

			// If the server answers within 20 seconds, completed is set before the token is
			// cancelled, so the continuation that then runs finds the flag set and does nothing.
			webResponse = (HttpWebResponse)await getResponseTask;
			completed = true;
			tokenSource.Cancel();



			//now handle the response
			var jsonFile = await HandleWebResponse(webResponse);

			return string.IsNullOrEmpty(jsonFile) ? new ProductListingPhotoUploadHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<ProductListingPhotoUploadHandlerResult>(jsonFile);
			}
			catch{
				// The bare rethrow keeps the original stack trace, so every failure, including an
				// aborted upload, reaches the caller unchanged.
				throw;
			}



		}
		/*
			### UploadPhoneNumber Web Query
            ### I supply a list of the numbers
		 */
		public async Task UploadPhoneNumber(List<string> list, UserAuthentication authentication)
		{
			// The list is copied into an array only to feed string.Join; an empty list yields
			// "numbers=" with an empty value.
			string[] phones = new string[list.Count];
			
			for (var i = 0; i < list.Count; i++)
			{
				phones[i] = list[i];
			}
			string requestBody;
			// The commas are encoded along with the numbers, so ["555","777"] becomes
			// "numbers=555%2C777".
			requestBody = "numbers=" + System.Net.WebUtility.UrlEncode(string.Join(",", phones));
			
			// A POST, so the URL carries no parameters and the body must be written by
			// HandleStreamWriter before the response is requested.
			HttpWebRequest webRequest = WebRequestProcessing(false, authentication, "UserPhoneNumberUpload", requestBody);
			// The write happens outside the try, so a failure to open or write the request stream
			// propagates to the caller instead of being logged.
			await HandleStreamWriter (webRequest, requestBody);

			HttpWebResponse webResponse = null;
			try
			{
				// On failure the method returns early, so HandleWebResponse runs only when a
				// response arrived.
				var myRequest = await webRequest.GetResponseAsync();
				webResponse = (HttpWebResponse)myRequest;
				

				
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				if (webResponse != null) webResponse.Close();
				return;
			}
			await HandleWebResponse(webResponse);
			if (webResponse != null) webResponse.Close();

		}


		/*
			### MatchContact Web Query
		*/
		public async Task<EmailAddressUserFinderHandlerResult> MatchContact(List<string> uploadList, UserAuthentication authentication)
		{
			// Builds a comma-separated list, adding a comma after an address unless IndexOf places
			// it last; an empty list produces "email=".
			StringBuilder sbEmailAddresses = new StringBuilder();
			foreach (string emailAddress in uploadList)
			{
				sbEmailAddresses.Append(emailAddress);
				// IndexOf finds the first occurrence, so duplicates change the separators:
				// ["a","b","a"] appends a comma after the last "a" too, because its IndexOf is 0,
				// giving "a,b,a,".
				if ((uploadList.IndexOf(emailAddress) != uploadList.Count - 1))
				{
					sbEmailAddresses.Append(',');
				}
			}
			string requestBody;
			requestBody = "email=" + System.Net.WebUtility.UrlEncode(sbEmailAddresses.ToString());

			// No try here; network errors and a null request from WebRequestProcessing propagate
			// to the caller.
			var myRequest = await WebRequestProcessing(true, authentication, "EmailAddressUserFinder", requestBody).GetResponseAsync();
			var webResponse = (HttpWebResponse)myRequest;
			
			string jsonFile = await HandleWebResponse(webResponse);

			

			if (webResponse != null) webResponse.Close();
	

			return string.IsNullOrEmpty(jsonFile) ? new EmailAddressUserFinderHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<EmailAddressUserFinderHandlerResult>(jsonFile);
		}



		public async void TrackAppPerformanceRequest(int userNo, byte kind, String app, double time, UserAuthentication authentication)
		{
			// App and time go in unencoded, and the double uses current-culture formatting.
			string strKind = "userNo=" + userNo + "&kind=" + kind + "&app=" + app + "&time=" + time;

			HttpWebRequest webRequst = WebRequestProcessing(true, authentication, "AppPerformanceTrackHandler", strKind);

			HttpWebResponse webResponse = null;

			try
			{
				var webRequest = await webRequst.GetResponseAsync();
				webResponse = (HttpWebResponse)webRequest;
				
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				
			}
			finally {
				// The finally always awaits HandleWebResponse; when the request failed,
				// webResponse is null and it simply returns an empty string.
				await HandleWebResponse(webResponse);
			}

		}


		/*
			### Record Invite Request
		*/
		public async void RecordInviteFlowStats(int action, UserAuthentication authentication)
		{
			string requestBody = "action=" + action;
			// Posts to the same handler as RecordSocNetProductUsageStat but sends only the action,
			// with no phone.
			HttpWebRequest webRequest = WebRequestProcessing(true, authentication, "SocNetProductUsageStatHandler", requestBody);
			HttpWebResponse webResponse = null;
			try
			{
				var myRequest = await webRequest.GetResponseAsync();
				webResponse = (HttpWebResponse)myRequest;
			}
			catch (WebException ex)
			{
				Android.Util.Log.Debug(TAG, ex.Message);
			}
			finally {
				// Only WebException is caught above; in every case this block reads the body if a
				// response arrived and then closes it.
				await HandleWebResponse(webResponse);

				if (webResponse != null)
					webResponse.Close(); //need to close connection so webserver doesn't continue pooling connections until it overflows
			}

		}


		/*
			### Account Setting - Update acount information 
			### AccountInfoEdit
		*/
		public async Task<AccountInfoEditResult> UpdateAcountInfo(String email, String password, String username, UserAuthentication authentication)
		{
			string requestBody;

			// All three fields are URL-encoded, so passwords and e-mail addresses containing '&',
			// '+' or '=' arrive intact in the POST body.
			requestBody = "email=" + System.Net.WebUtility.UrlEncode(email)
				+ "&newpassword=" + System.Net.WebUtility.UrlEncode(password)
				+ "&username=" + System.Net.WebUtility.UrlEncode(username);

			
			// Passing false keeps the credentials out of the URL; they are written into the POST
			// body by HandleStreamWriter on the next line.
			var webRequest = WebRequestProcessing(false, authentication, "AccountInfoEditHandler", requestBody);
			// There is no try in this method, so failures in writing, sending or deserializing
			// propagate to the caller.
			await HandleStreamWriter(webRequest, requestBody);
			var webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
			string jsonFile = await HandleWebResponse(webResponse);


			AccountInfoEditResult result = string.IsNullOrEmpty(jsonFile) ? new AccountInfoEditResult() : 
				Newtonsoft.Json.JsonConvert.DeserializeObject<AccountInfoEditResult>(jsonFile);


			return result;
		}


		/// <summary>
		/// Query the server to know whether this user inviteFlow is completed/ he has sent out all the invitations
		/// </summary>
		/// <param name="authentication"></param>
		/// <returns></returns>
		public async Task<SplashInvitationUserStatusHandlerResult> CheckUserInvitationStatus(UserAuthentication authentication)
		{
			string jsonFile = "";
			DateTime startTime = DateTime.Now;
			try
			{
				// An empty parameter string still produces a URL ending in "?", which is an empty
				// query.
				var webResponse = (HttpWebResponse)await WebRequestProcessing(true, authentication, "SplashInvitationUserStatusHandler", "").GetResponseAsync();
				jsonFile = await HandleWebResponse(webResponse);
				
			}
			catch (Exception)
			{
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileInviteGiveGetChallenge, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
				
			}
			var result = string.IsNullOrEmpty(jsonFile) ? new SplashInvitationUserStatusHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<SplashInvitationUserStatusHandlerResult>(jsonFile);
			StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileInviteGiveGetChallenge, StatsTracker.MobileStatusCode.Success, startTime, "");
			return result;
		}


		/// <summary>
		/// Send out single bonus Email Invitation
		/// </summary>
		/// <param name="email"></param>
		/// <param name="name"></param>
		/// <param name="reward"></param>
		/// <param name="authentication"></param>
		/// <returns></returns>
		public async Task<GeneralResponseResult> SendSingleBonusInvitation(string email, string name, string reward, UserAuthentication authentication)
		{
			// Values are joined unencoded, and sync=false here versus sync=true in
			// SendBonusInvitation distinguishes the single and batch forms of the same handler.
			string requestBody = "email=" + email + "&reward=" + reward + "&name=" + name + "&sync=false";
			string jsonFile = "";
			DateTime startTime = DateTime.Now;

			try
			{
				var webResponse = (HttpWebResponse)await WebRequestProcessing(true, authentication, "InvitationWithBonusHandler", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(webResponse);
			}
			catch (Exception)
			{
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileEmailInvitation, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
			}
			var result = string.IsNullOrEmpty(jsonFile) ? new GeneralResponseResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
			// Success is judged from the deserialized Success flag, not from the HTTP status, so a
			// parsed reply reporting failure is tracked as a failure. After an exception, the
			// catch has already recorded one failure before this check records another.
			if (result != null && result.Success) {
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileEmailInvitation, StatsTracker.MobileStatusCode.Success, startTime, "");
			} else {
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileEmailInvitation, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
			}
			return result;
		}



		/// <summary>
		/// Send multiple bonus Email Invitation (Up To 15 user accounts)
		/// Please know that the total size of the entire http request should be smaller than 200kb (since its a POST method)
		/// If the list of sendout is too long, then I would recommand to seperate them in different batches until the server would process email in the queue and then send
		/// </summary>
		/// <param name="emailList"></param>
		/// <param name="nameList"></param>
		/// <param name="reward"></param>
		/// <param name="bonus"></param>
		/// <param name="authentication"></param>
		/// <returns></returns>
		public async Task<GeneralResponseResult> SendBonusInvitation(List<string> emailList, List<string> nameList, string reward, bool bonus, UserAuthentication authentication)
		{
			// Builds repeated keys, "emailList=a&emailList=b", which the server is expected to
			// read as a list.
			StringBuilder postParams = new StringBuilder();
			foreach (string email in emailList)
			{
				// The '&' is skipped for any item whose first occurrence is at index 0, so a later
				// duplicate of the first e-mail is glued on without a separator: ["a","b","a"]
				// gives "emailList=a&emailList=bemailList=a".
				if (emailList.IndexOf(email) != 0) {
					postParams.Append('&');
				}
				postParams.Append("emailList=" + email);

			}
			postParams.Append("&");
			foreach (string name in nameList)
			{
				if (nameList.IndexOf(name) != 0) {
					postParams.Append('&');
				}
				// Each name is appended after "nameList= " including the space, so every value the
				// server reads starts with that space, and the same IndexOf rule applies to
				// duplicate names.
				postParams.Append("nameList= " + name);

			}

			// The two lists are separated by the single '&' appended after the e-mail loop; reward
			// is unencoded, and the bool is sent as "True" or "False".
			postParams.Append("&reward=" + reward);
			postParams.Append("&bonus=" + bonus.ToString());
			postParams.Append("&sync=true");
			string requestBody = postParams.ToString();
			string jsonFile = "";

			DateTime startTime = DateTime.Now;
			try
			{
				var webResponse = (HttpWebResponse)await WebRequestProcessing(true, authentication, "InvitationWithBonusHandler", requestBody).GetResponseAsync();
				jsonFile = await HandleWebResponse(webResponse);
			}
			catch (Exception)
			{
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileEmailInvitation, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
			}
			var result = string.IsNullOrEmpty(jsonFile) ? new GeneralResponseResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
			if (result != null && result.Success) {
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileEmailInvitation, StatsTracker.MobileStatusCode.Success, startTime, "");
			} else {
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileEmailInvitation, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
			}
			return result;


			
		}



		/// <summary>
		// Lists the specified listing (will handle content validations)
		/// </summary>
		public async Task<ProductListingHandlerResult> PostListing(String userNo, ProductListing listing, UserAuthentication authentication)
		{
			string requestBody;

			// Only the user, form code, item name, description and seller notes are URL-encoded;
			// every other field is appended with its default ToString().
			requestBody = "user=" + System.Net.WebUtility.UrlEncode(userNo)
				+ "&formCode=" + System.Net.WebUtility.UrlEncode(authentication.FormCodeProperty);

			requestBody = requestBody + "&terms=" + listing.terms;
			requestBody = requestBody + "&itemName=" + System.Net.WebUtility.UrlEncode(listing.itemName);
			requestBody = requestBody + "&itemDescription=" + System.Net.WebUtility.UrlEncode(listing.itemDescription);
			requestBody = requestBody + "&listingType=" + listing.listingType;
			requestBody = requestBody + "&saleType=" + listing.saleType;
			requestBody = requestBody + "&category=" + listing.category;
			requestBody = requestBody + "&purchaseType=" + listing.purchaseType;
			requestBody = requestBody + "&price=" + listing.price;
			requestBody = requestBody + "&reservePrice=" + listing.reservePrice;
			requestBody = requestBody + "&duration=" + listing.duration;
			requestBody = requestBody + "&quantity=" + listing.quantity;
			requestBody = requestBody + "&shippingCost=" + listing.shippingCost;
			requestBody = requestBody + "&targetLocation=" + listing.targetLocation;
			// Array fields are sent as one repeated key per element, e.g. two countries give
			// "&targetCountry=US&targetCountry=CA"; a null array omits the key entirely.
			if (listing.targetCountry != null)
			{
				for (var i = 0; i < listing.targetCountry.Length; i++)
				{
					// Elements are not encoded, so a value containing '&' or '=' would split into
					// extra parameters.
					requestBody = requestBody + "&targetCountry=" + listing.targetCountry[i];
				}
			}
			requestBody = requestBody + "&targetLocationAreaType=" + listing.targetLocationType;
			if (listing.targetState != null)
			{
				for (var i = 0; i < listing.targetState.Length; i++)
				{
					requestBody = requestBody + "&targetState=" + listing.targetState[i];
				}
			}
			if (listing.targetCity != null)
			{
				for (var i = 0; i < listing.targetCity.Length; i++)
				{
					requestBody = requestBody + "&targetCity=" + listing.targetCity[i];
				}
			}
			if (listing.targetPostalCode != null)
			{
				for (var i = 0; i < listing.targetPostalCode.Length; i++)
				{
					requestBody = requestBody + "&targetPostalCode=" + listing.targetPostalCode[i];
				}
			}
			requestBody = requestBody + "&sponsoringAllowed=" + listing.sponsoringAllowed;
			requestBody = requestBody + "&sponsorDurationDays=" + listing.sponsorDurationDays;
			requestBody = requestBody + "&sellerNotes=" + System.Net.WebUtility.UrlEncode(listing.sellerNotes);
			requestBody = requestBody + "&buyerRequirementsTemplate=" + listing.buyerRequirementsTemplate;
			requestBody = requestBody + "&accountProtectionRequired=" + listing.accountProtetionRequired;
			requestBody = requestBody + "&unpaidItemLimitRequired=" + listing.unpaidItemLimitRequired;
			requestBody = requestBody + "&unpaidItemQuantity=" + listing.unpaidItemQuantity;
			requestBody = requestBody + "&unpaidItemPeriodMonth=" + listing.unpaidItemPeriodMonth;
			requestBody = requestBody + "&countryShippingMatchRequired=" + listing.countryShippingMatchRequired;
			requestBody = requestBody + "&feedbackScoreRequired=" + listing.feedbackScoreRequired;
			requestBody = requestBody + "&feedbackScoreLowerBound=" + listing.feedbackScoreLowerBound;
			requestBody = requestBody + "&photoTemplate0=" + listing.photoTemplate0;
			requestBody = requestBody + "&photoWidth0=" + listing.photoWidth0;
			requestBody = requestBody + "&photoHeight0=" + listing.photoHeight0;
			requestBody = requestBody + "&photoStorageLocation0=" + listing.photoStorageLocation0;
			requestBody = requestBody + "&photoTemplate1=" + listing.photoTemplate1;
			requestBody = requestBody + "&photoWidth1=" + listing.photoWidth1;
			requestBody = requestBody + "&photoHeight1=" + listing.photoHeight1;
			requestBody = requestBody + "&photoStorageLocation1=" + listing.photoStorageLocation1;
			requestBody = requestBody + "&photoTemplate2=" + listing.photoTemplate2;
			requestBody = requestBody + "&photoWidth2=" + listing.photoWidth2;
			requestBody = requestBody + "&photoHeight2=" + listing.photoHeight2;
			requestBody = requestBody + "&photoStorageLocation2=" + listing.photoStorageLocation2;
			requestBody = requestBody + "&photoTemplate3=" + listing.photoTemplate3;
			requestBody = requestBody + "&photoWidth3=" + listing.photoWidth3;
			requestBody = requestBody + "&photoHeight3=" + listing.photoHeight3;
			requestBody = requestBody + "&photoStorageLocation3=" + listing.photoStorageLocation3;
			requestBody = requestBody + "&photoCoverIndex=" + listing.photoCoverIndex;
			requestBody = requestBody + "&afterSubmitted=" + listing.afterSubmitted;
			requestBody = requestBody + "&listingID=" + listing.listingID;

			string jsonFile = "";
			DateTime startTime = DateTime.Now;
			try
			{
				// The listing is sent as a POST body because it can be long; WebRequestProcessing
				// ignores the body for POST, and HandleStreamWriter writes it.
				HttpWebRequest webRequest = WebRequestProcessing(false, authentication, "ProductListing", requestBody);
				await HandleStreamWriter (webRequest, requestBody);
				var webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
				jsonFile = await HandleWebResponse(webResponse);

			}
			catch (Exception ex)
			{
				Android.Util.Log.Error("VelsavoAndroid", ex.Message);
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileProductListing, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
			}
			// An exception leaves jsonFile empty, so a default ProductListingHandlerResult is
			// checked below, and the failure is recorded in the catch as well as by that check.
			var result = string.IsNullOrEmpty(jsonFile) ? new ProductListingHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<ProductListingHandlerResult>(jsonFile);
			if (result != null && result.success) {
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileProductListing, StatsTracker.MobileStatusCode.Success, startTime, "");
			} else {
				StatsTracker.TrackFeatureQuality (StatsTracker.FeatureQualityFeature.MobileProductListing, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
			}

			return result;



		}




		/// <summary>
        /// Provides automcomplete suggestions to the user when they are selecting the shipping location for a Listing.
		/// query: The user-typed query for completion, type: the type of administrative region the user wants (country, state, city, or postalCode),
		/// countryId: The Country Id.
        /// </summary>
		public async Task<ProductListingShippingLocationAutoCompleteHandlerResult> GetAutoCompleteforShippingLocation(String query,
			String type, String countryId, UserAuthentication authentication)
		{
			string requestBody;

			// All three inputs are URL-encoded, so a user-typed query with spaces or punctuation
			// forms a valid query string.
			requestBody = "query=" + System.Net.WebUtility.UrlEncode(query)
				+ "&type=" + System.Net.WebUtility.UrlEncode(type)
				+ "&countryId=" + System.Net.WebUtility.UrlEncode(countryId);


			var webRequest = WebRequestProcessing(true, authentication, "ProductListingShippingLocationAutoComplete", requestBody);

			// A null request means WebRequestProcessing failed while building it, e.g. because
			// authentication was null; an empty result is returned instead of throwing.
			if (webRequest == null)
			{
				return new ProductListingShippingLocationAutoCompleteHandlerResult();
			}

			var webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
			string jsonFile = await HandleWebResponse(webResponse);

			return string.IsNullOrEmpty(jsonFile) ? new ProductListingShippingLocationAutoCompleteHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<ProductListingShippingLocationAutoCompleteHandlerResult>(jsonFile);



		}



		/// <summary>
        /// Gets a list of all other Trading categories for use on the Listing creation page.
        /// A 'Categroy Group' is a dimension in which we having interested in where each individual Category could fit into, i.e Item Category, Paying With, Shipping Costs by Trader.
		/// Each one of the category relates to the buyerrequirements of the listing.
        /// </summary>
		public async Task<ProductListingCategoriesHandlerResult> GetListingCategories(String categoryGroup, UserAuthentication authentication)
		{
			string requestBody;

			// The category group is appended unencoded, so it is expected to be a simple token.
			requestBody = "categoryGroup=" + categoryGroup;


			var webRequest = WebRequestProcessing(true, authentication, "ProductListingCategories", requestBody);

			if (webRequest == null)
			{
				return new ProductListingCategoriesHandlerResult();
			}

			var webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
			string jsonFile = await HandleWebResponse(webResponse);

			return string.IsNullOrEmpty(jsonFile) ? new ProductListingCategoriesHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<ProductListingCategoriesHandlerResult>(jsonFile);

		}

		/// <summary>
        /// Method to update the user's Communication Preference. For a given social network platform(Velsavo, Facebook, Google, Salesforce), we handle currently
        /// 3 categories of social trading interaction through them(fan, friend, and co-worker). Each of these categories has their corresponding bit value to enable interaction through them.
        /// </summary>
		public async Task UpdateCommunicationPreference(String platform, String category, String status, UserAuthentication authentication)
		{

			string requestBody;

			// Platform, category and status are sent unencoded as given; the server applies the
			// value to the matching bit.
			requestBody = "platform=" + platform + "&category=" + category
				+ "&status=" + status;


			var webRequest = WebRequestProcessing(true, authentication, "CommunicationPreferenceSettingsHandler", requestBody);

			if (webRequest == null)
			{
				return;
			}

			// The response is awaited only to know the update was delivered; its body is never
			// read.
			var webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();

			return;
		}

		/// <summary>
		/// Record a user's push notification interaction with the Velsavo backend. 
		/// </summary>
		/// <remarks>
		/// This lets Velsavo analyze the effectiveness (as measured by user engagement) of push notification interactions.
		/// </remarks>
		public async Task TrackPushNotificationStats(String id, String userNo, String pushType, String pushNetwork, String customData1, String customData2, UserAuthentication authentication)
		{

			string requestBody;

			// Every field is URL-encoded, so null custom data becomes an empty value, since
			// WebUtility.UrlEncode returns null and concatenation treats it as "".
			requestBody = "pushNotificationQueueID=" + System.Net.WebUtility.UrlEncode(id) +
						  "&userNo=" + System.Net.WebUtility.UrlEncode(userNo) +
						  "&pushType=" + System.Net.WebUtility.UrlEncode(pushType) +
						  "&pushNetwork=" + System.Net.WebUtility.UrlEncode(pushNetwork) +
						  "&customData1=" + System.Net.WebUtility.UrlEncode(customData1) +
						  "&customData2=" + System.Net.WebUtility.UrlEncode(customData2);


			var webRequest = WebRequestProcessing(true, authentication, "PushNotificationStatsTrackingHandler", requestBody);

			if (webRequest == null)
			{
				return;
			}

			var myResponse = await webRequest.GetResponseAsync();

			var webResponse = (HttpWebResponse)myResponse;

			await HandleWebResponse(webResponse);
			if (webResponse != null) webResponse.Close();
		}

		/// <summary>
		/// Upload the user's Facebook profile photo to the Velsavo backend for a given Facebook token.
		/// </summary>
		public async Task<GeneralResponseResult> UploadFacebookProfilePhoto(int userNum, string facebookToken, UserAuthentication authentication)
		{

			// The token is URL-encoded because access tokens can contain characters that are
			// reserved in query strings.
			string requestBody = "userNo=" + userNum + "&fbToken=" + System.Net.WebUtility.UrlEncode(facebookToken);


			var webRequest = WebRequestProcessing(true, authentication, "FacebookProfilePhotoHandler", requestBody);

			if (webRequest == null)
			{
				return new GeneralResponseResult();
			}

			var webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();

			var jsonFile = await HandleWebResponse(webResponse);

			return string.IsNullOrEmpty(jsonFile) ? new GeneralResponseResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
		}

		/// <summary>
		/// Creates a basic Velsavo account. The user can be identified from within Facebook OR an externally-sourced Facebook-like system under Velsavo standards.
		/// </summary>
		public async Task<AccountCreationHandlerResult> RegisterMinimalAccount(UserAuthentication authentication)
		{
			// No parameters are sent; the account is created from whatever the session cookies in
			// the authentication carry.
			var webRequest = WebRequestProcessing(true, authentication, "AccountCreationHandler", "");

			if (webRequest == null)
			{
				return new AccountCreationHandlerResult();
			}

			var webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();

			var jsonFile = await HandleWebResponse(webResponse);

			return string.IsNullOrEmpty(jsonFile) ? new AccountCreationHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<AccountCreationHandlerResult>(jsonFile);
		}

		/// <summary>
		/// GetNotificationHistory
		/// </summary>
		/// <param name="timeZoneOffset">A Time zone offset for the notification.</param>
		/// <param name="nextDate">Get the notification from specific day</param>
		/// <param name="nextId">Get the notification from specific date ID</param>
		/// <returns></returns>
		public async Task<NotificationsHandlerResult> GetNotificationHistory(int timeZoneOffset, long nextDate = 0, long nextId = 0)
		{
			string requestBody = "";

			// A zero nextDate requests the first page; otherwise the paging anchor is added, e.g.
			// offset -300, date 20 and id 7 give "filter=all&timeZoneOffset=-300&ndate=20&nid=7".
			if (nextDate == 0)
				requestBody = "filter=all&timeZoneOffset=" + timeZoneOffset;
			else
				requestBody = "filter=all&timeZoneOffset=" + timeZoneOffset + "&ndate=" + nextDate + "&nid=" + nextId;

			string jsonFile;
			try
			{
				// Always uses MainActivity.authentication, so it depends on the main activity
				// having set up the session.
				var webRequest = WebRequestProcessing(true, MainActivity.authentication, "NotificationsHandler", requestBody);
				if (webRequest == null)
					return new NotificationsHandlerResult();
				var webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
				jsonFile = await HandleWebResponse(webResponse);
			}
			catch (Exception ex)
			{
				Android.Util.Log.Debug(TAG, "Exception: " + ex.Message);
				jsonFile = null;
			}

			return string.IsNullOrEmpty(jsonFile) ? new NotificationsHandlerResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationsHandlerResult>(jsonFile);
		}

		/// <summary>
		/// Check the registration flow progress for the given registration token.
		/// </summary>
		public async Task<GeneralResponseResult> RegTokenCheck(string regToken, UserAuthentication authentication)
		{
			// The token is appended unencoded, so it must already be query-safe.
			string requestBody = "regToken=" + regToken;

			var webRequest = WebRequestProcessing(true, authentication, "RegFlowProgressCheckHandler", requestBody);
			if (webRequest == null)
				return new GeneralResponseResult();


			var webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();

			var jsonFile = await HandleWebResponse(webResponse);

			return string.IsNullOrEmpty(jsonFile) ? new GeneralResponseResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
		}


		public async Task<ExternalApplicationResult> GetExternalAppInfo()
		{
			// Empty parameters: the handler needs only the session cookies to identify the user.
			string userRequest = "";
			string jsonFile = "";
			try
			{
				var webResponse = (HttpWebResponse)await WebRequestProcessing(true, MainActivity.authentication, "ExternalApplication", userRequest).GetResponseAsync();
				jsonFile = await HandleWebResponse(webResponse);
			}
			catch (Exception ex)
			{
				Xamarin.Insights.Report(ex,Xamarin.Insights.Severity.Warning );
			}
			return string.IsNullOrEmpty(jsonFile) ? new ExternalApplicationResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<ExternalApplicationResult>(jsonFile);

		}







		/* HELPER METHODS */



		/* formcode authentication for webrequest */
		static HttpWebRequest WebRequestProcessing ( bool get, UserAuthentication authentication, string domainName, string requestBody)
		{
			// Building a request with a null authentication, or with a domain name that yields an
			// invalid URI, throws, and the catch below turns that into a null return.
			try
			{
                string uri;
                // GET requests carry their parameters in the query string; POST requests get a
                // bare handler URL, and the caller must write the body.
                if (get)
                    uri = "https://mobile.velsavo.com/MobileAppServices/" + domainName + ".ashx?" + requestBody;
				else 
                    uri = "https://mobile.velsavo.com/MobileAppServices/" + domainName + ".ashx";

				var request = (HttpWebRequest)WebRequest.Create(uri);
	
				// The method string must be set before the request stream is opened; a POST body
				// cannot be written to a GET request.
				request.Method = get? "GET" : "POST";
				request.Headers.Set("Accept-Language", "en-US");
				request.UserAgent = UserAuthentication.UserAgent;
                // Sharing the authentication's CookieContainer sends the session cookies and
                // stores any cookies the server returns in that same container.
                request.CookieContainer = authentication.Cookies;

				// Only POST needs a content type, since GET sends no body; POST callers that write
				// other formats still inherit form-urlencoded.
				if (!get)
				{
					request.ContentType = "application/x-www-form-urlencoded";
				}
				return request;
			}
			catch(Exception) {
				// Returning null rather than throwing makes callers either check for null or hit a
				// NullReferenceException when they call GetResponseAsync.
				return null;
			}
		}

		/* for handling generic get  webResponse */
		async Task<string> HandleWebResponse ( HttpWebResponse webResponse )
		{

			// Error statuses normally surface as a WebException from GetResponseAsync, so this
			// mainly handles a null response and non-200 success codes, e.g. 204, which both yield
			// "".
			if (webResponse == null || webResponse.StatusCode != HttpStatusCode.OK)
			{
				return "";
			}
			

			Stream stream = webResponse.GetResponseStream();
			using (StreamReader reader = new StreamReader(stream))
			{
				string rawString = await reader.ReadToEndAsync();

				// Anything before the first '{' is stripped, e.g. "x{\"Success\":true}" returns
				// "{\"Success\":true}"; a body with no '{' returns "", which callers treat as no
				// result.
				if (!string.IsNullOrEmpty(rawString) && rawString.Contains("{"))
					return (rawString.Substring(rawString.IndexOf('{')));
				else
					return "";
			}
			


		}



		/* used to actually write the request body on the webRequest stream*/
		async Task HandleStreamWriter (HttpWebRequest webRequest, String requestBody) {

			// Must run before GetResponseAsync, because the request body has to be complete before
			// the response can be obtained.
			Stream requestStream = await webRequest.GetRequestStreamAsync();

			using (StreamWriter requestWriter = new StreamWriter(requestStream))
			{
				await requestWriter.WriteAsync(requestBody);
			}
			// Disposing the StreamWriter has already closed the request stream, so this Close has
			// no further effect.
			requestStream.Close();

		}

	}

}
