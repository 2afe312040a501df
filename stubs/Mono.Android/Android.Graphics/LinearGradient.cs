// Stand-in for Android.Graphics.LinearGradient: keeps its line, colours and tile mode.
namespace Android.Graphics
{
	public class LinearGradient : Shader
	{
		public LinearGradient (float x0, float y0, float x1, float y1, int color0, int color1, Shader.TileMode tile)
		{
			line = new RectF (x0, y0, x1, y1);
			colors = new[] { color0, color1 };
			this.tile = tile;
		}

		readonly RectF line;
		readonly int[] colors;
		readonly Shader.TileMode tile;
	}
}
