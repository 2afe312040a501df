// Stand-in for Android.Gms.Common.GoogleApiAvailability: Google Play services are installed and current on this device.
using Android.App;
using Android.Content;

namespace Android.Gms.Common
{
	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability ();

		public int IsGooglePlayServicesAvailable (Context context) => ConnectionResult.Success;

		public bool IsUserResolvableError (int errorCode) => errorCode == ConnectionResult.ServiceMissing
			|| errorCode == ConnectionResult.ServiceVersionUpdateRequired || errorCode == ConnectionResult.ServiceDisabled
			|| errorCode == ConnectionResult.ServiceInvalid;

		/// <summary>A dialog asking the user to install or update Google Play services; null for an error the user cannot resolve.</summary>
		public Dialog GetErrorDialog (Activity activity, int errorCode, int requestCode) => IsUserResolvableError (errorCode)
			? new AlertDialog.Builder (activity).SetMessage ("This app won't run unless you update Google Play services.").Create ()
			: null;
	}
}
