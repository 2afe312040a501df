// Stand-in for Android.App.StartCommandFlags: how a service start was delivered.
namespace Android.App
{
	[System.Flags]
	public enum StartCommandFlags
	{
		Redelivery = 1,
		Retry = 2,
	}
}
