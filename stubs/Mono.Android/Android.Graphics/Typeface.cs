// Stand-in for Android.Graphics.Typeface: the default font family in one of its styles.
namespace Android.Graphics
{
	public class Typeface : Java.Lang.Object
	{
		static readonly Typeface[] defaults = { new Typeface (TypefaceStyle.Normal), new Typeface (TypefaceStyle.Bold), new Typeface (TypefaceStyle.Italic), new Typeface (TypefaceStyle.BoldItalic) };

		Typeface (TypefaceStyle style)
		{
			Style = style;
		}

		public TypefaceStyle Style { get; }
		public bool IsBold => (Style & TypefaceStyle.Bold) != 0;

		public static Typeface Default => defaults [0];
		public static Typeface DefaultBold => defaults [1];

		/// <summary>The family in the given style (there is one family here).</summary>
		public static Typeface Create (Typeface family, TypefaceStyle style) => defaults [(int) style & 3];
	}
}
