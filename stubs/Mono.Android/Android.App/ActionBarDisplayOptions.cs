// Stand-in for Android.App.ActionBarDisplayOptions: which parts of the action bar show.
namespace Android.App
{
	[System.Flags]
	public enum ActionBarDisplayOptions
	{
		UseLogo = 1,
		ShowHome = 2,
		HomeAsUp = 4,
		ShowTitle = 8,
		ShowCustom = 16,
	}
}
