/*
 * Holds a single URL string, responsiveCreateListingURL.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class MobileListingResponseHandler
    {
        public string responsiveCreateListingURL;
    }
}
