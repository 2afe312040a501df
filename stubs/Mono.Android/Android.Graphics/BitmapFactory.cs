// Stand-in for Android.Graphics.BitmapFactory: decodes real PNG and JPEG bytes; what it cannot read gives null.
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
	public class BitmapFactory : Java.Lang.Object
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public Bitmap.Config InPreferredConfig { get; set; } = Bitmap.Config.Argb8888;
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		public static Bitmap DecodeByteArray (byte[] data, int offset, int length) => DecodeByteArray (data, offset, length, null);

		public static Bitmap DecodeByteArray (byte[] data, int offset, int length, Options opts)
		{
			var bytes = new byte[length];
			System.Array.Copy (data, offset, bytes, 0, length);
			return Decode (bytes, opts);
		}

		public static Bitmap DecodeFile (string pathName) => DecodeFile (pathName, null);

		public static Bitmap DecodeFile (string pathName, Options opts) =>
			File.Exists (pathName) ? Decode (File.ReadAllBytes (pathName), opts) : null;

		public static Bitmap DecodeStream (Stream stream) => DecodeStream (stream, null, null);

		public static Bitmap DecodeStream (Stream stream, Rect outPadding, Options opts)
		{
			if (stream == null)
				return null;
			var bytes = new MemoryStream ();
			stream.CopyTo (bytes);
			return Decode (bytes.ToArray (), opts);
		}

		/// <summary>The app ships no drawable image files, so there is nothing to decode: null, as Android gives for an unreadable resource.</summary>
		public static Bitmap DecodeResource (Resources res, int id) => null;

		static Bitmap Decode (byte[] bytes, Options opts)
		{
			if (opts != null) {
				opts.OutWidth = opts.OutHeight = -1;
			}
			int sample = 1;
			while (opts != null && sample * 2 <= opts.InSampleSize)
				sample *= 2;
			if (opts != null && opts.InJustDecodeBounds) {
				var size = ImageCodec.ReadSize (bytes);
				if (size != null) {
					opts.OutWidth = System.Math.Max (1, size.Value.w / sample);
					opts.OutHeight = System.Math.Max (1, size.Value.h / sample);
				}
				return null;
			}
			int[] px = ImageCodec.ReadPixels (bytes, out int w, out int h);
			if (px == null)
				return null;
			var config = opts?.InPreferredConfig ?? Bitmap.Config.Argb8888;
			var bitmap = new Bitmap (w, h, config, px, false);
			if (sample > 1)
				bitmap = Bitmap.CreateScaledBitmap (bitmap, System.Math.Max (1, w / sample), System.Math.Max (1, h / sample), false);
			if (opts != null) {
				opts.OutWidth = bitmap.Width;
				opts.OutHeight = bitmap.Height;
			}
			return bitmap;
		}
	}
}
