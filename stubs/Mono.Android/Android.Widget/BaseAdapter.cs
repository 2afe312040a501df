// Stand-in for Android.Widget.BaseAdapter: the base of the app's adapters; NotifyDataSetChanged tells the views showing it.
using System;
using Android.Views;

namespace Android.Widget
{
	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		/// <summary>Raised by NotifyDataSetChanged and NotifyDataSetInvalidated, as Android tells its DataSetObservers.</summary>
		internal event Action DataSetChanged;

		public abstract int Count { get; }
		public virtual int ViewTypeCount => 1;
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public virtual int GetItemViewType (int position) => 0;
		public abstract View GetView (int position, View convertView, ViewGroup parent);

		public virtual void NotifyDataSetChanged () => DataSetChanged?.Invoke ();

		public virtual void NotifyDataSetInvalidated () => DataSetChanged?.Invoke ();
	}
}
