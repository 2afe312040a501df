// Stand-in for Android.App.ActionBarNavigationMode: how the action bar navigates (tabs or not).
namespace Android.App
{
	public enum ActionBarNavigationMode
	{
		Standard = 0,
		List = 1,
		Tabs = 2,
	}
}
