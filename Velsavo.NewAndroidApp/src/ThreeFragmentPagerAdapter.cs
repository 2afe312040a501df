/*
 * Pager adapter that serves fragments from a list filled by AddFragment, so Count is however many
 * were added. All pages should be added before the adapter is attached to a ViewPager, as
 * ZoomInActivity does.
 */
using System.Collections.Generic;
using Android.Content;

using Android.Support.V4.App;

using Android.App;

namespace Velsavo.NewAndroidApp
{
	public class ThreeFragmentPagerAdapter : FragmentPagerAdapter
	{
		List<Android.Support.V4.App.Fragment> fraList= new List<Android.Support.V4.App.Fragment>();

		public ThreeFragmentPagerAdapter (Android.Support.V4.App.FragmentManager fm) : base (fm)
		{
			
		}

		public override int Count {

			// The pager reads this to know how many pages exist.
			get { return fraList.Count;}
		}


		public override Android.Support.V4.App.Fragment GetItem (int position)
		{
			// Returns the stored instance; a position outside the list throws.
			return fraList[position];
		}

		public void AddFragment(Android.Support.V4.App.Fragment fragment)
		{
			this.fraList.Add(fragment);
		}

	}
}
