// Stand-in for Android.Widget.RadioGroup: keeps one of its RadioButtons checked and raises CheckedChange.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class RadioGroup : LinearLayout
	{
		bool updating;

		public RadioGroup (Context context) : base (context)
		{
		}

		public RadioGroup (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public int CheckedRadioButtonId { get; private set; } = -1;

		public override void AddView (View child, int index)
		{
			base.AddView (child, index);
			if (child is RadioButton button) {
				button.CheckedChange += (s, e) => {
					if (e.IsChecked && !updating)
						Check (button.Id);
				};
				if (button.Checked)
					Check (button.Id);
			}
		}

		public void Check (int id)
		{
			if (id == CheckedRadioButtonId)
				return;
			updating = true;
			for (int i = 0; i < ChildCount; i++)
				if (GetChildAt (i) is RadioButton b)
					b.Checked = b.Id == id && id != -1;
			updating = false;
			CheckedRadioButtonId = id;
			CheckedChange?.Invoke (this, new CheckedChangeEventArgs (id));
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (int checkedId)
			{
				CheckedId = checkedId;
			}

			public int CheckedId { get; }
		}
	}
}
