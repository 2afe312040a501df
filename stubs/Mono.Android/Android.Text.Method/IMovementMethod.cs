// Stand-in for Android.Text.Method.IMovementMethod: how a TextView handles taps and cursor keys.
namespace Android.Text.Method
{
	public interface IMovementMethod : Android.Runtime.IJavaObject
	{
	}
}
