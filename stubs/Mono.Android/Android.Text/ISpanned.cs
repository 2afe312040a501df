// Stand-in for Android.Text.ISpanned: text with markup objects (spans) attached to ranges.
namespace Android.Text
{
	public interface ISpanned : Java.Lang.ICharSequence
	{
	}
}
