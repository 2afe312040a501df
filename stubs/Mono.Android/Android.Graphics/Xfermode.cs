// Stand-in for Android.Graphics.Xfermode: how a Paint combines with what is under it.
namespace Android.Graphics
{
	public class Xfermode : Java.Lang.Object
	{
	}
}
