// Stand-in for Android.Widget.SeekBar: a ProgressBar the user drags; raises ProgressChanged, and StopTrackingTouch when the user lets go.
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
		public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

		/// <summary>Sets the progress; fromUser is true when the user dragged it there.</summary>
		internal override void SetProgress (int value, bool fromUser)
		{
			int old = Progress;
			base.SetProgress (value, fromUser);
			if (Progress != old)
				ProgressChanged?.Invoke (this, new ProgressChangedEventArgs (this, Progress, fromUser));
		}

		/// <summary>The user drags the thumb to value and lets go.</summary>
		internal void Drag (int value)
		{
			SetProgress (value, true);
			StopTrackingTouch?.Invoke (this, new StopTrackingTouchEventArgs (this));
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

		public class StopTrackingTouchEventArgs : EventArgs
		{
			public StopTrackingTouchEventArgs (SeekBar seekBar)
			{
				SeekBar = seekBar;
			}

			public SeekBar SeekBar { get; }
		}
	}
}
