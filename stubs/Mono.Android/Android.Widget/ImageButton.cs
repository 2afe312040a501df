// Stand-in for Android.Widget.ImageButton: a tappable ImageView.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public class ImageButton : ImageView
	{
		/// <summary>Clickable, as Android's buttons are: it takes a tap even without a handler.</summary>
		public override bool Clickable { get; set; } = true;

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
