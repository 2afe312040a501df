// Stand-in for Android.Views.WindowFeatures, with Android's values.
namespace Android.Views
{
	public enum WindowFeatures
	{
		NoTitle = 1,
	}
}
