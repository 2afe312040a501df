/*
 * Shipping location autocomplete reply: a list of location suggestions, a success flag and an
 * error message.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class ProductListingShippingLocationAutoCompleteHandlerResult
    {
        public List<LocationSuggestion> suggestions;
        public bool success;
        public string errorMessage;
    }
}
