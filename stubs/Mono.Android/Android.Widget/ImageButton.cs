// Stand-in for Android.Widget.ImageButton: a tappable ImageView.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context)
		{
		}

		public ImageButton (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public ImageButton (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}
	}
}
