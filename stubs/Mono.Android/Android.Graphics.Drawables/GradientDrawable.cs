// Stand-in for Android.Graphics.Drawables.GradientDrawable: keeps its shape, colour and corner radii; draws nothing.
using Android.Graphics;

namespace Android.Graphics.Drawables
{
	public class GradientDrawable : Drawable
	{
		public ShapeType Shape { get; private set; }
		public Color Color { get; private set; }
		public float[] CornerRadii { get; private set; }

		public void SetShape (ShapeType shape)
		{
			Shape = shape;
		}

		public void SetColor (int argb)
		{
			Color = new Color (argb);
		}

		public void SetCornerRadii (float[] radii)
		{
			CornerRadii = radii;
		}

		public override int Opacity => Color.A == 255 ? -1 : -3;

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
