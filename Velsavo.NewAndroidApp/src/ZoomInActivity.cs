/*
 * Full-screen photo pager: each string in the "URL" array becomes a PhotoFragment page, and the
 * pager opens at "INDEX". Pages go into ThreeFragmentPagerAdapter before it is attached, and one
 * hidden action-bar tab is added per page so tab and page indexes line up.
 */
using System;
using Android.Content.Res;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views.Animations;
using Android.Content.PM;

namespace Velsavo.NewAndroidApp
{
	[Activity(Label = "ZoomInActivity", ScreenOrientation=ScreenOrientation.Portrait)]
	public class ZoomInActivity : FragmentActivity
	{
	
		protected override void OnCreate (Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);
			this.SetContentView(Resource.Layout.ZoomInLayout);
			this.ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;
			var viewpager=FindViewById<ViewPager>(Resource.Id.viewPager);

			var myfragmentpageradapter= new ThreeFragmentPagerAdapter(SupportFragmentManager);

			string[] link=this.Intent.GetStringArrayExtra("URL");
			// One page and one tab per URL, in array order, so tab i matches page i.
			for (int i = 0; i < link.Length; i++) {
				var bundle2 = new Bundle ();
				bundle2.PutString ("URL", link [i]);
				var fragment = new PhotoFragment ();
				fragment.Arguments = bundle2;
				myfragmentpageradapter.AddFragment (fragment);
				this.ActionBar.AddTab (viewpager.GetViewPageTab (this.ActionBar, Resource.String.empty, this));
			}
			// Attached only after every fragment is added, so Count is final when the pager first
			// asks.
			viewpager.Adapter=myfragmentpageradapter;
			// Keeps up to five pages on each side of the current one alive, so nearby photos are
			// not rebuilt on every swipe.
			viewpager.OffscreenPageLimit = 5;
			// The tabs exist only for index syncing; hiding the bar keeps them off screen.
			this.ActionBar.Hide ();
			var position=this.Intent.GetIntExtra("INDEX",0);

			// Jumps without animation; ViewPager clamps an index beyond the last page.
			viewpager.SetCurrentItem (position, false);
		}
		public override void OnBackPressed()
		{
			base.OnBackPressed ();
			this.Finish ();
		}
	}
}
