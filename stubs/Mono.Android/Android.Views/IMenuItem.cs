// Stand-in for Android.Views.IMenuItem: an options menu or action bar item.
namespace Android.Views
{
	public interface IMenuItem : Android.Runtime.IJavaObject
	{
		int ItemId { get; }
	}
}
