// Stand-in for Android.Gms.Gcm.GoogleCloudMessaging: the token scope of GCM.
namespace Android.Gms.Gcm
{
	public class GoogleCloudMessaging : Java.Lang.Object
	{
		public const string InstanceIdScope = "GCM";
	}
}
