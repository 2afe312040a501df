// Stand-in for Android.Content.PM.ScreenOrientation: an activity's fixed orientation.
namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
	}
}
