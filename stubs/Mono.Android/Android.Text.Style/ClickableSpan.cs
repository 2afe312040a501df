// Stand-in for Android.Text.Style.ClickableSpan: a tappable range of text (underlined by default).
using Android.Text;
using Android.Views;

namespace Android.Text.Style
{
	public abstract class ClickableSpan : CharacterStyle
	{
		public abstract void OnClick (View widget);

		public override void UpdateDrawState (TextPaint ds)
		{
			ds.UnderlineText = true;
		}
	}
}
