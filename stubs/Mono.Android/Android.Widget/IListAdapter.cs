// Stand-in for Android.Widget.IListAdapter: an adapter for a ListView or GridView.
namespace Android.Widget
{
	public interface IListAdapter : IAdapter
	{
	}
}
