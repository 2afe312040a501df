/*
 * Base response result plus latitude and longitude as doubles, an address and a country.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	public class TrustFlowLocationHandlerResult : GeneralResponseResult
	{
		public Double Latitude;
		public Double Longitude;
		public string Address;
		public string Country;
	}
}
