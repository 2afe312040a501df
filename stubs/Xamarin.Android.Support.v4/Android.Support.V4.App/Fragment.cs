// Stand-in for Android.Support.V4.App.Fragment: a part of an activity's screen with its own arguments and view.
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	public class Fragment : Java.Lang.Object
	{
		public Bundle Arguments { get; set; }

		/// <summary>The activity the fragment is attached to; null until its FragmentManager shows it.</summary>
		public FragmentActivity Activity { get; internal set; }

		/// <summary>The view OnCreateView made; null until the fragment is shown.</summary>
		public Android.Views.View View { get; internal set; }

		public virtual void OnCreate (Bundle savedInstanceState)
		{
		}

		public virtual Android.Views.View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

		public void StartActivity (Intent intent) => Activity.StartActivity (intent);
	}
}
