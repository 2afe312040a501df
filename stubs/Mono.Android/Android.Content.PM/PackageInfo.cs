// Stand-in for Android.Content.PM.PackageInfo: the installed app's package name and version.
namespace Android.Content.PM
{
	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public int VersionCode { get; set; }
		public string VersionName { get; set; }
	}
}
