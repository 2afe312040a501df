// Stand-in for Android.Graphics.Bitmap: keeps its size, config and ARGB pixels; crops, scales, rotates and writes PNG/JPEG.
using System;
using System.IO;

namespace Android.Graphics
{
	public sealed class Bitmap : Java.Lang.Object
	{
		public enum Config
		{
			Alpha8,
			Rgb565,
			Argb4444,
			Argb8888,
		}

		public enum CompressFormat
		{
			Jpeg,
			Png,
		}

		int[] pixels;
		readonly Config config;

		internal Bitmap (int width, int height, Config config, int[] pixels, bool mutable)
		{
			if (width <= 0 || height <= 0)
				throw new ArgumentException ("width and height must be > 0");
			Width = width;
			Height = height;
			this.config = config;
			this.pixels = pixels;
			IsMutable = mutable;
		}

		public int Width { get; }
		public int Height { get; }
		public bool IsMutable { get; }
		public bool IsRecycled => pixels == null;

		public Config GetConfig () => config;

		public void Recycle ()
		{
			pixels = null;
		}

		int[] Pixels => pixels ?? throw new Java.Lang.IllegalStateException ("Can't use a recycled bitmap");

		public static Bitmap CreateBitmap (int width, int height, Config config) =>
			new Bitmap (width, height, config, new int[width * height], true);

		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height) =>
			CreateBitmap (source, x, y, width, height, null, false);

		/// <summary>The part of source, turned by the matrix's rotation; an untouched immutable source comes back as is.</summary>
		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > source.Width || y + height > source.Height)
				throw new ArgumentException ("x, y, width, height must lie within the bitmap");
			if (!source.IsMutable && x == 0 && y == 0 && width == source.Width && height == source.Height && (m == null || m.IsIdentity))
				return source;
			var part = new int[width * height];
			for (int row = 0; row < height; row++)
				Array.Copy (source.Pixels, (y + row) * source.Width + x, part, row * width, width);
			if (m == null || m.IsIdentity)
				return new Bitmap (width, height, source.config, part, false);
			double rad = m.Rotation * Math.PI / 180, cos = Math.Round (Math.Cos (rad), 12), sin = Math.Round (Math.Sin (rad), 12);
			int w2 = (int) Math.Round (Math.Abs (width * cos) + Math.Abs (height * sin));
			int h2 = (int) Math.Round (Math.Abs (width * sin) + Math.Abs (height * cos));
			var turned = new int[w2 * h2];
			for (int ty = 0; ty < h2; ty++)
				for (int tx = 0; tx < w2; tx++) {
					double dx = tx + 0.5 - w2 / 2.0, dy = ty + 0.5 - h2 / 2.0;
					int sx = (int) Math.Floor (dx * cos + dy * sin + width / 2.0), sy = (int) Math.Floor (-dx * sin + dy * cos + height / 2.0);
					if (sx >= 0 && sy >= 0 && sx < width && sy < height)
						turned [ty * w2 + tx] = part [sy * width + sx];
				}
			return new Bitmap (w2, h2, source.config, turned, false);
		}

		public static Bitmap CreateScaledBitmap (Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			if (!src.IsMutable && dstWidth == src.Width && dstHeight == src.Height)
				return src;
			var scaled = new int[Math.Max (0, dstWidth * dstHeight)];
			for (int y = 0; y < dstHeight; y++)
				for (int x = 0; x < dstWidth; x++)
					scaled [y * dstWidth + x] = src.Pixels [(int) ((long) y * src.Height / dstHeight) * src.Width + (int) ((long) x * src.Width / dstWidth)];
			return new Bitmap (dstWidth, dstHeight, src.config, scaled, false);
		}

		/// <summary>Writes the pixels as a PNG (quality ignored) or a JPEG of that quality.</summary>
		public bool Compress (CompressFormat format, int quality, Stream stream)
		{
			if (format == CompressFormat.Png)
				ImageCodec.WritePng (Pixels, Width, Height, stream);
			else
				ImageCodec.WriteJpeg (Pixels, Width, Height, quality, stream);
			return true;
		}
	}
}
