// Stand-in for Android.Graphics.Canvas: keeps its bitmap and save count; draws nothing.
namespace Android.Graphics
{
	public class Canvas : Java.Lang.Object
	{
		readonly Bitmap bitmap;
		int saveCount = 1;

		public Canvas ()
		{
		}

		public Canvas (Bitmap bitmap)
		{
			this.bitmap = bitmap;
		}

		public int Save () => saveCount++;

		public void Restore ()
		{
			if (saveCount <= 1)
				throw new Java.Lang.IllegalStateException ("Underflow in restore");
			saveCount--;
		}

		public void Translate (float dx, float dy)
		{
		}

		public void Scale (float sx, float sy)
		{
		}

		public void DrawARGB (int a, int r, int g, int b)
		{
		}

		public void DrawArc (RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint)
		{
		}

		public void DrawBitmap (Bitmap bitmap, float left, float top, Paint paint)
		{
		}

		public void DrawBitmap (Bitmap bitmap, Rect src, Rect dst, Paint paint)
		{
		}

		public void DrawCircle (float cx, float cy, float radius, Paint paint)
		{
		}

		public void DrawRect (float left, float top, float right, float bottom, Paint paint)
		{
		}

		public void DrawRoundRect (RectF rect, float rx, float ry, Paint paint)
		{
		}

		public void DrawText (string text, float x, float y, Paint paint)
		{
		}
	}
}
