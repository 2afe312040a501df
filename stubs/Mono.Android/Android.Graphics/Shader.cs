// Stand-in for Android.Graphics.Shader: what a Paint fills with.
namespace Android.Graphics
{
	public class Shader : Java.Lang.Object
	{
		public enum TileMode
		{
			Clamp,
			Repeat,
			Mirror,
		}
	}
}
