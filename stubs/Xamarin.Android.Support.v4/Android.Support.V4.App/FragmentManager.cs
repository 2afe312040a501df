// Stand-in for Android.Support.V4.App.FragmentManager: attaches an activity's fragments and puts their views on screen.
using Android.Views;

namespace Android.Support.V4.App
{
	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity activity;

		internal FragmentManager (FragmentActivity activity)
		{
			this.activity = activity;
		}

		/// <summary>Creates the fragment's view the first time (OnCreate, OnCreateView) and adds it to the container.</summary>
		internal void Show (Fragment fragment, ViewGroup container)
		{
			if (fragment.Activity == null) {
				fragment.Activity = activity;
				fragment.OnCreate (null);
				fragment.View = fragment.OnCreateView (activity.LayoutInflater, container, null);
			}
			if (fragment.View != null)
				container.AddView (fragment.View);
		}
	}
}
