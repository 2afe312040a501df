// Stand-in for Android.Text.SpannableStringBuilder: text with spans.
namespace Android.Text
{
	public class SpannableStringBuilder : SpannableStringInternal
	{
		public SpannableStringBuilder (string text) : base (text)
		{
		}
	}
}
