// Stand-in for Android.App.PendingIntentFlags: how a pending intent is created.
namespace Android.App
{
	[System.Flags]
	public enum PendingIntentFlags
	{
		OneShot = 0x40000000,
		NoCreate = 0x20000000,
		CancelCurrent = 0x10000000,
		UpdateCurrent = 0x08000000,
	}
}
