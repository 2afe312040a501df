// Stand-in for Android.Widget.HorizontalScrollView: a FrameLayout that scrolls its one child sideways.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView (Context context) : base (context)
		{
		}

		public HorizontalScrollView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public HorizontalScrollView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}
	}
}
