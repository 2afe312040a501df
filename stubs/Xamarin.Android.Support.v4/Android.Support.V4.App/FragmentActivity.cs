// Stand-in for Android.Support.V4.App.FragmentActivity: an activity that hosts support fragments.
namespace Android.Support.V4.App
{
	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager fragmentManager;

		public FragmentManager SupportFragmentManager => fragmentManager ??= new FragmentManager (this);
	}
}
