// Stand-in for Android.Views.GravityFlags, with Android's values.
namespace Android.Views
{
	[System.Flags]
	public enum GravityFlags
	{
		NoGravity = 0,
		Center = 17,
	}
}
