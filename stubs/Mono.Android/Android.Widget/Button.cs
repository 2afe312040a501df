// Stand-in for Android.Widget.Button: a tappable TextView.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public class Button : TextView
	{
		/// <summary>Clickable, as Android's buttons are: it takes a tap even without a handler.</summary>
		public override bool Clickable { get; set; } = true;

		public Button (Context context) : base (context)
		{
		}

		public Button (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public Button (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}
	}
}
