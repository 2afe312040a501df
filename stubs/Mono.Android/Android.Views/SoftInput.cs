// Stand-in for Android.Views.SoftInput (a window's soft keyboard mode), with Android's values.
namespace Android.Views
{
	[System.Flags]
	public enum SoftInput
	{
		StateUnspecified = 0,
		StateHidden = 2,
		StateAlwaysVisible = 5,
		AdjustResize = 16,
		AdjustPan = 32,
	}
}
