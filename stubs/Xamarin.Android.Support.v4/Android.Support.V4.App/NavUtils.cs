// Stand-in for Android.Support.V4.App.NavUtils: "up" navigation; goes back to the target screen if it is on the stack, else starts it, and ends this one.
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
	public static class NavUtils
	{
		public static void NavigateUpTo (Activity sourceActivity, Intent upIntent)
		{
			upIntent.AddFlags (ActivityFlags.ClearTop);
			sourceActivity.StartActivity (upIntent);
			sourceActivity.Finish ();
		}
	}
}
