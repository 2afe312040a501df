// Stand-in for Android.Views.Keycode, with Android's values.
namespace Android.Views
{
	public enum Keycode
	{
		Back = 4,
		Enter = 66,
	}
}
