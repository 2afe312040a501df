// Stand-in for Android.Views.Window: keeps its flags, soft input mode and requested features.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
	public class Window : Java.Lang.Object
	{
		public Window (Context context)
		{
			Context = context;
		}

		public Context Context { get; }
		internal WindowManagerFlags Flags { get; private set; }
		internal SoftInput SoftInputMode { get; private set; }
		internal HashSet<WindowFeatures> Features { get; } = new HashSet<WindowFeatures> ();

		public void SetFlags (WindowManagerFlags flags, WindowManagerFlags mask)
		{
			Flags = Flags & ~mask | flags & mask;
		}

		public void AddFlags (WindowManagerFlags flags) => SetFlags (flags, flags);

		public void ClearFlags (WindowManagerFlags flags) => SetFlags (0, flags);

		public void SetSoftInputMode (SoftInput mode)
		{
			SoftInputMode = mode;
		}

		public bool RequestFeature (WindowFeatures featureId)
		{
			Features.Add (featureId);
			return true;
		}
	}
}
