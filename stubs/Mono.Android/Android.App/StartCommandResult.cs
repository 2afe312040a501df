// Stand-in for Android.App.StartCommandResult: what a started service asks for if its process is killed.
namespace Android.App
{
	public enum StartCommandResult
	{
		StickyCompatibility = 0,
		Sticky = 1,
		NotSticky = 2,
		RedeliverIntent = 3,
	}
}
