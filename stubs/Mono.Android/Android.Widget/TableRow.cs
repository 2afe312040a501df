// Stand-in for Android.Widget.TableRow: a LinearLayout row of a table.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class TableRow : LinearLayout
	{
		public TableRow (Context context) : base (context)
		{
		}

		public TableRow (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public TableRow (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}
	}
}
