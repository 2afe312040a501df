// Stand-in for Android.Views.InputMethods.InputMethodManager: keeps whether the soft keyboard is shown.
using Android.OS;
using Android.Views;

namespace Android.Views.InputMethods
{
	public class InputMethodManager : Java.Lang.Object
	{
		internal bool IsShowing { get; private set; }

		public bool ShowSoftInput (View view, ShowFlags flags)
		{
			IsShowing = true;
			return true;
		}

		public bool HideSoftInputFromWindow (IBinder windowToken, HideSoftInputFlags flags)
		{
			bool was = IsShowing;
			IsShowing = false;
			return was;
		}
	}
}
