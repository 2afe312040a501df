// Stand-in for Android.Support.V4.App.FragmentPagerAdapter: pages that are fragments, each made once by GetItem and kept.
using System.Collections.Generic;
using Android.Support.V4.View;
using Android.Views;

namespace Android.Support.V4.App
{
	public abstract class FragmentPagerAdapter : PagerAdapter
	{
		readonly FragmentManager fragmentManager;
		readonly Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment> ();

		public FragmentPagerAdapter (FragmentManager fm)
		{
			fragmentManager = fm;
		}

		public abstract Fragment GetItem (int position);

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			if (!fragments.TryGetValue (position, out Fragment fragment))
				fragments[position] = fragment = GetItem (position);
			fragmentManager.Show (fragment, container);
			return fragment;
		}
	}
}
