// Stand-in for Android.Views.ScaleGestureDetector: turns two-finger touches into OnScaleBegin/OnScale/OnScaleEnd calls.
using System;
using Android.Content;

namespace Android.Views
{
	public class ScaleGestureDetector : Java.Lang.Object
	{
		readonly IOnScaleGestureListener listener;
		float prevSpan, currSpan;

		public ScaleGestureDetector (Context context, IOnScaleGestureListener listener)
		{
			this.listener = listener;
		}

		public bool IsInProgress { get; private set; }
		public float ScaleFactor => prevSpan > 0 ? currSpan / prevSpan : 1;

		public virtual bool OnTouchEvent (MotionEvent e)
		{
			var action = e.Action & MotionEventActions.Mask;
			bool ending = action == MotionEventActions.Up || action == MotionEventActions.Cancel
				|| action == MotionEventActions.PointerUp && e.PointerCount <= 2;
			if (ending || e.PointerCount < 2) {
				if (IsInProgress) {
					listener.OnScaleEnd (this);
					IsInProgress = false;
				}
				return true;
			}
			float span = (float) Math.Sqrt (Math.Pow (e.GetX (1) - e.GetX (0), 2) + Math.Pow (e.GetY (1) - e.GetY (0), 2));
			if (!IsInProgress) {
				prevSpan = currSpan = span;
				IsInProgress = listener.OnScaleBegin (this);
			} else if (action == MotionEventActions.Move) {
				currSpan = span;
				if (listener.OnScale (this))
					prevSpan = currSpan;
			}
			return true;
		}

		public interface IOnScaleGestureListener : Android.Runtime.IJavaObject
		{
			bool OnScale (ScaleGestureDetector detector);
			bool OnScaleBegin (ScaleGestureDetector detector);
			void OnScaleEnd (ScaleGestureDetector detector);
		}

		public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
		{
			public virtual bool OnScale (ScaleGestureDetector detector) => false;
			public virtual bool OnScaleBegin (ScaleGestureDetector detector) => true;
			public virtual void OnScaleEnd (ScaleGestureDetector detector)
			{
			}
		}
	}
}
