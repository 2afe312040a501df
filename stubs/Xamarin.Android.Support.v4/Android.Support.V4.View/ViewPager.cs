// Stand-in for Android.Support.V4.View.ViewPager: holds its adapter and current item, shows the current page and reports page changes.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
	public class ViewPager : ViewGroup
	{
		PagerAdapter adapter;
		int currentItem;
		IOnPageChangeListener listener;

		public ViewPager (Context context)
			: base (context)
		{
		}

		public ViewPager (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
		}

		public PagerAdapter Adapter {
			get => adapter;
			set {
				adapter = value;
				currentItem = 0;
				Populate ();
			}
		}

		public int CurrentItem {
			get => currentItem;
			set => SetCurrentItem (value, true);
		}

		public int OffscreenPageLimit { get; set; } = 1;

		/// <summary>Moves to the page (kept within the adapter's pages) and tells the listener if it changed.</summary>
		public void SetCurrentItem (int item, bool smoothScroll)
		{
			if (adapter == null || adapter.Count <= 0)
				return;
			item = Math.Max (0, Math.Min (item, adapter.Count - 1));
			if (item == currentItem)
				return;
			currentItem = item;
			Populate ();
			listener?.OnPageSelected (item);
		}

		public void SetOnPageChangeListener (IOnPageChangeListener listener)
		{
			this.listener = listener;
		}

		void Populate ()
		{
			RemoveAllViews ();
			if (adapter != null && adapter.Count > 0)
				adapter.InstantiateItem (this, currentItem);
		}

		public interface IOnPageChangeListener
		{
			void OnPageSelected (int position);
		}

		public class SimpleOnPageChangeListener : Java.Lang.Object, IOnPageChangeListener
		{
			public virtual void OnPageSelected (int position)
			{
			}
		}
	}
}
