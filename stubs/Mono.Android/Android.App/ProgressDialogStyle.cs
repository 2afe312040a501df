// Stand-in for Android.App.ProgressDialogStyle: a spinner or a bar.
namespace Android.App
{
	public enum ProgressDialogStyle
	{
		Spinner = 0,
		Horizontal = 1,
	}
}
