// Stand-in for Android.App.Application: the app's process-wide object, created before the first activity.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
	public class Application : ContextWrapper
	{
		public Application ()
		{
			Device.Application = this;
		}

		public Application (IntPtr javaReference, JniHandleOwnership transfer)
			: this ()
		{
		}

		/// <summary>The app's context; a plain Application until the runtime creates the app's own.</summary>
		public static Context Context => Device.Application ?? new Application ();

		public override Context ApplicationContext => this;

		public virtual void OnCreate ()
		{
		}
	}
}
