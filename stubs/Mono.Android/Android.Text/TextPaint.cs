// Stand-in for Android.Text.TextPaint: the paint a span styles its text with.
namespace Android.Text
{
	public class TextPaint : Android.Graphics.Paint
	{
	}
}
