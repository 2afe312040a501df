// Stand-in for Android.Views.MotionEvent: one touch event with its pointers' ids and positions.
namespace Android.Views
{
	public sealed class MotionEvent : Java.Lang.Object
	{
		readonly int[] ids;
		readonly float[] xs, ys;

		MotionEvent (long downTime, long eventTime, MotionEventActions action, int[] ids, float[] xs, float[] ys)
		{
			DownTime = downTime;
			EventTime = eventTime;
			Action = action;
			this.ids = ids;
			this.xs = xs;
			this.ys = ys;
		}

		public static MotionEvent Obtain (long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
		{
			return new MotionEvent (downTime, eventTime, action, new [] { 0 }, new [] { x }, new [] { y });
		}

		/// <summary>A touch with several pointers (e.g. a pinch).</summary>
		internal static MotionEvent Obtain (long downTime, long eventTime, MotionEventActions action, int[] pointerIds, float[] xs, float[] ys)
		{
			return new MotionEvent (downTime, eventTime, action, pointerIds, xs, ys);
		}

		public MotionEventActions Action { get; }
		public long DownTime { get; }
		public long EventTime { get; }
		public int PointerCount => ids.Length;

		public int GetPointerId (int pointerIndex) => ids [pointerIndex];

		public int FindPointerIndex (int pointerId) => System.Array.IndexOf (ids, pointerId);

		public float GetX () => xs [0];

		public float GetY () => ys [0];

		public float GetX (int pointerIndex) => xs [pointerIndex];

		public float GetY (int pointerIndex) => ys [pointerIndex];
	}
}
