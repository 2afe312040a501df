// Stand-in for Android.Content.ComponentName: names a component (package and class).
namespace Android.Content
{
	public sealed class ComponentName : Java.Lang.Object
	{
		public ComponentName (string pkg, string cls)
		{
			PackageName = pkg;
			ClassName = cls;
		}

		public string PackageName { get; }
		public string ClassName { get; }

		public override string ToString () => "ComponentInfo{" + PackageName + "/" + ClassName + "}";
	}
}
