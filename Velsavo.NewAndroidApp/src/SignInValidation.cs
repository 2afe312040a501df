/*
 * Sends requests to a set of server handlers under one base address and turns each reply into a
 * typed result object. Each method builds the same way: it encodes a form body or query string,
 * sets identical headers, attaches a cookie container and awaits the response. It then
 * deserializes the reply text from its first '{' onward with Json.NET. Cookies come either from
 * the passed UserAuthentication or from MainActivity.authentication, so session cookies received
 * by one call go out with later ones. validate and UserPasswordReset store a returned form code in
 * the authentication object and in default shared preferences, and influencerSendMessage and
 * UserPasswordReset send that code back.
 */
using System.Threading.Tasks;
using System.Net;
using Android.Preferences;
using Android.App;
using System.IO;
using Newtonsoft.Json;
using Android.Util;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Holds only constants, so one instance can serve any number of calls. Calls made at the same
	/// time still share whichever cookie container they are given.
	/// </summary>
	public class SignInValidation
	{
		/// <summary>
		/// Base address that every handler name is appended to. The trailing slash matters because
		/// names are joined by plain concatenation, e.g. base + "Login.ashx".
		/// </summary>
		private const string MobileAppServiceURL = "https://mobile.example/MobileAppServices/";
		/// <summary>
		/// Tag for the Android log entries written by getDetailedURL.
		/// </summary>
		private const string LogKey = "Velsavo.Android";

		/// <summary>
		/// Posts one form field and uses MainActivity's cookies rather than a parameter. Returns
		/// null when the body is empty or has no '{'.
		/// </summary>
		public async Task<SwitchesHandlerResult> getSwitchResult(string actionCode)
		{
			// UrlEncode keeps '&' and '=' inside a value from splitting the form into extra
			// fields, e.g. "a&b=c" is sent as "a%26b%3Dc".
			string requestBody = "actionCode=" + WebUtility.UrlEncode(actionCode);
			HttpWebRequest loginRequest = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "SwitchesHandler.ashx");
			loginRequest.Method = "POST";
			loginRequest.Headers.Set("Accept-Language", "en-US");
			loginRequest.UserAgent = UserAuthentication.UserAgent;
			loginRequest.ContentType = "application/x-www-form-urlencoded";
			loginRequest.CookieContainer = MainActivity.authentication.Cookies;
			Stream requestStream = await loginRequest.GetRequestStreamAsync();
			// Disposing the writer flushes the whole body into the request stream, and the body
			// must be complete before GetResponseAsync sends the request.
			using (StreamWriter requestWriter = new StreamWriter(requestStream))
				await requestWriter.WriteAsync(requestBody);
			requestStream.Close();
			// An error status from the server surfaces as a WebException from this await, so the
			// returned task faults instead of yielding a result.
			HttpWebResponse response = (HttpWebResponse)await loginRequest.GetResponseAsync();
			Stream dataStream = response.GetResponseStream();
			string jsonFile = "";
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				if (!string.IsNullOrEmpty(fromReader) && fromReader.Contains("{"))
				{
					// Any text before the first '{' is dropped. For example, a reply of ok{"a":1}
					// is deserialized from {"a":1}.
					jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
					return JsonConvert.DeserializeObject<SwitchesHandlerResult>(jsonFile);
				}
				else
					return null;
			}
		}

		/// <summary>
		/// Posts five form fields, including the stored form code. The response is closed without
		/// being read, so the task reports only completion or a thrown error.
		/// </summary>
		public async Task influencerSendMessage(string SenderName, string ContactAddress, string Subject, string Message, UserAuthentication authentication)
		{
			// FormCodeProperty is normally set earlier by validate or UserPasswordReset.
			// WebUtility.UrlEncode returns null for a null input, so a null field goes out as an
			// empty value.
			string requestBody = "SenderName=" + WebUtility.UrlEncode(SenderName) + "&ContactAddress=" + WebUtility.UrlEncode(ContactAddress) + "&Subject=" + WebUtility.UrlEncode(Subject) + "&Message=" + WebUtility.UrlEncode(Message) + "&FormCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
			HttpWebRequest securityAnswerRequest = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "InfluencerSendMessage.ashx");
			securityAnswerRequest.Method = "POST";
			securityAnswerRequest.Headers.Set("Accept-Language", "en-US");
			securityAnswerRequest.UserAgent = UserAuthentication.UserAgent;
			securityAnswerRequest.ContentType = "application/x-www-form-urlencoded";
			securityAnswerRequest.CookieContainer = authentication.Cookies;
			Stream requestStream = await securityAnswerRequest.GetRequestStreamAsync();
			using (StreamWriter requestWriter = new StreamWriter(requestStream))
				await requestWriter.WriteAsync(requestBody);
			requestStream.Close();
			HttpWebResponse response = (HttpWebResponse)await securityAnswerRequest.GetResponseAsync();
			// Closing releases the connection, since nothing from the reply is used.
			response.Close();
		}

		/// <summary>
		/// Sends a GET with no body, using the cookies of the given authentication. Returns null
		/// when the reply has no '{'.
		/// </summary>
		public async Task<GetCoachStatusResult> getCoachStatus(UserAuthentication authentication)
		{
			HttpWebRequest requestToServer = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "GetCoachStatus.ashx");
			requestToServer.Method = "GET";
			requestToServer.Headers.Set("Accept-Language", "en-US");
			requestToServer.UserAgent = UserAuthentication.UserAgent;
			requestToServer.ContentType = "application/x-www-form-urlencoded";
			requestToServer.CookieContainer = authentication.Cookies;

			HttpWebResponse response = (HttpWebResponse)await requestToServer.GetResponseAsync();
			Stream dataStream = response.GetResponseStream();
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				if (fromReader.Contains("{"))
				{
					jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
					return JsonConvert.DeserializeObject<GetCoachStatusResult>(jsonFile);
				}
				else
					return null;
			}
		}

		/// <summary>
		/// Sends the new password together with the current form code. A successful reply carries a
		/// new form code, which replaces the old one so that the next form-code call uses it.
		/// </summary>
		public async Task<UserPasswordResetResultHandler> UserPasswordReset(string paw, UserAuthentication authentication)
		{
			string requestBody = "newPassword=" + WebUtility.UrlEncode(paw) + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
			HttpWebRequest registractionRequest = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "UserPasswordReset.ashx");
			registractionRequest.Method = "POST";
			registractionRequest.Headers.Set("Accept-Language", "en-US");
			registractionRequest.UserAgent = UserAuthentication.UserAgent;
			registractionRequest.ContentType = "application/x-www-form-urlencoded";
			registractionRequest.CookieContainer = authentication.Cookies;
			Stream requestStream = await registractionRequest.GetRequestStreamAsync();
			using (StreamWriter requestWriter = new StreamWriter(requestStream))
				await requestWriter.WriteAsync(requestBody);
			requestStream.Close();
			HttpWebResponse response = (HttpWebResponse)await registractionRequest.GetResponseAsync();
			Stream dataStream = response.GetResponseStream();
			string jsonFile = "";
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				// The reply is checked for emptiness and for a '{' before cutting, so a reply with
				// no JSON returns null below instead of throwing.
				if (!string.IsNullOrEmpty(fromReader) && fromReader.Contains("{"))
					jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
			}
			if (string.IsNullOrEmpty(jsonFile))
				return null;
			UserPasswordResetResultHandler requestResult = JsonConvert.DeserializeObject<UserPasswordResetResultHandler>(jsonFile);
			// Only a successful reset changes the stored code, so a failed one leaves the previous
			// code in place. Unlike validate, this code is stored as received, without
			// URL-decoding.
			if (requestResult != null && requestResult.success)
			{
				authentication.FormCodeProperty = requestResult.formCode;
				// Uses the same "FormCode" preference key as validate, so whichever successful
				// call ran last decides the saved value. Apply writes to disk in the background.
				PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit().PutString("FormCode", requestResult.formCode).Apply();
			}
			return requestResult;
		}

		/// <summary>
		/// Posts an OAuth token and secret pair with the given cookies. The reply is not checked
		/// for emptiness or for a '{' before being cut.
		/// </summary>
		public async Task<InfluencerQualificationResult> checkInfluencerQualification(string token, string secret, UserAuthentication authentication)
		{
			string requestBody = "oauth_token=" + WebUtility.UrlEncode(token) + "&oauth_token_secret=" + WebUtility.UrlEncode(secret);
			HttpWebRequest registractionRequest = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "InfluencerQualification.ashx");
			registractionRequest.Method = "POST";
			registractionRequest.Headers.Set("Accept-Language", "en-US");
			registractionRequest.UserAgent = UserAuthentication.UserAgent;
			registractionRequest.ContentType = "application/x-www-form-urlencoded";
			registractionRequest.CookieContainer = authentication.Cookies;
			Stream requestStream = await registractionRequest.GetRequestStreamAsync();
			using (StreamWriter requestWriter = new StreamWriter(requestStream))
				await requestWriter.WriteAsync(requestBody);
			requestStream.Close();
			HttpWebResponse response = (HttpWebResponse)await registractionRequest.GetResponseAsync();
			Stream dataStream = response.GetResponseStream();
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				// The reply must contain a '{'. Otherwise IndexOf returns -1, Substring(-1) throws
				// ArgumentOutOfRangeException, and the task faults.
				jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
			}
			return JsonConvert.DeserializeObject<InfluencerQualificationResult>(jsonFile);
		}

		/// <summary>
		/// Posts six registration fields using MainActivity's cookies. Returns null when the status
		/// is not 200 or when the reply has no JSON.
		/// </summary>
		public async Task<ManuallySignUpResult> manuallySignUp(string email, string fullname, string birthday, string token, string secret, string regDetail)
		{
			string requestBody = "email=" +WebUtility.UrlEncode(email) + "&fullName=" + WebUtility.UrlEncode(fullname) + "&birthDate=" + WebUtility.UrlEncode(birthday) + "&oauth_token=" + WebUtility.UrlEncode(token) + "&oauth_token_secret=" + WebUtility.UrlEncode(secret) + "&regdetail=" + WebUtility.UrlEncode(regDetail);
			HttpWebRequest registractionRequest = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "ManuallySignUp.ashx");
			registractionRequest.Method = "POST";
			registractionRequest.Headers.Set("Accept-Language", "en-US");
			registractionRequest.UserAgent = UserAuthentication.UserAgent;
			registractionRequest.ContentType = "application/x-www-form-urlencoded";
			registractionRequest.CookieContainer = MainActivity.authentication.Cookies;
			Stream requestStream = await registractionRequest.GetRequestStreamAsync();
			using (StreamWriter requestWriter = new StreamWriter(requestStream))
				await requestWriter.WriteAsync(requestBody);
			requestStream.Close();
			HttpWebResponse response = (HttpWebResponse)await registractionRequest.GetResponseAsync();
			// Only status 200 goes on. For example, a 204 No Content reply does not throw, but it
			// still yields null here.
			if (response == null || response.StatusCode != HttpStatusCode.OK)
				return null;
			Stream dataStream = response.GetResponseStream();
			string jsonFile = "";
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				if (!string.IsNullOrEmpty(fromReader) && fromReader.Contains("{"))
					jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
			}

			if (string.IsNullOrEmpty(jsonFile))
				return null;
				
			ManuallySignUpResult requestResult = JsonConvert.DeserializeObject<ManuallySignUpResult>(jsonFile);
			return requestResult;
		}
            
		/// <summary>
		/// Sends either a name-and-password pair or only the e-mail, depending on the password. On
		/// success it stores the returned form code for later form-code calls.
		/// </summary>
		public async Task<LoginHandlerResult> validate(string email, string password, UserAuthentication authentication)
		{
			string requestBody;
			// Both null and "" take the else branch. For example, email "x@y" with password ""
			// sends "me=x%40y", while password "p" sends "name=x%40y&password=p".
			if (!string.IsNullOrEmpty(password))
				requestBody = "name=" + WebUtility.UrlEncode(email) + "&password=" + WebUtility.UrlEncode(password);
			else
				requestBody = "me=" + WebUtility.UrlEncode(email);
			HttpWebRequest loginRequest = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "Login.ashx");
			loginRequest.Method = "POST";
			loginRequest.Headers.Set("Accept-Language","en-US");
			loginRequest.UserAgent = UserAuthentication.UserAgent;
			loginRequest.ContentType = "application/x-www-form-urlencoded";
			loginRequest.CookieContainer = authentication.Cookies;
			Stream requestStream =  await loginRequest.GetRequestStreamAsync();
			using (StreamWriter requestWriter = new StreamWriter(requestStream))
				await requestWriter.WriteAsync(requestBody);
			requestStream.Close();
			HttpWebResponse response = (HttpWebResponse)await loginRequest.GetResponseAsync();
			if (response == null || response.StatusCode != HttpStatusCode.OK)
				return null;
			Stream dataStream = response.GetResponseStream();
			string jsonFile = "";
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				if (!string.IsNullOrEmpty(fromReader) && fromReader.Contains("{"))
					jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
			}
			if (string.IsNullOrEmpty(jsonFile))
				return null;
			LoginHandlerResult requestResult = JsonConvert.DeserializeObject<LoginHandlerResult>(jsonFile);
			// Reads success with no null check, and on success status must be non-null for its
			// formCode to be read.
			if (requestResult.success)
			{
				// The code is URL-decoded before it is stored, e.g. "ab%3D" becomes "ab=". It is
				// encoded again when influencerSendMessage or UserPasswordReset sends it.
				authentication.FormCodeProperty = WebUtility.UrlDecode(requestResult.status.formCode);
				PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit().PutString("FormCode", WebUtility.UrlDecode(requestResult.status.formCode)).Apply();
			}
                    
			return requestResult;
		}

		/// <summary>
		/// Posts only the e-mail, using MainActivity's cookies. There is no guard on the reply, so
		/// a body without '{' makes the Substring below throw.
		/// </summary>
		public async Task<AccountRecoveryResult> accountRecovery(string email)
		{

			string requestBody = "email=" +WebUtility.UrlEncode(email);
			HttpWebRequest loginRequest = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "AccountRecovery.ashx");
			loginRequest.Method = "POST";
			loginRequest.Headers.Set("Accept-Language","en-US");
			loginRequest.UserAgent = UserAuthentication.UserAgent;
			loginRequest.ContentType = "application/x-www-form-urlencoded";
			loginRequest.CookieContainer = MainActivity.authentication.Cookies;
			Stream requestStream =  await loginRequest.GetRequestStreamAsync();
			using (StreamWriter requestWriter = new StreamWriter(requestStream))
				await requestWriter.WriteAsync(requestBody);
			requestStream.Close();
			HttpWebResponse response = (HttpWebResponse)await loginRequest.GetResponseAsync();
			Stream dataStream = response.GetResponseStream();
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
			}
			AccountRecoveryResult requestResult = JsonConvert.DeserializeObject<AccountRecoveryResult>(jsonFile);
			return requestResult;
		}

		/// <summary>
		/// Fetches handler data with a GET that has no parameters, using MainActivity's cookies. A
		/// reply without '{' throws at the Substring.
		/// </summary>
		public async Task<ExternalApplicationResult> externalApplicationInfo()
		{
			HttpWebRequest loginRequest = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "ExternalApplication.ashx");
			loginRequest.Method = "GET";
			loginRequest.Headers.Set("Accept-Language","en-US");
			loginRequest.UserAgent = UserAuthentication.UserAgent;
			loginRequest.ContentType = "application/x-www-form-urlencoded";
			loginRequest.CookieContainer = MainActivity.authentication.Cookies;
			HttpWebResponse response = (HttpWebResponse)await loginRequest.GetResponseAsync();
			Stream dataStream = response.GetResponseStream();
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
			}
			ExternalApplicationResult requestResult = JsonConvert.DeserializeObject<ExternalApplicationResult>(jsonFile);
			return requestResult;
		}

		/// <summary>
		/// Posts the e-mail to the registration handler. As with accountRecovery, a reply without
		/// '{' throws instead of returning null.
		/// </summary>
		public async Task<EmailRegistrationHandlerResult> emailValidate(string email)
		{
			string requestBody = "email=" + WebUtility.UrlEncode(email);
			HttpWebRequest emailValidateRequest = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "EmailRegistration.ashx");
			emailValidateRequest.Method = "POST";
			emailValidateRequest.Headers.Set("Accept-Language","en-US");
			emailValidateRequest.UserAgent = UserAuthentication.UserAgent;
			emailValidateRequest.ContentType = "application/x-www-form-urlencoded";
			emailValidateRequest.CookieContainer = MainActivity.authentication.Cookies;
			Stream requestStream =  await emailValidateRequest.GetRequestStreamAsync();
			using (StreamWriter requestWriter = new StreamWriter(requestStream))
				await requestWriter.WriteAsync(requestBody);
			requestStream.Close();
			HttpWebResponse response = (HttpWebResponse)await emailValidateRequest.GetResponseAsync();
			Stream dataStream = response.GetResponseStream();
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
			}
			EmailRegistrationHandlerResult requestResult = JsonConvert.DeserializeObject<EmailRegistrationHandlerResult>(jsonFile);
			return requestResult;
		}

		/// <summary>
		/// Builds a form body from optional fields, adding '&amp;' only when something comes
		/// before. The fixed userAgent and ActionCode pair is always appended, so the body is never
		/// empty.
		/// </summary>
		public async Task<GeneralResponseResult> RegistrationFlowRecorder(string referrer, string storyID,int actionCode, UserAuthentication authentication)
		{
			string requestBody = "";
			if (!string.IsNullOrEmpty(referrer))
				requestBody += "referrer=" + WebUtility.UrlEncode(referrer);
			if (!string.IsNullOrEmpty(storyID))
			{
				if(string.IsNullOrEmpty(requestBody))
					requestBody += "storyID=" + WebUtility.UrlEncode(storyID);
				else
					requestBody += "&storyID=" + WebUtility.UrlEncode(storyID);
			}
			// Traces: referrer "r" and storyID null with actionCode 3 give
			// "referrer=r&userAgent=AndroidNative&ActionCode=3". With both empty the body is
			// "userAgent=AndroidNative&ActionCode=3".
			if(string.IsNullOrEmpty(requestBody))
				requestBody += "userAgent=AndroidNative&ActionCode="+actionCode;
			else
				requestBody += "&userAgent=AndroidNative&ActionCode="+actionCode;
			HttpWebRequest registractionRequest = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "RecordMicroUsageStatisticHandler.ashx");
			registractionRequest.Method = "POST";
			registractionRequest.Headers.Set("Accept-Language","en-US");
			registractionRequest.UserAgent = UserAuthentication.UserAgent;
			registractionRequest.ContentType = "application/x-www-form-urlencoded";
			registractionRequest.CookieContainer = authentication.Cookies;
			Stream requestStream = await registractionRequest.GetRequestStreamAsync();
			using (var requestWriter = new StreamWriter(requestStream))
				await requestWriter.WriteAsync(requestBody);
			requestStream.Close();
			HttpWebResponse response = (HttpWebResponse)await registractionRequest.GetResponseAsync();
			// Any status other than 200 gives null, and so does a reply with no JSON below.
			if (response == null || response.StatusCode != HttpStatusCode.OK)
				return null;
			Stream dataStream = response.GetResponseStream();
			string jsonFile = "";
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				if (!string.IsNullOrEmpty(fromReader) && fromReader.Contains("{"))
					jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
			}

			if (string.IsNullOrEmpty(jsonFile))
				return null;

			GeneralResponseResult requestResult = JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
			return requestResult;
		}

		/// <summary>
		/// Sends the encoded target address in the query string of a GET, not in a body. Returns
		/// null when the reply has no '{'.
		/// </summary>
		public async Task<GeneralResponseResult> getDetailedURL(string URL, UserAuthentication authentication)
		{
			string requestBody;
			requestBody = "url=" + WebUtility.UrlEncode(URL);
			HttpWebRequest requestToServer = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "LinkProcessingHandler.ashx?" + requestBody);
			// Writes the query string, including the target address, to the Android log at warning
			// level. The two later log calls mark progress through request setup and the response.
			Log.Warn(LogKey, requestBody);
			requestToServer.Method = "GET";
			requestToServer.Headers.Set("Accept-Language","en-US");
			requestToServer.UserAgent = UserAuthentication.UserAgent;
			requestToServer.ContentType = "application/x-www-form-urlencoded";
			requestToServer.CookieContainer = authentication.Cookies;
			Log.Warn(LogKey, "URL Creation Success");
			HttpWebResponse response = (HttpWebResponse)await requestToServer.GetResponseAsync();
			Log.Warn(LogKey, "Get Response Success");
			Stream dataStream = response.GetResponseStream();
			string jsonFile;
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				if (!string.IsNullOrEmpty(fromReader) && fromReader.Contains("{"))
				{
					jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
					return JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
				}
				else
					return null;
			}
		}
                    
		/// <summary>
		/// Sends a GET whose query string carries the platform, an action and both device tokens,
		/// using MainActivity's cookies. Returns null when the status is not 200 or the reply has
		/// no '{'.
		/// </summary>
		public async Task<GeneralResponseResult> recordDeviceToken(string action, string deviceToken, string oldToken, string userNumber)
		{
			string requestBody;
			// Unlike the other methods, these values are inserted without UrlEncode. Each must
			// therefore already be valid in a query string, since a '&' in a token would start a
			// new parameter.
			requestBody = "os=Android&action=" + action + "&deviceToken=" + deviceToken + "&oldToken=" + oldToken + "&userNumber=" + userNumber;
			HttpWebRequest requestToServer = (HttpWebRequest)WebRequest.Create(MobileAppServiceURL + "PushNotificationDeviceTokenRecordHandler.ashx?" + requestBody);
			requestToServer.Method = "GET";
			requestToServer.Headers.Set("Accept-Language","en-US");
			requestToServer.UserAgent = UserAuthentication.UserAgent;
			requestToServer.ContentType = "application/x-www-form-urlencoded";
			requestToServer.CookieContainer = MainActivity.authentication.Cookies;
			HttpWebResponse response = (HttpWebResponse)await requestToServer.GetResponseAsync();
			if (response == null || response.StatusCode != HttpStatusCode.OK)
				return null;
			Stream dataStream = response.GetResponseStream();
			string jsonFile = "";
			using (StreamReader reader = new StreamReader(dataStream))
			{
				string fromReader = await reader.ReadToEndAsync();
				if (fromReader != null && fromReader.Contains("{"))
				{
					jsonFile = fromReader.Substring(fromReader.IndexOf('{'));
					return string.IsNullOrEmpty(jsonFile) ? null : JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
				}
				else
					return null;
			}
		}
	}
}
