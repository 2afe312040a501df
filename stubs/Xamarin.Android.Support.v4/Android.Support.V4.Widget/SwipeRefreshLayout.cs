// Stand-in for Android.Support.V4.Widget.SwipeRefreshLayout: pull to refresh; a pull shows the spinner (Refreshing) and raises Refresh.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
	public class SwipeRefreshLayout : ViewGroup
	{
		public SwipeRefreshLayout (Context context)
			: base (context)
		{
		}

		public SwipeRefreshLayout (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
		}

		public bool Refreshing { get; set; }

		public event EventHandler Refresh;

		float startY;

		/// <summary>A drag that ends lower than it began is a pull.</summary>
		public override bool OnTouchEvent (MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down)
				startY = e.GetY ();
			else if (e.Action == MotionEventActions.Up && e.GetY () > startY)
				PerformPull ();
			return Enabled;
		}

		/// <summary>The user pulls the content down; ignored while disabled or while the spinner already shows.</summary>
		public void PerformPull ()
		{
			if (!Enabled || Refreshing)
				return;
			Refreshing = true;
			Refresh?.Invoke (this, EventArgs.Empty);
		}
	}
}
