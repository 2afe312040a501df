// Stand-in for Android.Widget.ToastLength, with Android's values.
namespace Android.Widget
{
	public enum ToastLength
	{
		Short = 0,
		Long = 1,
	}
}
