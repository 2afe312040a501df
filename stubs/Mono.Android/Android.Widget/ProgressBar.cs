// Stand-in for Android.Widget.ProgressBar: keeps its progress (0 to Max) and whether it is indeterminate.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class ProgressBar : View
	{
		int progress;

		public ProgressBar (Context context) : base (context)
		{
		}

		public ProgressBar (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public ProgressBar (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public bool Indeterminate { get; set; }
		public int Max { get; set; } = 100;

		public virtual int Progress {
			get => progress;
			set => SetProgress (value, false);
		}

		internal virtual void SetProgress (int value, bool fromUser)
		{
			progress = System.Math.Clamp (value, 0, Max);
		}
	}
}
