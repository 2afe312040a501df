// Stand-in for Android.App.ActivityAttribute: an activity's manifest entry.
using System;
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Theme { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
		public LaunchMode LaunchMode { get; set; }
		public Type ParentActivity { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
		public bool Exported { get; set; }
	}
}
