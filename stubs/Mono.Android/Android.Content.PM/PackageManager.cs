// Stand-in for Android.Content.PM.PackageManager: answers about the installed app and who handles an intent.
using System.Collections.Generic;
using Android.App;

namespace Android.Content.PM
{
	public class PackageManager : Java.Lang.Object
	{
		internal PackageManager ()
		{
		}

		public PackageInfo GetPackageInfo (string packageName, PackageInfoFlags flags)
		{
			var p = Device.Package;
			if (p == null || p.PackageName != packageName)
				throw new NameNotFoundException (packageName);
			return p;
		}

		public IList<ResolveInfo> QueryIntentActivities (Intent intent, PackageInfoFlags flags) => Device.QueryIntentActivities (intent);

		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException (string name)
				: base (name)
			{
			}
		}
	}
}
