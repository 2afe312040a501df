// Stand-in for Android.Text.Style.ForegroundColorSpan: colours its range of text.
using Android.Graphics;
using Android.Text;

namespace Android.Text.Style
{
	public class ForegroundColorSpan : CharacterStyle
	{
		public ForegroundColorSpan (Color color)
		{
			ForegroundColor = color;
		}

		public Color ForegroundColor { get; }

		public override void UpdateDrawState (TextPaint ds)
		{
			ds.Color = ForegroundColor;
		}
	}
}
