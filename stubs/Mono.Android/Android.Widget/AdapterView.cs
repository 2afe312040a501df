// Stand-in for Android.Widget.AdapterView: asks its adapter for each row's view (kept as children) and raises the item events.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public abstract class AdapterView : ViewGroup
	{
		IAdapter adapter;
		readonly List<View> rows = new List<View> ();
		readonly List<int> rowTypes = new List<int> ();
		int reportedSelection = -1;

		protected AdapterView (Context context) : base (context)
		{
		}

		protected AdapterView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		protected AdapterView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		internal IAdapter RawAdapter => adapter;
		internal virtual int HeaderCount => 0;
		internal virtual int FooterCount => 0;

		/// <summary>Rows, headers and footers; a screenful (ten rows) from FirstVisiblePosition counts as shown.</summary>
		public virtual int Count => HeaderCount + (adapter?.Count ?? 0) + FooterCount;
		public int FirstVisiblePosition { get; internal set; }
		public int LastVisiblePosition => Math.Min (Count, FirstVisiblePosition + 10) - 1;
		public int SelectedItemPosition { get; private set; } = -1;
		public Java.Lang.Object SelectedItem => GetItemAtPosition (SelectedItemPosition);

		public Java.Lang.Object GetItemAtPosition (int position)
		{
			int p = position - HeaderCount;
			return adapter != null && p >= 0 && p < adapter.Count ? adapter.GetItem (p) : null;
		}

		public virtual void SetSelection (int position)
		{
			SelectedItemPosition = position;
			// Android reports a new selection at its next layout pass; the UI looper's next turn stands for it.
			SynchronizationContext.Current?.Post (_ => CheckSelectionChanged (), null);
		}

		/// <summary>Raises ItemSelected if the selection changed since it was last reported, as Android's layout does.</summary>
		internal void CheckSelectionChanged ()
		{
			int p = SelectedItemPosition;
			if (p == reportedSelection || p < 0 || p >= Count)
				return;
			reportedSelection = p;
			ItemSelected?.Invoke (this, new ItemSelectedEventArgs (this, GetChildAt (p), p, ItemId (p)));
		}

		internal void SetRawAdapter (IAdapter value)
		{
			if (adapter is BaseAdapter old)
				old.DataSetChanged -= BuildRows;
			adapter = value;
			if (value is BaseAdapter b)
				b.DataSetChanged += BuildRows;
			// A new adapter gets no recycled rows of the old one (Android's setAdapter clears the recycler).
			foreach (var r in rows)
				RemoveView (r);
			rows.Clear ();
			rowTypes.Clear ();
			BuildRows ();
		}

		/// <summary>Asks the adapter for every row's view, handing back the old row of the same type as Android's recycler does.</summary>
		internal void BuildRows ()
		{
			var old = new List<View> (rows);
			var oldTypes = new List<int> (rowTypes);
			foreach (var r in rows)
				RemoveView (r);
			rows.Clear ();
			rowTypes.Clear ();
			int n = adapter?.Count ?? 0;
			for (int i = 0; i < n; i++) {
				int type = adapter.GetItemViewType (i);
				var row = adapter.GetView (i, i < old.Count && oldTypes [i] == type ? old [i] : null, this);
				AddView (row, HeaderCount + i);
				rows.Add (row);
				rowTypes.Add (type);
			}
			if (SelectedItemPosition >= Count)
				SelectedItemPosition = Count - 1;
		}

		long ItemId (int position)
		{
			int p = position - HeaderCount;
			return adapter != null && p >= 0 && p < adapter.Count ? adapter.GetItemId (p) : -1;
		}

		public virtual bool PerformItemClick (View view, int position, long id)
		{
			if (ItemClick == null)
				return false;
			ItemClick (this, new ItemClickEventArgs (this, view, position, id));
			return true;
		}

		/// <summary>A tap on the row at position.</summary>
		internal bool PerformItemClick (int position) => PerformItemClick (GetChildAt (position), position, ItemId (position));

		/// <summary>A long press on the row at position.</summary>
		internal bool PerformItemLongClick (int position)
		{
			if (ItemLongClick == null)
				return false;
			var e = new ItemLongClickEventArgs (true, this, GetChildAt (position), position, ItemId (position));
			ItemLongClick (this, e);
			return e.Handled;
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs (AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemLongClickEventArgs : ItemClickEventArgs
		{
			public ItemLongClickEventArgs (bool handled, AdapterView parent, View view, int position, long id) : base (parent, view, position, id)
			{
				Handled = handled;
			}

			public bool Handled { get; set; }
		}

		public class ItemSelectedEventArgs : ItemClickEventArgs
		{
			public ItemSelectedEventArgs (AdapterView parent, View view, int position, long id) : base (parent, view, position, id)
			{
			}
		}
	}
}
