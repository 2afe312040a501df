// Stand-in for Android.Widget.Switch: an on/off switch.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public class Switch : CompoundButton
	{
		public Switch (Context context) : base (context)
		{
		}

		public Switch (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public Switch (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}
	}
}
