// Stand-in for Android.Widget.GridView: a grid of rows from its adapter.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public class GridView : AbsListView
	{
		public GridView (Context context) : base (context)
		{
		}

		public GridView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public GridView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}
	}
}
