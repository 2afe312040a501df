// Stand-in for Android.Graphics.Color: an ARGB colour packed as Android packs it (0xAARRGGBB).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color (int argb)
		{
			this.argb = argb;
		}

		public Color (int r, int g, int b)
			: this (r, g, b, 255)
		{
		}

		public Color (int r, int g, int b, int a)
		{
			argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff);
		}

		public byte A => (byte) (argb >> 24);
		public byte R => (byte) (argb >> 16);
		public byte G => (byte) (argb >> 8);
		public byte B => (byte) argb;

		public int ToArgb () => argb;

		public static Color Black => new Color (unchecked ((int) 0xFF000000));
		public static Color Gray => new Color (unchecked ((int) 0xFF808080));
		public static Color Red => new Color (unchecked ((int) 0xFFFF0000));
		public static Color White => new Color (-1);

		public static Color Argb (int alpha, int red, int green, int blue) => new Color (red, green, blue, alpha);

		public static Color Rgb (int red, int green, int blue) => new Color (red, green, blue);

		static readonly Dictionary<string, uint> names = new Dictionary<string, uint> {
			{ "black", 0xFF000000 }, { "darkgray", 0xFF444444 }, { "gray", 0xFF888888 }, { "lightgray", 0xFFCCCCCC },
			{ "white", 0xFFFFFFFF }, { "red", 0xFFFF0000 }, { "green", 0xFF00FF00 }, { "blue", 0xFF0000FF },
			{ "yellow", 0xFFFFFF00 }, { "cyan", 0xFF00FFFF }, { "magenta", 0xFFFF00FF }, { "aqua", 0xFF00FFFF },
			{ "fuchsia", 0xFFFF00FF }, { "darkgrey", 0xFF444444 }, { "grey", 0xFF888888 }, { "lightgrey", 0xFFCCCCCC },
			{ "lime", 0xFF00FF00 }, { "maroon", 0xFF800000 }, { "navy", 0xFF000080 }, { "olive", 0xFF808000 },
			{ "purple", 0xFF800080 }, { "silver", 0xFFC0C0C0 }, { "teal", 0xFF008080 },
		};

		/// <summary>#RRGGBB, #AARRGGBB or one of Android's colour names; anything else throws.</summary>
		public static Color ParseColor (string colorString)
		{
			if (colorString.StartsWith ("#") && (colorString.Length == 7 || colorString.Length == 9)
				&& uint.TryParse (colorString.Substring (1), NumberStyles.AllowHexSpecifier, null, out uint value))
				return new Color (unchecked ((int) (colorString.Length == 7 ? value | 0xFF000000 : value)));
			if (names.TryGetValue (colorString.ToLowerInvariant (), out uint named))
				return new Color (unchecked ((int) named));
			throw new ArgumentException ("Unknown color");
		}

		public static implicit operator int (Color c) => c.argb;

		public override string ToString () => $"Color [A={A}, R={R}, G={G}, B={B}]";
	}
}
