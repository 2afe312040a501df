// Stand-in for Android.Graphics.Drawables.ShapeDrawable: a shape with the Paint it is drawn with; draws nothing.
using Android.Graphics;
using Android.Graphics.Drawables.Shapes;

namespace Android.Graphics.Drawables
{
	public class ShapeDrawable : Drawable
	{
		public ShapeDrawable (Shape s)
		{
			Shape = s;
		}

		public Shape Shape { get; set; }
		public Paint Paint { get; } = new Paint ();

		public override int Opacity => -3;

		public override void Draw (Canvas canvas)
		{
		}

		public override void SetAlpha (int alpha)
		{
			Alpha = alpha;
		}

		public override void SetColorFilter (ColorFilter colorFilter)
		{
		}
	}
}
