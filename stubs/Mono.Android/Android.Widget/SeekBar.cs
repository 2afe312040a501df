// Stand-in for Android.Widget.SeekBar: a ProgressBar the user drags; raises ProgressChanged.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public class SeekBar : ProgressBar
	{
		public SeekBar (Context context) : base (context)
		{
		}

		public SeekBar (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public SeekBar (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

		/// <summary>Sets the progress; fromUser is true when the user dragged it there.</summary>
		internal override void SetProgress (int value, bool fromUser)
		{
			int old = Progress;
			base.SetProgress (value, fromUser);
			if (Progress != old)
				ProgressChanged?.Invoke (this, new ProgressChangedEventArgs (this, Progress, fromUser));
		}

		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs (SeekBar seekBar, int progress, bool fromUser)
			{
				SeekBar = seekBar;
				Progress = progress;
				FromUser = fromUser;
			}

			public SeekBar SeekBar { get; }
			public int Progress { get; }
			public bool FromUser { get; }
		}
	}
}
