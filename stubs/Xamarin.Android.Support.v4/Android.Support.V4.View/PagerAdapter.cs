// Stand-in for Android.Support.V4.View.PagerAdapter: gives a ViewPager its page count and puts a page's view into it.
using Android.Views;

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }

		/// <summary>Adds the page at position to the container and returns the object that stands for it.</summary>
		public abstract Java.Lang.Object InstantiateItem (ViewGroup container, int position);
	}
}
