// Stand-in for Android.Media.ExifInterface: reads the orientation and thumbnail of a real JPEG file's EXIF block.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Media
{
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";

		static readonly Dictionary<string, int> tags = new Dictionary<string, int> { { TagOrientation, 0x0112 } };
		readonly Dictionary<int, int> ifd0 = new Dictionary<int, int> ();
		readonly byte[] thumbnail;

		public ExifInterface (string filename)
		{
			if (!File.Exists (filename))
				throw new Java.IO.FileNotFoundException (filename);
			try {
				Read (File.ReadAllBytes (filename), out thumbnail);
			} catch (IndexOutOfRangeException) {
			}
		}

		void Read (byte[] b, out byte[] thumbnail)
		{
			thumbnail = null;
			for (int i = 2; i + 4 < b.Length && b [0] == 0xFF && b [1] == 0xD8 && b [i] == 0xFF;) {
				int marker = b [i + 1], len = b [i + 2] << 8 | b [i + 3];
				if (marker == 0xE1 && i + 10 < b.Length && System.Text.Encoding.ASCII.GetString (b, i + 4, 4) == "Exif") {
					int t = i + 10;
					bool le = b [t] == 'I';
					int U (int at, int n)
					{
						int v = 0;
						for (int k = 0; k < n; k++)
							v |= b [t + at + k] << (8 * (le ? k : n - 1 - k));
						return v;
					}
					int ifd = U (4, 4), count = U (ifd, 2), offset = 0, length = 0;
					for (int e = 0; e < count; e++)
						ifd0 [U (ifd + 2 + e * 12, 2)] = U (ifd + 2 + e * 12 + 8, U (ifd + 2 + e * 12 + 2, 2) == 3 ? 2 : 4);
					int ifd1 = U (ifd + 2 + count * 12, 4);
					for (int e = 0; ifd1 > 0 && e < U (ifd1, 2); e++) {
						int tag = U (ifd1 + 2 + e * 12, 2), value = U (ifd1 + 2 + e * 12 + 8, 4);
						if (tag == 0x0201)
							offset = value;
						else if (tag == 0x0202)
							length = value;
					}
					if (offset > 0 && length > 0 && t + offset + length <= b.Length)
						thumbnail = b.AsSpan (t + offset, length).ToArray ();
					break;
				}
				if (marker == 0xDA)
					break;
				i += 2 + len;
			}
		}

		public int GetAttributeInt (string tag, int defaultValue) =>
			tags.TryGetValue (tag, out int id) && ifd0.TryGetValue (id, out int value) ? value : defaultValue;

		/// <summary>The JPEG thumbnail stored in the EXIF block, or null when there is none.</summary>
		public byte[] GetThumbnail () => thumbnail;
	}
}
