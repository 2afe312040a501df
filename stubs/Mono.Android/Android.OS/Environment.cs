// Stand-in for Android.OS.Environment: the shared storage folders, kept in the device's data folder (under storage/emulated/0, as on a phone).
using Android.App;

namespace Android.OS
{
	public class Environment : Java.Lang.Object
	{
		public const string DirectoryPictures = "Pictures";

		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File (System.IO.Path.Combine (Device.DataDir, "storage", "emulated", "0"));

		public static Java.IO.File GetExternalStoragePublicDirectory (string type) => new Java.IO.File (ExternalStorageDirectory, type);
	}
}
