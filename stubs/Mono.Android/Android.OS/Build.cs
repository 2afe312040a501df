// Stand-in for Android.OS.Build: the device stand-in's make, model and Android version.
namespace Android.OS
{
	public class Build : Java.Lang.Object
	{
		public static string Manufacturer => "Stand-in";
		public static string Model => "Device stand-in";
		public static string Serial => "STANDIN0001";

		public class VERSION : Java.Lang.Object
		{
			public static BuildVersionCodes SdkInt => BuildVersionCodes.M;
		}
	}
}
