// Stand-in for Android.Views.Animations.IInterpolator: an animation's rate of change.
namespace Android.Views.Animations
{
	public interface IInterpolator : Android.Animation.ITimeInterpolator
	{
	}
}
