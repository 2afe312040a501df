// Stand-in for Android.Views.InputMethods.HideSoftInputFlags, with Android's values.
namespace Android.Views.InputMethods
{
	[System.Flags]
	public enum HideSoftInputFlags
	{
		None = 0,
		ImplicitOnly = 1,
		NotAlways = 2,
	}
}
