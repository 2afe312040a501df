// Stand-in for Android.Views.InputMethods.ShowFlags, with Android's values.
namespace Android.Views.InputMethods
{
	[System.Flags]
	public enum ShowFlags
	{
		Implicit = 1,
		Forced = 2,
	}
}
