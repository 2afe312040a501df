/*
 * Wraps a set of HTTP endpoints on one backend that together drive a security and registration
 * flow. Each public method builds an HttpWebRequest with the same Accept-Language, user agent and
 * form content type, attaches a CookieContainer so the server session carries across calls, awaits
 * the response and, where it returns data, turns the body into a typed result with
 * Newtonsoft.Json. Bodies are cut at their first '{' before deserializing, so any text ahead of
 * the JSON object is dropped. Some methods use the cookies of the UserAuthentication passed in,
 * while getSecurityQuestionsList, getCountryStateList, getCountryDialingCodeList and
 * webExceptionTest read the static MainActivity.authentication, which must therefore be set before
 * they run.
 */
using System;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Has no fields; all request state lives in the arguments, the shared cookie containers and
    /// the static user agent on UserAuthentication.
    /// </summary>
    public class SecurityFlow
    {
        /// <summary>
        /// Does nothing, so an instance needs no setup of its own before its methods are called.
        /// </summary>
        public SecurityFlow()
        {

        }

        /// <summary>
        /// Posts the user number and discards the response body, so a caller learns of a problem
        /// only through an exception from the request or response calls.
        /// </summary>
        public async Task bankCheckSelection(int userNo, UserAuthentication authentication)
        {
            // The number is form-encoded as a single pair, for example userNo 42 gives the body
            // "userNo=42".
            string requestBody = "userNo=" + WebUtility.UrlEncode(userNo.ToString());
            HttpWebRequest securityAnswerRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/RegistrationFlowBankCheck.ashx");
            //Action Paramers
            securityAnswerRequest.Method = "POST";
            securityAnswerRequest.Headers.Set("Accept-Language", "en-US");
            securityAnswerRequest.UserAgent = UserAuthentication.UserAgent;
            securityAnswerRequest.ContentType = "application/x-www-form-urlencoded";
            // The container both supplies cookies and stores any the server sets in its reply,
            // which is how the session from earlier steps reaches this call and later ones.
            securityAnswerRequest.CookieContainer = authentication.Cookies;
            // The body has to be written in full before GetResponseAsync is awaited, because the
            // request is only sent once the request stream is finished.
            Stream requestStream = await securityAnswerRequest.GetRequestStreamAsync();
            // Disposing the writer flushes the buffered text into the request stream; without the
            // using block the body could be sent short or empty.
            using (StreamWriter requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            requestStream.Close();

            // GetResponseAsync throws a WebException for error statuses such as 4xx or 5xx, so
            // those reach the caller as exceptions rather than as a response.
            HttpWebResponse securityAnswerResponse = (HttpWebResponse)await securityAnswerRequest.GetResponseAsync();
            // Closing the response releases the connection even though nothing is read from it.
            securityAnswerResponse.Close();
        }

        /// <summary>
        /// Fetches the list of questions with a plain GET and returns null when the body holds no
        /// JSON object.
        /// </summary>
        public async Task<SecurityQuestionsHandlerResult> getSecurityQuestionsList()
        {
            HttpWebRequest questionListRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/SecurityQuestions.ashx");
            //Action Paramers
            questionListRequest.Method = "GET";
            questionListRequest.Headers.Set("Accept-Language", "en-US");
            questionListRequest.UserAgent = UserAuthentication.UserAgent;
            questionListRequest.ContentType = "application/x-www-form-urlencoded";
            questionListRequest.CookieContainer = MainActivity.authentication.Cookies;
            HttpWebResponse questionListResponse = (HttpWebResponse)await questionListRequest.GetResponseAsync();
            Stream questionListResponseStream = questionListResponse.GetResponseStream();
            string jsonFile = "";
            using (StreamReader reader = new StreamReader(questionListResponseStream))
            {
                string content = await reader.ReadToEndAsync();
                // Guards the cut: an empty body or one with no '{' leaves jsonFile empty instead
                // of reaching Substring with an index of -1.
                if (!string.IsNullOrEmpty(content) && content.Contains("{"))
                {
                    // Keeps everything from the first brace on, for example "xx{\"a\":1}" becomes
                    // "{\"a\":1}".
                    jsonFile = content.Substring(content.IndexOf('{'));
                }
            }

            // Both the empty body and the body without a brace end here with a null result, so
            // callers must check for null.
            if(string.IsNullOrEmpty(jsonFile))
            {
                return null;
            }

            SecurityQuestionsHandlerResult securityQuestionsHandler = JsonConvert.DeserializeObject<SecurityQuestionsHandlerResult>(jsonFile);

            return securityQuestionsHandler;
        }

        /// <summary>
        /// Posts one answer for one question, tagged with the form code held by the authentication
        /// object.
        /// </summary>
        public async Task<SecurityQuestionAndAnswerHandlerResult> submitSecurityQuestionAnswer(string questionid, string answer, UserAuthentication authentication)
        {
            // Every value is URL-encoded, so for example the answer "blue sky" is sent as
            // "blue+sky", and an '&' or '=' typed by the user cannot split or add a pair.
            string requestBody = "questionID=" + WebUtility.UrlEncode(questionid) + "&answer=" + WebUtility.UrlEncode(answer) + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
            HttpWebRequest securityAnswerRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/SecurityQuestionAndAnswer.ashx");
            //Action Paramers
            securityAnswerRequest.Method = "POST";
            securityAnswerRequest.Headers.Set("Accept-Language", "en-US");
            securityAnswerRequest.UserAgent = UserAuthentication.UserAgent;
            securityAnswerRequest.ContentType = "application/x-www-form-urlencoded";
            securityAnswerRequest.CookieContainer = authentication.Cookies;
            Stream requestStream = await securityAnswerRequest.GetRequestStreamAsync();
            using (StreamWriter requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            requestStream.Close();

            HttpWebResponse securityAnswerResponse = (HttpWebResponse)await securityAnswerRequest.GetResponseAsync();
            // Error statuses already throw inside GetResponseAsync, so this check returns null for
            // a response that arrives with a status other than 200, such as 204.
            if (securityAnswerResponse == null || securityAnswerResponse.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }

            Stream questionListResponseStream = securityAnswerResponse.GetResponseStream();
            string jsonFile = "";
            using (StreamReader reader = new StreamReader(questionListResponseStream))
            {
                string content = await reader.ReadToEndAsync();
                // Same guard as in getSecurityQuestionsList: an empty body or one without '{'
                // leads to a null result rather than an exception.
                if (!string.IsNullOrEmpty(content) && content.Contains("{"))
                {
                    jsonFile = content.Substring(content.IndexOf('{'));
                }
            }

            if (string.IsNullOrEmpty(jsonFile))
            {
                return null;
            }

            SecurityQuestionAndAnswerHandlerResult securityAnswerHandler = JsonConvert.DeserializeObject<SecurityQuestionAndAnswerHandlerResult>(jsonFile);

            return securityAnswerHandler;
        }

        /// <summary>
        /// Fetches the country and state lists with a GET and deserializes the reply.
        /// </summary>
        public async Task<CountryStateListHandlerResult> getCountryStateList()
        {
            HttpWebRequest questionListRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/CountryStateListHandler.ashx");
            //Action Paramers
            questionListRequest.Method = "GET";
            questionListRequest.Headers.Set("Accept-Language", "en-US");
            questionListRequest.UserAgent = UserAuthentication.UserAgent;
            questionListRequest.ContentType = "application/x-www-form-urlencoded";
            questionListRequest.CookieContainer = MainActivity.authentication.Cookies;
            HttpWebResponse questionListResponse = (HttpWebResponse)await questionListRequest.GetResponseAsync();
            Stream questionListResponseStream = questionListResponse.GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(questionListResponseStream))
            {
                string content = await reader.ReadToEndAsync();
                // Unlike the guarded methods, a body with no '{' makes IndexOf return -1,
                // Substring then throws ArgumentOutOfRangeException, and the exception reaches the
                // caller.
                jsonFile = content.Substring(content.IndexOf('{'));	
            }
            CountryStateListHandlerResult CountryStateHandler = JsonConvert.DeserializeObject<CountryStateListHandlerResult>(jsonFile);

            return CountryStateHandler;
        }

        /// <summary>
        /// Posts card and billing details, records the outcome with StatsTracker, and returns the
        /// deserialized result, which is null when the request or read failed.
        /// </summary>
        public async Task<SecurityFlowCreditCardHandlerResult> submitCreditCard(string CCNum, string FirstName, string LastName, string ExpYear, string ExpMonth, string CSC, string BillingAddress, string BillingAddress2, string City, string State, string ZipCode, string Country, UserAuthentication authentication)
        {
             // The twelve fields go in a fixed order, each URL-encoded so spaces, '&' or '=' in
             // names or addresses stay inside their own value.
             string requestBody = "CCNum=" + WebUtility.UrlEncode(CCNum) + "&FirstName=" + WebUtility.UrlEncode(FirstName) + "&LastName=" + WebUtility.UrlEncode(LastName) + "&ExpYear=" + WebUtility.UrlEncode(ExpYear) + "&ExpMonth=" + WebUtility.UrlEncode(ExpMonth) + "&CSC=" + WebUtility.UrlEncode(CSC) + "&BillingAddress=" + WebUtility.UrlEncode(BillingAddress) + "&BillingAddress2=" + WebUtility.UrlEncode(BillingAddress2) + "&City=" + WebUtility.UrlEncode(City) + "&State=" + WebUtility.UrlEncode(State) + "&ZipCode=" + WebUtility.UrlEncode(ZipCode) + "&Country=" + WebUtility.UrlEncode(Country);
            HttpWebRequest questionListRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/SecurityFlowCreditCardHandler.ashx");
            string jsonFile = "";
            // Captured before any network work so StatsTracker receives the start of the whole
            // attempt, whichever branch records the outcome.
            DateTime startTime = DateTime.Now;
            // The try covers writing the body, reading the response and cutting at '{', so a
            // network error, an error status or a body without a brace all land in the catch.
            try
            {
                //Action Paramers
                questionListRequest.Method = "POST";
                questionListRequest.Headers.Set("Accept-Language", "en-US");
                questionListRequest.UserAgent = UserAuthentication.UserAgent;
                questionListRequest.ContentType = "application/x-www-form-urlencoded";
                questionListRequest.CookieContainer = authentication.Cookies;
                Stream requestStream = await questionListRequest.GetRequestStreamAsync();
                using (StreamWriter requestWriter = new StreamWriter(requestStream))
                {
                    await requestWriter.WriteAsync(requestBody);
                }
                requestStream.Close();

                HttpWebResponse questionListResponse = (HttpWebResponse)await questionListRequest.GetResponseAsync();
                Stream questionListResponseStream = questionListResponse.GetResponseStream();
                using (StreamReader reader = new StreamReader(questionListResponseStream))
                {
                    string content = await reader.ReadToEndAsync();
                    jsonFile = content.Substring(content.IndexOf('{'));	
                }
            }
            catch (Exception)
            {
                // After a caught exception jsonFile is still the empty string set above, and
                // execution continues to deserialization instead of rethrowing.
                StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAAPCreditCard, StatsTracker.MobileStatusCode.GenericFailure, startTime);
            }
            // Newtonsoft returns null for an empty string, so the path through the catch reaches
            // the else branch with a null result.
            var result = JsonConvert.DeserializeObject<SecurityFlowCreditCardHandlerResult>(jsonFile);
            // Success is recorded only when a result exists and its success flag is true; a null
            // result or a false flag is recorded as GenericFailure.
            if (result != null && result.success == true)
            {
                StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAAPCreditCard, StatsTracker.MobileStatusCode.Success, startTime);
            }
            else
            {
                StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAAPCreditCard, StatsTracker.MobileStatusCode.GenericFailure, startTime);
            }

            return result;
        }

        /// <summary>
        /// Fetches the country dialing code list with a GET, using the cookies of the static
        /// MainActivity.authentication.
        /// </summary>
        public async Task<CountryDialingCodeHandlerResult> getCountryDialingCodeList()
        {
            HttpWebRequest questionListRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/CountryDialingCodeHandler.ashx");
            //Action Paramers
            questionListRequest.Method = "GET";
            questionListRequest.Headers.Set("Accept-Language", "en-US");
            questionListRequest.UserAgent = UserAuthentication.UserAgent;
            questionListRequest.ContentType = "application/x-www-form-urlencoded";
            questionListRequest.CookieContainer = MainActivity.authentication.Cookies;
            HttpWebResponse questionListResponse = (HttpWebResponse)await questionListRequest.GetResponseAsync();
            Stream questionListResponseStream = questionListResponse.GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(questionListResponseStream))
            {
                string content = await reader.ReadToEndAsync();
                // A reply without '{' throws here and the exception propagates, since nothing in
                // this method catches it.
                jsonFile = content.Substring(content.IndexOf('{'));
            }
            CountryDialingCodeHandlerResult CountryDialingCodeHandler = JsonConvert.DeserializeObject<CountryDialingCodeHandlerResult>(jsonFile);

            return CountryDialingCodeHandler;
        }

        /// <summary>
        /// Sends one phone verification step, where the action string chooses which of the other
        /// arguments are included in the body.
        /// </summary>
        public async Task<PhoneVerificationHandlerResult> validatePhoneNumber(string action, string SecurityToken, string SecurityCode, string MobileCountry, string MobileNumber, UserAuthentication authentication)
        {

            string requestBody;
            // The comparison is exact and case-sensitive: "VerifyMobile" sends country and number,
            // "ResendSecurityCode" sends only the token, and any other action, including null,
            // sends token and code, all with the form code.
            if(action == "VerifyMobile")
            {
                requestBody = "Action=" + WebUtility.UrlEncode(action) + "&MobileCountry=" + WebUtility.UrlEncode(MobileCountry) + "&MobileNumber=" + WebUtility.UrlEncode(MobileNumber) + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
            }
            else if(action == "ResendSecurityCode")
            {
                requestBody = "Action=" + WebUtility.UrlEncode(action) + "&SecurityToken=" + WebUtility.UrlEncode(SecurityToken) + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
            }
            else
            {
                requestBody = "Action=" + WebUtility.UrlEncode(action) + "&SecurityToken=" + WebUtility.UrlEncode(SecurityToken) + "&SecurityCode=" + WebUtility.UrlEncode(SecurityCode) + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
            }
            // All three branches share this endpoint; only the body differs.
            HttpWebRequest questionListRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/PhoneVerificationHandler.ashx");
            //Action Paramers
            questionListRequest.Method = "POST";
            questionListRequest.Headers.Set("Accept-Language", "en-US");
            questionListRequest.UserAgent = UserAuthentication.UserAgent;
            questionListRequest.ContentType = "application/x-www-form-urlencoded";
            questionListRequest.CookieContainer = authentication.Cookies;
            Stream requestStream = await questionListRequest.GetRequestStreamAsync();
            using (StreamWriter requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            requestStream.Close();

            HttpWebResponse questionListResponse = (HttpWebResponse)await questionListRequest.GetResponseAsync();
            Stream questionListResponseStream = questionListResponse.GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(questionListResponseStream))
            {
                string content = await reader.ReadToEndAsync();
                // A body with no '{' throws ArgumentOutOfRangeException here, and the exception
                // reaches the caller.
                jsonFile = content.Substring(content.IndexOf('{'));
            }
            PhoneVerificationHandlerResult phoneVerificationHandler = JsonConvert.DeserializeObject<PhoneVerificationHandlerResult>(jsonFile);

            return phoneVerificationHandler;
        }

        /// <summary>
        /// Reads the server's record of progress through the flow for the form code held by the
        /// authentication object.
        /// </summary>
        public async Task<SecurityProgressResult> getSecurityProgress(UserAuthentication authentication)
        {
            // The form code travels in the query string because this is a GET without a body; it
            // is URL-encoded so it stays one query value.
            String parameters = "formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
            HttpWebRequest questionListRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/SecurityProgress.ashx?" + parameters);
            //Action Paramers
            questionListRequest.Method = "GET";
            questionListRequest.Headers.Set("Accept-Language", "en-US");
            questionListRequest.UserAgent = UserAuthentication.UserAgent;
            questionListRequest.ContentType = "application/x-www-form-urlencoded";
            questionListRequest.CookieContainer = authentication.Cookies;

            HttpWebResponse questionListResponse = (HttpWebResponse)await questionListRequest.GetResponseAsync();
            Stream questionListResponseStream = questionListResponse.GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(questionListResponseStream))
            {
                string content = await reader.ReadToEndAsync();
                // A reply without '{' throws here rather than returning null.
                jsonFile = content.Substring(content.IndexOf('{'));	
            }
            SecurityProgressResult securitProgressResult = JsonConvert.DeserializeObject<SecurityProgressResult>(jsonFile);

            return securitProgressResult;
        }

        /// <summary>
        /// Requests the data for the PayPal step with a GET and returns the deserialized reply.
        /// </summary>
        public async Task<SecurityFlowPayPalResult> getPayPalUrl(UserAuthentication authentication)
        {
            HttpWebRequest payPalRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/SecurityFlowPayPal.ashx");
            //Action Paramers
            payPalRequest.Method = "GET";
            payPalRequest.Headers.Set("Accept-Language", "en-US");
            payPalRequest.UserAgent = UserAuthentication.UserAgent;
            payPalRequest.ContentType = "application/x-www-form-urlencoded";
            payPalRequest.CookieContainer = authentication.Cookies;
            HttpWebResponse payPalResponse = (HttpWebResponse)await payPalRequest.GetResponseAsync();
            Stream payPalResponseStream = payPalResponse.GetResponseStream();
            string jsonFile;
            using (StreamReader reader = new StreamReader(payPalResponseStream))
            {
                string content = await reader.ReadToEndAsync();
                // As in the other unguarded methods, a reply with no '{' throws and the exception
                // propagates.
                jsonFile = content.Substring(content.IndexOf('{'));	
            }
            SecurityFlowPayPalResult payPalResult = JsonConvert.DeserializeObject<SecurityFlowPayPalResult>(jsonFile);

            return payPalResult;
        }

        /// <summary>
        /// Asks the server for the PayPal outcome and records it with StatsTracker under the PayPal
        /// feature, in the same way submitCreditCard does for cards.
        /// </summary>
        public async Task<SecurityPayPalCheckResult> checkPayPal(UserAuthentication authentication)
        {
            string jsonFile = "";
            DateTime startTime = DateTime.Now;
            try
            {
                // Creating the request inside the try means failures while setting it up are
                // caught as well, not only network errors.
                HttpWebRequest payPalCheckRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/SecurityPayPalCheck.ashx");
                //Action Paramers
                payPalCheckRequest.Method = "GET";
                payPalCheckRequest.Headers.Set("Accept-Language", "en-US");
                payPalCheckRequest.UserAgent = UserAuthentication.UserAgent;
                payPalCheckRequest.ContentType = "application/x-www-form-urlencoded";
                payPalCheckRequest.CookieContainer = authentication.Cookies;
                HttpWebResponse payPalCheckResponse = (HttpWebResponse)await payPalCheckRequest.GetResponseAsync();
                Stream payPalCheckResponseStream = payPalCheckResponse.GetResponseStream();
                using (StreamReader reader = new StreamReader(payPalCheckResponseStream))
                {
                    string content = await reader.ReadToEndAsync();
                    jsonFile = content.Substring(content.IndexOf('{'));	
                }
            }
            catch (Exception ex)
            {
                // Writes the exception message to the Android debug log under the tag "Exception"
                // before the failure is recorded.
                Android.Util.Log.Debug("Exception", ex.Message);
                StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAAPPaypal, StatsTracker.MobileStatusCode.GenericFailure, startTime);
            }
            // After a caught exception jsonFile is still empty, so deserialization yields null and
            // the else branch runs.
            var result = JsonConvert.DeserializeObject<SecurityPayPalCheckResult>(jsonFile);
            // Only a non-null result whose success flag is true is recorded as Success; every
            // other outcome is recorded as GenericFailure.
            if (result != null && result.success == true)
            {
                StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAAPPaypal, StatsTracker.MobileStatusCode.Success, startTime);
            }
            else
            {
                StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileAAPPaypal, StatsTracker.MobileStatusCode.GenericFailure, startTime);
            }

            return result;
        }

        /// <summary>
        /// Posts the two numbers to a test endpoint and discards the reply, so the only outcome a
        /// caller sees is normal completion or an exception.
        /// </summary>
        public async Task webExceptionTest(int errorCode, int delayTime)
        {
            // Each number is sent as its decimal string, for example errorCode 404 and delayTime 0
            // give "errorCode=404&delayTime=0".
            string requestBody = "errorCode=" + WebUtility.UrlEncode(errorCode.ToString()) + "&delayTime=" + WebUtility.UrlEncode(delayTime.ToString());
            HttpWebRequest securityAnswerRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/WebExceptionTestHandler.ashx");
            //Action Paramers
            securityAnswerRequest.Method = "POST";
            securityAnswerRequest.Headers.Set("Accept-Language", "en-US");
            securityAnswerRequest.UserAgent = UserAuthentication.UserAgent;
            securityAnswerRequest.ContentType = "application/x-www-form-urlencoded";
            securityAnswerRequest.CookieContainer = MainActivity.authentication.Cookies;
            Stream requestStream = await securityAnswerRequest.GetRequestStreamAsync();
            using (StreamWriter requestWriter = new StreamWriter(requestStream))
            {
                await requestWriter.WriteAsync(requestBody);
            }
            requestStream.Close();

            // Error statuses surface here as WebException, which this method does not catch.
            HttpWebResponse securityAnswerResponse = (HttpWebResponse)await securityAnswerRequest.GetResponseAsync();
            // Closing the response releases the connection without reading the body.
            securityAnswerResponse.Close();

        }

        /// <summary>
        /// Asks the backend for the status of an Android app version and returns a
        /// GeneralResponseResult.
        /// </summary>
        public async Task<GeneralResponseResult> checkAppVersionStatus(string appVersion, UserAuthentication authentication)
        {
            // The version string is appended as given, so "1.2.3" gives
            // "os=Android&appVersion=1.2.3"; the operating system is always sent as Android.
            string parameters = "os=Android&appVersion=" + appVersion;

            try{
                HttpWebRequest appVersionRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.backend.example/MobileAppServices/AppVersionStatusCheckHandler.ashx?" + parameters);
                //Action Paramers
                appVersionRequest.Method = "GET";
                appVersionRequest.Headers.Set("Accept-Language", "en-US");
                appVersionRequest.UserAgent = UserAuthentication.UserAgent;
                appVersionRequest.ContentType = "application/x-www-form-urlencoded";
                appVersionRequest.CookieContainer = authentication.Cookies;

                HttpWebResponse appVersionResponse = (HttpWebResponse)await appVersionRequest.GetResponseAsync();
                Stream appVersionStream = appVersionResponse.GetResponseStream();
                string jsonFile;
                using (StreamReader reader = new StreamReader(appVersionStream))
                {
                    string content = await reader.ReadToEndAsync();
                    // A reply without '{' throws here, and the catch below turns that into the
                    // fallback result.
                    jsonFile = content.Substring(content.IndexOf('{'));	
                }
                GeneralResponseResult versionStatusResult = JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);

                return versionStatusResult;
            }catch(Exception)
            {
                GeneralResponseResult versionStatusResult = new GeneralResponseResult();
                // The fallback sets Success to true, so a caller receives a successful result
                // whenever the check itself could not be completed.
                versionStatusResult.Success = true;
                return versionStatusResult;
            }
        }
    }
}
