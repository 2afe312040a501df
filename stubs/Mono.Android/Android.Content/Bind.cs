// Stand-in for Android.Content.Bind: flags for BindService.
namespace Android.Content
{
	[System.Flags]
	public enum Bind
	{
		None = 0,
		AutoCreate = 1,
	}
}
