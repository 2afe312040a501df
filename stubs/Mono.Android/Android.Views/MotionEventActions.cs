// Stand-in for Android.Views.MotionEventActions, with Android's values.
namespace Android.Views
{
	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		Outside = 4,
		PointerDown = 5,
		PointerUp = 6,
		Mask = 255,
		PointerIndexShift = 8,
		PointerIdShift = 8,
		PointerIndexMask = 65280,
		PointerIdMask = 65280,
	}
}
