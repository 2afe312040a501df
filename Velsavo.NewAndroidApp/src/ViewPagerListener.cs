/*
 * Keeps a ViewPager and ActionBar tabs in step in both directions. ViewPageListener selects the
 * tab at the swiped page's position, and GetViewPageTab builds a tab whose selection moves the
 * pager to the selected index. This assumes tab order matches page order.
 */
using Android.Support.V4.View;
using Android.App;

namespace Velsavo.NewAndroidApp
{
	public class ViewPageListener : ViewPager.SimpleOnPageChangeListener
	{
		public ActionBar _bar; 

		public ViewPageListener(ActionBar bar)
		{
			this._bar=bar;
		}

		public override void OnPageSelected(int position)
		{
			this._bar.SetSelectedNavigationItem(position);
		}

	}


	public static class ViewPagerExtension
	{
		public static ActionBar.Tab GetViewPageTab(this ViewPager viewPager ,ActionBar actionBar,int name ,Activity context)
		{
			ActionBar.Tab tab= actionBar.NewTab ().SetText (name);

			// The index is read from the action bar rather than from the tab, so it is the
			// currently selected navigation index; the page change is animated.
			tab.TabSelected += delegate(object sender, ActionBar.TabEventArgs tabEventArgs) {
				int index= actionBar.SelectedNavigationIndex;
				viewPager.SetCurrentItem(index, true);
			};

			return tab;
		}
	}
}
