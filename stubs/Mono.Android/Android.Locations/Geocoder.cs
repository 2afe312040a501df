// Stand-in for Android.Locations.Geocoder: the device has no geocoding service, so no name is ever found.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;

namespace Android.Locations
{
	public sealed class Geocoder : Java.Lang.Object
	{
		public Geocoder (Context context)
		{
		}

		public Task<IList<Address>> GetFromLocationNameAsync (string locationName, int maxResults) =>
			Task.FromResult<IList<Address>> (new List<Address> ());
	}
}
