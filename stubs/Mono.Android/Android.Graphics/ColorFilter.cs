// Stand-in for Android.Graphics.ColorFilter: a filter a Drawable or Paint applies to colours.
namespace Android.Graphics
{
	public class ColorFilter : Java.Lang.Object
	{
	}
}
