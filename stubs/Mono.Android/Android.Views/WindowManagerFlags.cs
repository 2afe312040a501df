// Stand-in for Android.Views.WindowManagerFlags, with Android's values.
namespace Android.Views
{
	[System.Flags]
	public enum WindowManagerFlags
	{
		NotFocusable = 8,
		Fullscreen = 1024,
		AltFocusableIm = 131072,
	}
}
