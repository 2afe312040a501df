// Stand-in for Android.Widget.ScrollView: a FrameLayout that scrolls its one child vertically.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context)
		{
		}

		public ScrollView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public ScrollView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}
	}
}
