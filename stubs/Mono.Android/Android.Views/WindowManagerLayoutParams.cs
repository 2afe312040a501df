// Stand-in for Android.Views.WindowManagerLayoutParams: a window's size.
namespace Android.Views
{
	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams (int width, int height) : base (width, height)
		{
		}
	}
}
