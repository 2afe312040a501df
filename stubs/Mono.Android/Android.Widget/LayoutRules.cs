// Stand-in for Android.Widget.LayoutRules (RelativeLayout's rules), with Android's values.
namespace Android.Widget
{
	public enum LayoutRules
	{
		RightOf = 1,
		Below = 3,
		AlignLeft = 5,
		AlignParentLeft = 9,
		AlignParentRight = 11,
		AlignParentStart = 20,
		AlignParentEnd = 21,
	}
}
