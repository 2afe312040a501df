// Helper of the Bitmap stand-in (no Android type): reads PNG/JPEG sizes and pixels and writes PNG/JPEG.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using BitMiracle.LibJpeg;

namespace Android.Graphics
{
	static class ImageCodec
	{
		static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		static int BE32 (byte[] b, int i) => b [i] << 24 | b [i + 1] << 16 | b [i + 2] << 8 | b [i + 3];

		static bool IsPng (byte[] b) => b.Length > 24 && b.AsSpan (0, 8).SequenceEqual (PngSignature);

		static bool IsJpeg (byte[] b) => b.Length > 4 && b [0] == 0xFF && b [1] == 0xD8;

		/// <summary>Width and height from the image's header, or null when it is no PNG or JPEG.</summary>
		public static (int w, int h)? ReadSize (byte[] b)
		{
			if (IsPng (b))
				return (BE32 (b, 16), BE32 (b, 20));
			if (!IsJpeg (b))
				return null;
			for (int i = 2; i + 9 < b.Length;) {
				if (b [i] != 0xFF)
					return null;
				int marker = b [i + 1], len = b [i + 2] << 8 | b [i + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					return (b [i + 7] << 8 | b [i + 8], b [i + 5] << 8 | b [i + 6]);
				i += 2 + len;
			}
			return null;
		}

		/// <summary>ARGB pixels of a PNG (8 or 16 bits, or 1-4 bit grey/palette, not interlaced) or JPEG; null when unreadable.</summary>
		public static int[] ReadPixels (byte[] b, out int w, out int h)
		{
			w = h = 0;
			try {
				if (IsJpeg (b))
					return ReadJpeg (b, out w, out h);
				if (IsPng (b))
					return ReadPng (b, out w, out h);
			} catch (Exception) {
			}
			return null;
		}

		static int[] ReadJpeg (byte[] b, out int w, out int h)
		{
			using var image = new JpegImage (new MemoryStream (b));
			w = image.Width;
			h = image.Height;
			int n = image.ComponentsPerSample;
			if (n != 1 && n != 3)
				return null;
			var px = new int[w * h];
			for (int y = 0; y < h; y++) {
				byte[] row = image.GetRow (y).ToBytes ();
				for (int x = 0; x < w; x++) {
					int i = x * n;
					px [y * w + x] = n == 1 ? Argb (255, row [i], row [i], row [i]) : Argb (255, row [i], row [i + 1], row [i + 2]);
				}
			}
			return px;
		}

		static int Argb (int a, int r, int g, int b) => a << 24 | r << 16 | g << 8 | b;

		static int[] ReadPng (byte[] b, out int w, out int h)
		{
			w = BE32 (b, 16);
			h = BE32 (b, 20);
			int depth = b [24], type = b [25];
			if (b [28] != 0)
				return null;
			byte[] palette = null, trns = null;
			var idat = new MemoryStream ();
			for (int i = 8; i + 8 <= b.Length;) {
				int len = BE32 (b, i);
				string name = Encoding.ASCII.GetString (b, i + 4, 4);
				if (name == "PLTE")
					palette = b.AsSpan (i + 8, len).ToArray ();
				else if (name == "tRNS")
					trns = b.AsSpan (i + 8, len).ToArray ();
				else if (name == "IDAT")
					idat.Write (b, i + 8, len);
				i += 12 + len;
			}
			int channels = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
			if (channels == 0 || (type == 3 && palette == null))
				return null;
			int bits = channels * depth, stride = (w * bits + 7) / 8, bpp = Math.Max (1, bits / 8);
			var data = new MemoryStream ();
			idat.Position = 0;
			using (var z = new ZLibStream (idat, CompressionMode.Decompress))
				z.CopyTo (data);
			byte[] raw = data.ToArray ();
			var px = new int[w * h];
			var prev = new byte[stride];
			var row = new byte[stride];
			for (int y = 0; y < h; y++) {
				int f = raw [y * (stride + 1)];
				Array.Copy (raw, y * (stride + 1) + 1, row, 0, stride);
				for (int i = 0; i < stride; i++) {
					int a = i >= bpp ? row [i - bpp] : 0, up = prev [i], c = i >= bpp ? prev [i - bpp] : 0;
					row [i] += (byte) (f switch { 1 => a, 2 => up, 3 => (a + up) / 2, 4 => Paeth (a, up, c), _ => 0 });
				}
				for (int x = 0; x < w; x++)
					px [y * w + x] = PngPixel (row, x, depth, type, channels, palette, trns);
				(prev, row) = (row, prev);
			}
			return px;
		}

		static int Paeth (int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs (p - a), pb = Math.Abs (p - b), pc = Math.Abs (p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static int PngPixel (byte[] row, int x, int depth, int type, int channels, byte[] palette, byte[] trns)
		{
			int S (int c)
			{
				if (depth >= 8)
					return row [(x * channels + c) * (depth / 8)];
				int bit = x * depth, v = row [bit / 8] >> (8 - depth - bit % 8) & ((1 << depth) - 1);
				return type == 3 ? v : v * 255 / ((1 << depth) - 1);
			}
			switch (type) {
			case 3:
				int p = S (0);
				return Argb (trns != null && p < trns.Length ? trns [p] : 255, palette [p * 3], palette [p * 3 + 1], palette [p * 3 + 2]);
			case 0:
				return Argb (255, S (0), S (0), S (0));
			case 4:
				return Argb (S (1), S (0), S (0), S (0));
			case 2:
				return Argb (255, S (0), S (1), S (2));
			default:
				return Argb (S (3), S (0), S (1), S (2));
			}
		}

		public static void WritePng (int[] px, int w, int h, Stream stream)
		{
			var raw = new MemoryStream ();
			using (var z = new ZLibStream (raw, CompressionLevel.Optimal, true)) {
				var line = new byte[1 + w * 4];
				for (int y = 0; y < h; y++) {
					for (int x = 0; x < w; x++) {
						int c = px [y * w + x];
						line [1 + x * 4] = (byte) (c >> 16);
						line [2 + x * 4] = (byte) (c >> 8);
						line [3 + x * 4] = (byte) c;
						line [4 + x * 4] = (byte) (c >> 24);
					}
					z.Write (line);
				}
			}
			var header = new byte[13];
			Put32 (header, 0, w);
			Put32 (header, 4, h);
			header [8] = 8;
			header [9] = 6;
			stream.Write (PngSignature);
			Chunk (stream, "IHDR", header);
			Chunk (stream, "IDAT", raw.ToArray ());
			Chunk (stream, "IEND", Array.Empty<byte> ());
		}

		static void Put32 (byte[] b, int i, int v)
		{
			b [i] = (byte) (v >> 24);
			b [i + 1] = (byte) (v >> 16);
			b [i + 2] = (byte) (v >> 8);
			b [i + 3] = (byte) v;
		}

		static void Chunk (Stream s, string name, byte[] data)
		{
			var b = new byte[12 + data.Length];
			Put32 (b, 0, data.Length);
			Encoding.ASCII.GetBytes (name, 0, 4, b, 4);
			data.CopyTo (b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= b [i];
				for (int k = 0; k < 8; k++)
					crc = (crc >> 1) ^ (0xEDB88320 & (uint) -(int) (crc & 1));
			}
			Put32 (b, 8 + data.Length, (int) ~crc);
			s.Write (b);
		}

		public static void WriteJpeg (int[] px, int w, int h, int quality, Stream stream)
		{
			var rows = new SampleRow[h];
			for (int y = 0; y < h; y++) {
				var line = new byte[w * 3];
				for (int x = 0; x < w; x++) {
					int c = px [y * w + x];
					line [x * 3] = (byte) (c >> 16);
					line [x * 3 + 1] = (byte) (c >> 8);
					line [x * 3 + 2] = (byte) c;
				}
				rows [y] = new SampleRow (line, w, 8, 3);
			}
			using var image = new JpegImage (rows, Colorspace.RGB);
			image.WriteJpeg (stream, new CompressionParameters { Quality = Math.Clamp (quality, 1, 100) });
		}
	}
}
