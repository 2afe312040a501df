// Stand-in for Android.Views.MetaKeyStates: modifier keys held during an event.
namespace Android.Views
{
	[System.Flags]
	public enum MetaKeyStates
	{
		None = 0,
	}
}
