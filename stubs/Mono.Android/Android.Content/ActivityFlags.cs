// Stand-in for Android.Content.ActivityFlags: Intent flags that say how an activity is started.
namespace Android.Content
{
	[System.Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000,
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		ClearTop = 0x04000000,
		ReorderToFront = 0x00020000,
		ClearTask = 0x00008000,
	}
}
