// Stand-in for Android.Views.IViewParent: what a view's Parent is (a ViewGroup).
namespace Android.Views
{
	public interface IViewParent : Android.Runtime.IJavaObject
	{
		void RequestDisallowInterceptTouchEvent (bool disallowIntercept);
	}
}
