// Stand-in for Android.Graphics.Matrix: keeps the rotation it is set to (the only transform the app uses).
namespace Android.Graphics
{
	public class Matrix : Java.Lang.Object
	{
		internal float Rotation { get; private set; }

		public bool IsIdentity => Rotation % 360 == 0;

		public void SetRotate (float degrees)
		{
			Rotation = degrees;
		}
	}
}
