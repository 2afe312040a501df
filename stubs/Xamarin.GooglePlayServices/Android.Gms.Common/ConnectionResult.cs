// Stand-in for Android.Gms.Common.ConnectionResult: the result codes of Google Play services.
namespace Android.Gms.Common
{
	public class ConnectionResult : Java.Lang.Object
	{
		public const int Success = 0;
		public const int ServiceMissing = 1;
		public const int ServiceVersionUpdateRequired = 2;
		public const int ServiceDisabled = 3;
		public const int ServiceInvalid = 9;
	}
}
