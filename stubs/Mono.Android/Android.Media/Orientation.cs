// Stand-in for Android.Media.Orientation (ExifInterface.ORIENTATION_* values).
namespace Android.Media
{
	public enum Orientation
	{
		Undefined = 0,
		Normal = 1,
	}
}
