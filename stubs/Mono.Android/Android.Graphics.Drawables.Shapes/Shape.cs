// Stand-in for Android.Graphics.Drawables.Shapes.Shape: the outline a ShapeDrawable draws.
namespace Android.Graphics.Drawables.Shapes
{
	public abstract class Shape : Java.Lang.Object
	{
	}
}
