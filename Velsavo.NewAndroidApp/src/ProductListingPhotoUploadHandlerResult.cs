/*
 * Photo upload reply: success and error text, URL, width and height templates as strings, and the
 * storage location.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
    public class ProductListingPhotoUploadHandlerResult
    {
        public bool success;
        public string errorMessage;

        public string urlTemplate;
        public string widthTemplate;
        public string heightTemplate;
        public string storageLocation;
    }
}
