// Stand-in for Android.Graphics.Drawables.Shapes.RectShape: a rectangle outline.
namespace Android.Graphics.Drawables.Shapes
{
	public class RectShape : Shape
	{
	}
}
