// Stand-in for Android.Content.Context: the app's environment (resources, preferences, files, services, activities).
using System;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";
		public const string LayoutInflaterService = "layout_inflater";
		public const string NotificationService = "notification";

		public virtual Context ApplicationContext => Application.Context;

		public virtual string PackageName => Device.Package?.PackageName;

		public virtual PackageManager PackageManager { get; } = new PackageManager ();

		public virtual Resources Resources => Device.Resources;

		public virtual Resources.Theme Theme { get; } = new Resources.Theme ();

		public ContentResolver ContentResolver { get; } = new ContentResolver ();

		public virtual Java.Lang.Object GetSystemService (string name) => Device.GetSystemService (this, name);

		public string GetString (int resId) => Resources.GetString (resId);

		public TypedArray ObtainStyledAttributes (IAttributeSet set, int[] attrs) => Theme.ObtainStyledAttributes (set, attrs, 0, 0);

		public virtual ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode) => Device.GetSharedPreferences (name);

		string FilePath (string name)
		{
			if (name.Contains ('/'))
				throw new ArgumentException ("File " + name + " contains a path separator");
			return Path.Combine (Device.DataDir, "files", name);
		}

		public virtual Stream OpenFileInput (string name)
		{
			var path = FilePath (name);
			if (!File.Exists (path))
				throw new Java.IO.FileNotFoundException (path + ": open failed: ENOENT (No such file or directory)");
			return File.OpenRead (path);
		}

		public virtual Stream OpenFileOutput (string name, FileCreationMode mode)
		{
			var path = FilePath (name);
			Directory.CreateDirectory (Path.GetDirectoryName (path));
			return new FileStream (path, mode.HasFlag (FileCreationMode.Append) ? FileMode.Append : FileMode.Create);
		}

		public virtual void StartActivity (Intent intent) => Device.StartActivity (this, intent, -1);

		public void StartActivity (Type type) => StartActivity (new Intent (this, type));

		public virtual ComponentName StartService (Intent service) => Device.StartService (this, service);

		public virtual bool StopService (Intent service) => Device.StopService (this, service);

		public virtual bool BindService (Intent service, IServiceConnection conn, Bind flags) => Device.BindService (this, service, conn, flags);

		public virtual void UnbindService (IServiceConnection conn) => Device.UnbindService (this, conn);

		public virtual void SendBroadcast (Intent intent) => Device.SendBroadcast (this, intent);

		public virtual Permission CheckSelfPermission (string permission) =>
			Device.GrantedPermissions.Contains (permission) ? Permission.Granted : Permission.Denied;
	}
}
