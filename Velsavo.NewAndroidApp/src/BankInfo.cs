/*
 * Fetches the account's bank balance summary and transaction history from two mobile service
 * handlers over HTTPS GET. Both requests use the cookie container on MainActivity.authentication,
 * so they travel with whatever cookies that shared session has already gathered. Each method
 * awaits the response, reads the whole body, cuts away any text before the first '{' and
 * deserializes the rest with Json.NET. GetBalance also reports each completed attempt to
 * StatsTracker, while GetHistory reports nothing and lets exceptions reach its caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Android.Util;
using System.Threading.Tasks;
using Velsavo;
using Velsavo.NewAndroidApp;

namespace Velsavo.NewAndroidApp
{
	public class BankInfo
	{
		public BankInfo ()
		{
			
		}

		/// <summary>
		/// Returns null on a non-OK status or on a body without '{'. Both of those returns happen
		/// before any StatsTracker call, so only the caught-exception path and the deserialization
		/// path below get recorded.
		/// </summary>
		public async Task<BankBalanceSummaryHandlerResult> GetBalance(){
			string jsonFile = "";
			// Captured before the request starts, so every TrackFeatureQuality call below receives
			// the moment the attempt began.
			DateTime startTime = DateTime.Now;
			try{
			HttpWebRequest getRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/BankBalanceSummary.ashx?");
			getRequest.Method = "GET";
			getRequest.Headers.Set ("Accept-Language", "en-US");
			getRequest.UserAgent = UserAuthentication.UserAgent;
			getRequest.ContentType = "application/x-www-form-urlencoded";
			getRequest.CookieContainer = MainActivity.authentication.Cookies;
			// FromAsync wraps the Begin/End pair in a task, so the caller is not blocked while the
			// server answers.
			HttpWebResponse getResponse = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync (getRequest.BeginGetResponse, getRequest.EndGetResponse, null);

			if (getResponse == null || getResponse.StatusCode != HttpStatusCode.OK)
			{
				Log.Debug("getBalance", getResponse.StatusCode.ToString());
				return null;
			}

			Stream getStream = getResponse.GetResponseStream ();

			using (StreamReader reader = new StreamReader(getStream)) 
			{
				string body = (await reader.ReadToEndAsync ());     
				// Any text before the first brace is dropped. For example, a body of abc{"x":1}
				// yields {"x":1} for deserialization.
				if (body != null && body.Contains ("{")) {
					// Returned string contains {
					jsonFile = body.Substring (body.IndexOf ('{'));
				} else {
					// Handler failed to return proper value
					Log.Debug ("getBalance", body);
					return null;
				}
			}
			}catch(Exception e){
				// A caught exception records a GenericFailure here. Execution then falls through
				// to the deserialization below with jsonFile still empty.
				StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAccountBalance, StatsTracker.MobileStatusCode.GenericFailure, startTime,"");
			}

			var results = JsonConvert.DeserializeObject<BankBalanceSummaryHandlerResult> (jsonFile);

			if (results != null) {
				StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAccountBalance, StatsTracker.MobileStatusCode.Success, startTime,"");
			} else {
				StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAccountBalance, StatsTracker.MobileStatusCode.GenericFailure, startTime,"");
			}

			return results;
		}

		/// <summary>
		/// Unlike GetBalance, this method has no try/catch and makes no StatsTracker call, so
		/// network and parse exceptions propagate to whoever awaits it.
		/// </summary>
		public async Task<BankTransactionHistoryHandlerResult> GetHistory(){

			HttpWebRequest getRequest = (HttpWebRequest)WebRequest.Create("https://mobile.velsavo.com/MobileAppServices/BankTransactionHistory.ashx?");
			getRequest.Method = "GET";
			getRequest.Headers.Set ("Accept-Language", "en-US");
			getRequest.UserAgent = UserAuthentication.UserAgent;
			getRequest.ContentType = "application/x-www-form-urlencoded";
			getRequest.CookieContainer = MainActivity.authentication.Cookies;

			HttpWebResponse getResponse = (HttpWebResponse)await Task<System.Net.WebResponse>.Factory.FromAsync (getRequest.BeginGetResponse, getRequest.EndGetResponse, null);

			if (getResponse == null || getResponse.StatusCode != HttpStatusCode.OK)
			{
				// The log tag reads getHistory here, but the failure branch below logs the body
				// under getBalance.
				Log.Debug("getHistory", getResponse.StatusCode.ToString());
				return null;
			}

			Stream getStream = getResponse.GetResponseStream ();

			using (StreamReader reader = new StreamReader(getStream)) 
			{
				string body = (await reader.ReadToEndAsync ());     
				if (body != null && body.Contains ("{")) {
					// Returned string contains {
					string jsonFile = body.Substring (body.IndexOf ('{'));
					return JsonConvert.DeserializeObject<BankTransactionHistoryHandlerResult>(jsonFile);
				} else {
					// Handler failed to return proper value
					Log.Debug ("getBalance", body);
					return null;
				}
			}

		}
	}
}
