/*
 * Standalone result with a success flag, error text and listing id, not built on the base response
 * class.
 */
using System;

namespace Velsavo.NewAndroidApp
{

	[Serializable]
	public class ProductListingHandlerResult
	{
		public bool success;
		public string errorMessage;
		public int listingID;
	}
}
