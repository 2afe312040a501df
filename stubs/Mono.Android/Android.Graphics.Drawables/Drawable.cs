// Stand-in for Android.Graphics.Drawables.Drawable: something drawable that keeps its bounds and alpha; draws nothing.
using Android.Graphics;

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		public Rect Bounds { get; set; } = new Rect ();

		public virtual int Alpha { get; set; } = 255;

		public abstract int Opacity { get; }

		public abstract void Draw (Canvas canvas);

		public abstract void SetAlpha (int alpha);

		public abstract void SetColorFilter (ColorFilter colorFilter);

		public void SetBounds (int left, int top, int right, int bottom)
		{
			Bounds = new Rect (left, top, right, bottom);
		}

		/// <summary>Asks for a redraw; nothing is drawn here.</summary>
		public void InvalidateSelf ()
		{
		}
	}
}
