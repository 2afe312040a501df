// Stand-in for Android.Graphics.Drawables.BitmapDrawable: a drawable of a bitmap (none when made empty); draws nothing.
using Android.Graphics;

namespace Android.Graphics.Drawables
{
	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable ()
		{
		}

		public Bitmap Bitmap { get; }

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
