// Stand-in for Android.Webkit.CacheModes, with Android's values.
namespace Android.Webkit
{
	public enum CacheModes
	{
		Default = -1,
		NoCache = 2,
	}
}
