// Stand-in for Android.Support.V4.Content.ContextCompat: a context's drawables and colours by resource id.
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		public static Drawable GetDrawable (Context context, int id) => context.Resources.GetDrawable (id);

		public static int GetColor (Context context, int id) => context.Resources.GetColor (id).ToArgb ();
	}
}
