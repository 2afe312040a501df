// Stand-in for Android.Widget.Orientation, with Android's values.
namespace Android.Widget
{
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1,
	}
}
