// Stand-in for Android.Text.SpannableString: fixed text with spans.
namespace Android.Text
{
	public class SpannableString : SpannableStringInternal
	{
		public SpannableString (string source) : base (source)
		{
		}
	}
}
