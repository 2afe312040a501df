// Stand-in for Android.Widget.Spinner: a drop-down choice; the first row is selected once it has rows.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public class Spinner : AdapterView<ISpinnerAdapter>
	{
		public Spinner (Context context) : base (context)
		{
		}

		public Spinner (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public Spinner (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public override ISpinnerAdapter Adapter {
			get => base.Adapter;
			set {
				base.Adapter = value;
				SetSelection (Count > 0 ? 0 : -1);
			}
		}
	}
}
