// Stand-in for Android.Views.LayerType, with Android's values.
namespace Android.Views
{
	public enum LayerType
	{
		None = 0,
		Software = 1,
		Hardware = 2,
	}
}
