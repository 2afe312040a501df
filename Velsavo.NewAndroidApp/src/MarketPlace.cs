/*
 * Wraps the app server's marketplace and seller-rating endpoints. Each method sends one GET
 * request carrying the caller's session cookies and returns the JSON reply as a result object.
 * Every method follows the same steps: build a query string, set fixed headers and the user agent
 * from UserAuthentication, await the response, cut the body from its first '{', and deserialize it
 * with Newtonsoft.Json. The class keeps no state, so calls may run in any order. Only the shared
 * CookieContainer in the passed UserAuthentication links one call to the next.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.IO;
using Newtonsoft.Json;
using System.Net.Http;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of calls, including concurrent ones.
    /// </summary>
    public class MarketPlace
    {
        public MarketPlace()
        {
        }

        /// <summary>
        /// Fetches the first page of listings for a user and category. The item page and seller
        /// calls below fetch their own results, and paging is done with getMoreItems and
        /// getMoreFeedbacks.
        /// </summary>
        public async Task<MarketPlaceHandlerResult> getItemList(int pageSize, int userNo, string category,UserAuthentication authentication)
        {
            // Values go in without URL encoding, so pageSize 20, userNo 7 and category "books"
            // yield "pageSize=20&user=7&category=books".
            var _params = "pageSize=" + pageSize
                + "&user=" + userNo
                + "&category=" + category;

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://app-service.example/MobileAppServices/MarketPlaceHandler.ashx" + "?" + _params);
            request.Method = "GET";

            request.Headers.Set("Accept-Language", "en-US");
            request.UserAgent = UserAuthentication.UserAgent;
            // The request is a GET with no body, so this content type describes no payload.
            request.ContentType = "application/x-www-form-urlencoded";
            // HttpWebRequest stores cookies from the response back into this container, so a
            // cookie the server refreshes is carried by the next call that uses the same
            // UserAuthentication.
            request.CookieContainer = authentication.Cookies;

            // HttpWebRequest throws WebException for error status codes and network failures.
            // Nothing here catches it, so it reaches the caller.
            var response = (HttpWebResponse)await request.GetResponseAsync();

            // Read the response into a Stream object.
            Stream responseStream = response.GetResponseStream();
            string jsonFile = "";

            using (StreamReader reader = new StreamReader(responseStream))
            {
                string responseData = await reader.ReadToEndAsync();
                // Drops anything before the first '{', so a body of "xx{\"a\":1}" becomes
                // "{\"a\":1}". If the body has no '{', IndexOf returns -1 and Substring throws
                // ArgumentOutOfRangeException.
                jsonFile = responseData.Substring(responseData.IndexOf('{'));
            }

            // By default Newtonsoft ignores JSON members that the result type does not declare,
            // and leaves unmatched properties at their defaults.
            var jsonResult = JsonConvert.DeserializeObject<MarketPlaceHandlerResult>(jsonFile);

            return jsonResult;
        }

        /// <summary>
        /// Loads a further page of listings. The url is appended straight after the host name, so
        /// it must begin with "/" and already carry its own query string.
        /// </summary>
        public async Task<MarketPlaceHandlerResult> getMoreItems(string url,UserAuthentication authentication)
        {
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://app-service.example" + url);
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
                jsonFile = responseData.Substring(responseData.IndexOf('{'));
            }

            var jsonResult = JsonConvert.DeserializeObject<MarketPlaceHandlerResult>(jsonFile);

            return jsonResult;
        }

        /// <summary>
        /// Fetches one listing's details. It uses the same handler as buyAnItem and bidAnItem, but
        /// omits their purchase flag.
        /// </summary>
        public async Task<MarketPlaceItemHandlerResult> getItemInfo(string listing,UserAuthentication authentication)
        {
            // Each value is URL-encoded, and the form code from the session goes with the request
            // alongside the cookies.
            var _params = "listing=" + WebUtility.UrlEncode(listing)
                + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://app-service.example" + "/MobileAppServices/MarketPlaceItemHandler.ashx?" + _params);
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
                jsonFile = responseData.Substring(responseData.IndexOf('{'));
            }

            var jsonResult = JsonConvert.DeserializeObject<MarketPlaceItemHandlerResult>(jsonFile);

            return jsonResult;
        }

        /// <summary>
        /// Asks the item handler to buy a listing. It reuses getItemInfo's endpoint and adds
        /// purchase=1 along with the price and version the caller last saw.
        /// </summary>
        public async Task<MarketPlaceItemHandlerResult> buyAnItem(string listing,
            string price, string PreviousVersionCode, string isPublic, string fbreferrer,UserAuthentication authentication)
        {
            // Here price is sent under the name PreviousPrice. A null argument is encoded by
            // WebUtility.UrlEncode as null, which concatenates as an empty value.
            var _params = "listing=" + WebUtility.UrlEncode(listing)
                + "&purchase=" + WebUtility.UrlEncode("1")
                + "&PreviousPrice=" + WebUtility.UrlEncode(price)
                + "&public=" + WebUtility.UrlEncode(isPublic)
                + "&PreviousVersionCode=" + WebUtility.UrlEncode(PreviousVersionCode)
                + "&fbreferrer=" + WebUtility.UrlEncode(fbreferrer)
                + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://app-service.example" + "/MobileAppServices/MarketPlaceItemHandler.ashx?" + _params);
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
                jsonFile = responseData.Substring(responseData.IndexOf('{'));
            }

            var jsonResult = JsonConvert.DeserializeObject<MarketPlaceItemHandlerResult>(jsonFile);

            return jsonResult;
        }

        /// <summary>
        /// Places a bid through the same handler and flag as buyAnItem. It sends an auction value
        /// instead of the public flag and version code.
        /// </summary>
        public async Task<MarketPlaceItemHandlerResult> bidAnItem(string listing,
            string price, string auction, string fbreferrer, UserAuthentication authentication)
        {
            var _params = "listing=" + WebUtility.UrlEncode(listing)
                + "&purchase=" + WebUtility.UrlEncode("1")
                + "&PreviousPrice=" + WebUtility.UrlEncode(price)
                + "&auction=" + WebUtility.UrlEncode(auction)
                + "&fbreferrer=" + WebUtility.UrlEncode(fbreferrer)
                + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://app-service.example" + "/MobileAppServices/MarketPlaceItemHandler.ashx?" + _params);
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
                jsonFile = responseData.Substring(responseData.IndexOf('{'));
            }

            var jsonResult = JsonConvert.DeserializeObject<MarketPlaceItemHandlerResult>(jsonFile);

            return jsonResult;
        }

        /// <summary>
        /// Fetches a seller's rating data for a user number given as a string.
        /// </summary>
        public async Task<SellerRatingHandlerResult> getSellerInfo(string userno
            ,UserAuthentication authentication)
        {
            var _params = "user=" + WebUtility.UrlEncode(userno)
                + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://app-service.example" + "/MobileAppServices/SellerRatingHandler.ashx?" + _params);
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
                jsonFile = responseData.Substring(responseData.IndexOf('{'));
            }

            var jsonResult = JsonConvert.DeserializeObject<SellerRatingHandlerResult>(jsonFile);

            return jsonResult;
        }

        /// <summary>
        /// Loads more seller feedback. The url is appended directly after
        /// "SellerRatingHandler.ashx", so it must start with "?" and its query.
        /// </summary>
        public async Task<SellerRatingHandlerResult> getMoreFeedbacks(string url
            , UserAuthentication authentication)
        {
            // For a url of "?user=5&page=2" the request goes to
            // ".../SellerRatingHandler.ashx?user=5&page=2&formCode=<encoded code>".
            var _params = url + "&formCode=" + WebUtility.UrlEncode(authentication.FormCodeProperty);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://app-service.example" + "/MobileAppServices/SellerRatingHandler.ashx" + _params);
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
                jsonFile = responseData.Substring(responseData.IndexOf('{'));
            }

            var jsonResult = JsonConvert.DeserializeObject<SellerRatingHandlerResult>(jsonFile);

            return jsonResult;
        }
    }
}
