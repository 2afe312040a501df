// Stand-in for Android.Views.KeyEventActions, with Android's values.
namespace Android.Views
{
	public enum KeyEventActions
	{
		Down = 0,
		Up = 1,
	}
}
