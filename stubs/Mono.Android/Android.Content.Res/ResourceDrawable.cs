// Stand-in for the drawable Resources.GetDrawable gives: it stands for a drawable resource by id (no image files here) and draws nothing.
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Content.Res
{
	internal sealed class ResourceDrawable : Drawable
	{
		internal ResourceDrawable (int id)
		{
			ResourceId = id;
		}

		internal int ResourceId { get; }

		public override int Opacity => -3;

		public override void Draw (Canvas canvas)
		{
		}

		public override void SetAlpha (int alpha) => Alpha = alpha;

		public override void SetColorFilter (ColorFilter colorFilter)
		{
		}
	}
}
