// Stand-in for Android.Animation.ITimeInterpolator: maps elapsed fraction to animated fraction.
namespace Android.Animation
{
	public interface ITimeInterpolator : Android.Runtime.IJavaObject
	{
		float GetInterpolation (float input);
	}
}
