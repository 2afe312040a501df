// Stand-in for Android.Widget.RadioButton: a radio button (a click checks it, never unchecks).
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public class RadioButton : CompoundButton
	{
		public RadioButton (Context context) : base (context)
		{
		}

		public RadioButton (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public RadioButton (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public override void Toggle ()
		{
			if (!Checked)
				Checked = true;
		}
	}
}
