// Stand-in for Android.Graphics.PorterDuff: the Porter-Duff compositing modes.
namespace Android.Graphics
{
	public class PorterDuff : Java.Lang.Object
	{
		public enum Mode
		{
			Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor,
		}
	}
}
