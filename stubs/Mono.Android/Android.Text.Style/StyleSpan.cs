// Stand-in for Android.Text.Style.StyleSpan: makes its range of text bold or italic.
using Android.Graphics;
using Android.Text;

namespace Android.Text.Style
{
	public class StyleSpan : CharacterStyle
	{
		public StyleSpan (TypefaceStyle style)
		{
			Style = style;
		}

		public TypefaceStyle Style { get; }

		public override void UpdateDrawState (TextPaint ds)
		{
		}
	}
}
