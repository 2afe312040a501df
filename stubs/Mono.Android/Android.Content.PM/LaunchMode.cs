// Stand-in for Android.Content.PM.LaunchMode: how an activity is launched into a task.
namespace Android.Content.PM
{
	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3,
	}
}
