// Stand-in for Android.Widget.ListView: a vertical list of rows with header and footer views before and after them.
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class ListView : AbsListView
	{
		readonly List<View> headers = new List<View> ();
		readonly List<View> footers = new List<View> ();

		public ListView (Context context) : base (context)
		{
		}

		public ListView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public ListView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public int HeaderViewsCount => headers.Count;
		public int FooterViewsCount => footers.Count;
		internal override int HeaderCount => headers.Count;
		internal override int FooterCount => footers.Count;

		public void AddHeaderView (View v)
		{
			AddView (v, headers.Count);
			headers.Add (v);
			Changed ();
		}

		public void AddFooterView (View v)
		{
			AddView (v);
			footers.Add (v);
			Changed ();
		}

		public bool RemoveHeaderView (View v)
		{
			if (!headers.Remove (v))
				return false;
			RemoveView (v);
			Changed ();
			return true;
		}

		public bool RemoveFooterView (View v)
		{
			if (!footers.Remove (v))
				return false;
			RemoveView (v);
			Changed ();
			return true;
		}

		/// <summary>Android tells the list's observer that its data changed when a header or footer comes or goes, so the rows are asked for again.</summary>
		void Changed ()
		{
			if (RawAdapter != null)
				BuildRows ();
		}

		public void SetSelectionAfterHeaderView () => SetSelection (headers.Count);
	}
}
