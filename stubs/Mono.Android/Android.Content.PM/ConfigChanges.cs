// Stand-in for Android.Content.PM.ConfigChanges: configuration changes an activity handles itself.
namespace Android.Content.PM
{
	[System.Flags]
	public enum ConfigChanges
	{
		Keyboard = 16,
		KeyboardHidden = 32,
		Orientation = 128,
		ScreenSize = 1024,
	}
}
