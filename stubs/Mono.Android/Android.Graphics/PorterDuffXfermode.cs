// Stand-in for Android.Graphics.PorterDuffXfermode: keeps its mode.
namespace Android.Graphics
{
	public class PorterDuffXfermode : Xfermode
	{
		public PorterDuffXfermode (PorterDuff.Mode mode)
		{
			Mode = mode;
		}

		public PorterDuff.Mode Mode { get; }
	}
}
