// Stand-in for Android.OS.BuildVersionCodes: Android API levels.
namespace Android.OS
{
	public enum BuildVersionCodes
	{
		JellyBean = 16,
		JellyBeanMr1 = 17,
		Kitkat = 19,
		Lollipop = 21,
		M = 23,
	}
}
