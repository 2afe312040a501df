// Stand-in for Android.Content.PM.PackageInfoFlags: what a package query returns.
namespace Android.Content.PM
{
	[System.Flags]
	public enum PackageInfoFlags
	{
		MatchDefaultOnly = 65536,
	}
}
