// Stand-in for Android.Content.PM.ResolveInfo: one activity that can handle an intent.
namespace Android.Content.PM
{
	public class ResolveInfo : Java.Lang.Object
	{
	}
}
