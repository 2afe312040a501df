// Stand-in for Android.Text.Style.SpanAlign, with Android's values.
namespace Android.Text.Style
{
	public enum SpanAlign
	{
		Bottom = 0,
		Baseline = 1,
	}
}
