// Stand-in for Android.Text.Style.CharacterStyle: a span that changes how its characters look.
using Android.Text;

namespace Android.Text.Style
{
	public abstract class CharacterStyle : Java.Lang.Object
	{
		public abstract void UpdateDrawState (TextPaint tp);
	}
}
