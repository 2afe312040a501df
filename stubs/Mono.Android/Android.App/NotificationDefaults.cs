// Stand-in for Android.App.NotificationDefaults: which system defaults a notification uses.
namespace Android.App
{
	[System.Flags]
	public enum NotificationDefaults
	{
		All = -1,
		Sound = 1,
		Vibrate = 2,
		Lights = 4,
	}
}
