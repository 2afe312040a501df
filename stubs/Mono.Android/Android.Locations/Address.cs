// Stand-in for Android.Locations.Address: a place with its coordinates.
namespace Android.Locations
{
	public class Address : Java.Lang.Object
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}
}
