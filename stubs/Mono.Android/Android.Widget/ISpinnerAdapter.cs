// Stand-in for Android.Widget.ISpinnerAdapter: an adapter for a Spinner.
namespace Android.Widget
{
	public interface ISpinnerAdapter : IAdapter
	{
	}
}
