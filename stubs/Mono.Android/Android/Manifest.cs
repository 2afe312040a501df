// Stand-in for Android.Manifest: the names of Android's permissions.
namespace Android
{
	public sealed class Manifest : Java.Lang.Object
	{
		public static class Permission
		{
			public const string Camera = "android.permission.CAMERA";
			public const string ReadContacts = "android.permission.READ_CONTACTS";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string SendSms = "android.permission.SEND_SMS";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}
