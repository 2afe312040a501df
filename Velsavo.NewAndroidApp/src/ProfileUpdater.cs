/*
 * Uploads a new profile or cover photo as multipart form data and records the app's
 * push-notification permission with the server. Each call uses the session cookies and form code
 * from the caller's UserAuthentication. Both uploads build the same body: a formCode text part and
 * a JPEG file part. They differ in their endpoint, and only the profile upload catches exceptions
 * and reports the outcome with its timing to StatsTracker. Every method cuts the reply from its
 * first '{' before deserializing, and returns null in some failure cases.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading;
using System.Net.Http.Headers;

namespace Velsavo.NewAndroidApp
{
    public class ProfileUpdater
    {
        /// <summary>
        /// Returns the parsed reply, or null if the upload fails or the body has no '{'. It always
        /// reports success or failure to StatsTracker, except when the reply lacks a '{'.
        /// </summary>
        public async Task<ProfilePhotoUploadHandlerResult> ChangeProfilePhoto(Stream photo, UserAuthentication authentication)
        {
            string jsonFile = "";
            // Taken before any network work, so the time reported to StatsTracker covers the whole
            // upload.
            DateTime startTime = System.DateTime.Now;

            try
            {
                // The same boundary is handed to MultipartFormDataContent and written into the
                // request's Content-Type, so the server can split the parts. Ticks in hex make it
                // differ from call to call.
                var boundary = "----------" + DateTime.Now.Ticks.ToString("x");
                var mfdc = new MultipartFormDataContent(boundary);

                var stringContent = new StringContent(authentication.FormCodeProperty);
                // Removes the text/plain header that StringContent adds, so the formCode part is
                // sent as a bare form field.
                stringContent.Headers.ContentType = null;
                // The field name is passed already quoted, and goes into the part's
                // Content-Disposition as written.
                mfdc.Add(stringContent, "\"formCode\"");

                var fileStreamContent = new StreamContent(photo);

                var contentDispositionHeaderValue = new ContentDispositionHeaderValue("form-data");
                contentDispositionHeaderValue.Name = "\"photoFile\"";
                // Every upload is sent under this fixed file name, whatever the source of the
                // stream.
                contentDispositionHeaderValue.FileName = "\"FeedStoryPhotoCutoff\"";
                fileStreamContent.Headers.ContentDisposition = contentDispositionHeaderValue;
                fileStreamContent.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");
                mfdc.Add(fileStreamContent);

                HttpWebRequest postRequest = (HttpWebRequest)HttpWebRequest.Create("https://app-service.example" + "/MobileAppServices/ProfilePhotoUpload.ashx");
                postRequest.Method = "POST";
                postRequest.Headers.Set("Accept-Language", "en-US");
                postRequest.UserAgent = UserAuthentication.UserAgent;
                postRequest.ContentType = "multipart/form-data; boundary=" + boundary;
                postRequest.CookieContainer = authentication.Cookies;
                // HttpWebRequest needs the whole body written and its stream closed before the
                // response is requested, which is why these steps run in this order.
                System.IO.Stream requestStream = await postRequest.GetRequestStreamAsync();
                await mfdc.CopyToAsync(requestStream);

                requestStream.Close();

                var getPostResponse = postRequest.GetResponseAsync();
                CancellationTokenSource tokenSource = new CancellationTokenSource();
                CancellationToken token = tokenSource.Token;

                var tmpWebResponse = (HttpWebResponse)await getPostResponse;

                tokenSource.Cancel();

                var responseStream = tmpWebResponse.GetResponseStream();

                using (StreamReader reader = new StreamReader(responseStream))
                {
                    string responseData = await reader.ReadToEndAsync();
                    
                    try
                    {
                        // A reply with no '{' makes Substring throw. That returns null straight
                        // from here, skipping the stats calls below.
                        jsonFile = responseData.Substring(responseData.IndexOf('{'));
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            catch (Exception)
            {
                //secondary procedure that is not related to response error, no issue if this procedure goes wrong...
                StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileProfilePhotoUpload, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
            }

            // After a caught exception jsonFile is still empty, and Newtonsoft returns null for
            // empty input. In that case the failure branch below records it.
            var jsonResult = JsonConvert.DeserializeObject<ProfilePhotoUploadHandlerResult>(jsonFile);

            // The upload counts as a success only when the server's reply parses and its success
            // flag is true.
            if(jsonResult != null && jsonResult.success)
            {
                StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileProfilePhotoUpload, StatsTracker.MobileStatusCode.Success, startTime,"");
            }
            else
            {
                StatsTracker.TrackFeatureQuality(StatsTracker.FeatureQualityFeature.MobileProfilePhotoUpload, StatsTracker.MobileStatusCode.GenericFailure, startTime, "");
            }

            return jsonResult;
        }

        /// <summary>
        /// Builds and sends the same multipart body as ChangeProfilePhoto, but to the cover-photo
        /// endpoint. It has no outer try, so network errors and bad JSON reach the caller, and it
        /// reports nothing to StatsTracker.
        /// </summary>
        public async Task<CoverPhotoUploadHandlerResult> ChangeCoverPhoto(Stream photo, UserAuthentication authentication)
        {
            var boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            var mfdc = new MultipartFormDataContent(boundary);

            var stringContent = new StringContent(authentication.FormCodeProperty);
            stringContent.Headers.ContentType = null;
            mfdc.Add(stringContent, "\"formCode\"");

            var fileStreamContent = new StreamContent(photo);

            var contentDispositionHeaderValue = new ContentDispositionHeaderValue("form-data");
            contentDispositionHeaderValue.Name = "\"photoFile\"";
            contentDispositionHeaderValue.FileName = "\"FeedStoryPhotoCutoff\"";
            fileStreamContent.Headers.ContentDisposition = contentDispositionHeaderValue;
            fileStreamContent.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");
            mfdc.Add(fileStreamContent);

            HttpWebRequest postRequest = (HttpWebRequest)HttpWebRequest.Create("https://app-service.example" + "/MobileAppServices/CoverPhotoUpload.ashx");
            postRequest.Method = "POST";
            postRequest.Headers.Set("Accept-Language", "en-US");
            postRequest.UserAgent = UserAuthentication.UserAgent;
            postRequest.ContentType = "multipart/form-data; boundary=" + boundary;
            postRequest.CookieContainer = authentication.Cookies;
            System.IO.Stream requestStream = await postRequest.GetRequestStreamAsync();
            await mfdc.CopyToAsync(requestStream);
            
            requestStream.Close();

            var getPostResponse = postRequest.GetResponseAsync();
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            CancellationToken token = tokenSource.Token;

            var tmpWebResponse = (HttpWebResponse)await getPostResponse;

            tokenSource.Cancel();

            var responseStream = tmpWebResponse.GetResponseStream();

            string jsonFile = "";

            using (StreamReader reader = new StreamReader(responseStream))
            {
                string responseData = await reader.ReadToEndAsync();

                try
                {
                    // Returns null when the body contains no '{', the same as the profile upload.
                    jsonFile = responseData.Substring(responseData.IndexOf('{'));
                }
                catch
                {
                    return null;
                }
            }

            var jsonResult = JsonConvert.DeserializeObject<CoverPhotoUploadHandlerResult>(jsonFile);

            return jsonResult;
        }

        /// <summary>
        /// Tells the server whether push notifications are allowed on an Android device. It returns
        /// null when the reply holds no JSON object.
        /// </summary>
        public async Task<GeneralResponseResult> SendPushNotificationStatusRecord(bool allow, string deviceID, string appVersion, string deviceToken
            , UserAuthentication authentication)
        {
            // bool.ToString gives "True" or "False", so allow=true with deviceID "d1" and
            // appVersion "2" yields
            // "os=Android&status=True&deviceID=d1&appVersion=2&deviceToken=...". Only the token is
            // URL-encoded.
            var _params = "os=Android&status=" + allow.ToString()
                            + "&deviceID=" + deviceID
                            + "&appVersion=" + appVersion
                            + "&deviceToken=" + WebUtility.UrlEncode(deviceToken);

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://app-service.example" + "/MobileAppServices/PushNotificationStatusRecordHandler.ashx?" + _params);
            request.Method = "GET";

            request.Headers.Set("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = authentication.Cookies;

            var response = (HttpWebResponse)await request.GetResponseAsync();

            // Read the response into a Stream object.
            Stream responseStream = response.GetResponseStream();
            string jsonFile = "";

            using (StreamReader reader = new StreamReader(responseStream))
            {
                string responseData = await reader.ReadToEndAsync();
                // Unlike the other methods, this one checks for a '{' first, so an empty or
                // non-JSON body leaves jsonFile empty instead of throwing.
                if(!string.IsNullOrEmpty(responseData) && responseData.Contains("{"))
                {
                    jsonFile = responseData.Substring(responseData.IndexOf('{')); 
                }
               
            }

            if (!string.IsNullOrEmpty(jsonFile))
            {
                return JsonConvert.DeserializeObject<GeneralResponseResult>(jsonFile);
            }
            else return null;
        }
    }
}
