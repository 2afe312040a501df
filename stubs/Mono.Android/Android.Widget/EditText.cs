// Stand-in for Android.Widget.EditText: a TextView the user types into.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public class EditText : TextView
	{
		/// <summary>Clickable and focusable, as Android's text fields are: a tap focuses it.</summary>
		public override bool Clickable { get; set; } = true;
		public override bool Focusable { get; set; } = true;
		public override bool FocusableInTouchMode { get; set; } = true;

		public EditText (Context context) : base (context)
		{
		}

		public EditText (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public EditText (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}
	}
}
