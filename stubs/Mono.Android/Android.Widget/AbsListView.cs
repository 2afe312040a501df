// Stand-in for Android.Widget.AbsListView: a scrolling list of rows; raises Scroll and ScrollStateChanged when scrolled.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public abstract class AbsListView : AdapterView<IListAdapter>
	{
		protected AbsListView (Context context) : base (context)
		{
		}

		protected AbsListView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		protected AbsListView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public event EventHandler<ScrollEventArgs> Scroll;
		public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

		/// <summary>A user's scroll that brings the row at position to the top.</summary>
		internal void ScrollTo (int position)
		{
			ScrollStateChanged?.Invoke (this, new ScrollStateChangedEventArgs (this, ScrollState.TouchScroll));
			FirstVisiblePosition = Math.Clamp (position, 0, Math.Max (0, Count - 1));
			Scroll?.Invoke (this, new ScrollEventArgs (this, FirstVisiblePosition, LastVisiblePosition - FirstVisiblePosition + 1, Count));
			ScrollStateChanged?.Invoke (this, new ScrollStateChangedEventArgs (this, ScrollState.Idle));
		}

		public override void SetSelection (int position)
		{
			FirstVisiblePosition = Math.Clamp (position, 0, Math.Max (0, Count - 1));
		}

		/// <summary>Asks the adapter again for every row's view.</summary>
		public void InvalidateViews () => BuildRows ();

		public class ScrollEventArgs : EventArgs
		{
			public ScrollEventArgs (AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
			{
				View = view;
				FirstVisibleItem = firstVisibleItem;
				VisibleItemCount = visibleItemCount;
				TotalItemCount = totalItemCount;
			}

			public AbsListView View { get; }
			public int FirstVisibleItem { get; }
			public int VisibleItemCount { get; }
			public int TotalItemCount { get; }
		}

		public class ScrollStateChangedEventArgs : EventArgs
		{
			public ScrollStateChangedEventArgs (AbsListView view, ScrollState scrollState)
			{
				View = view;
				ScrollState = scrollState;
			}

			public AbsListView View { get; }
			public ScrollState ScrollState { get; }
		}
	}
}
