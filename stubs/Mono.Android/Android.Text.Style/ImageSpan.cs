// Stand-in for Android.Text.Style.ImageSpan: an image in place of its range of text.
using Android.Graphics;

namespace Android.Text.Style
{
	public class ImageSpan : Java.Lang.Object
	{
		public ImageSpan (Bitmap b, SpanAlign verticalAlignment)
		{
			Bitmap = b;
			VerticalAlignment = verticalAlignment;
		}

		internal Bitmap Bitmap { get; }
		public SpanAlign VerticalAlignment { get; }
	}
}
