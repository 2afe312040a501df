// Stand-in for Android itself (the system side): the one seam where components ask the device to start, finish, show or run things; issue 7's runtime fills it in.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Net;
using Android.Views;
using Android.Views.InputMethods;
using Android.Util;

namespace Android.App
{
	internal static class Device
	{
		/// <summary>The app's data folder (files, preferences, caches).</summary>
		internal static string DataDir = Path.Combine (Path.GetTempPath (), "android-device-data");

		internal static Application Application;

		internal static readonly Resources Resources = new Resources ();

		/// <summary>The installed package (from the app's manifest); null until the runtime installs it.</summary>
		internal static PackageInfo Package;

		internal static readonly HashSet<string> GrantedPermissions = new HashSet<string> ();

		static readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences> ();

		internal static ISharedPreferences GetSharedPreferences (string name)
		{
			lock (preferences) {
				if (!preferences.TryGetValue (name ?? "null", out var p))
					preferences [name ?? "null"] = p = new SharedPreferences ();
				return p;
			}
		}

		internal static void StartActivity (Context from, Intent intent, int requestCode)
		{
		}

		internal static void Finish (Activity activity)
		{
		}

		internal static void RunOnUiThread (Action action) => action ();

		/// <summary>Runs background work (an AsyncTask's DoInBackground) on the thread pool; a failure is logged.</summary>
		internal static void RunInBackground (Action work) => System.Threading.Tasks.Task.Run (() => {
			try {
				work ();
			} catch (Exception e) {
				Log.Error ("AndroidRuntime", e.ToString ());
			}
		});

		internal static ComponentName StartService (Context from, Intent service) => service.Component;

		internal static bool StopService (Context from, Intent service) => false;

		internal static void StopSelf (Service service)
		{
		}

		internal static bool BindService (Context from, Intent service, IServiceConnection conn, Bind flags) => false;

		internal static void UnbindService (Context from, IServiceConnection conn)
		{
		}

		internal static void SendBroadcast (Context from, Intent intent)
		{
		}

		internal static void RequestPermissions (Activity activity, string[] permissions, int requestCode)
		{
		}

		static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object> ();

		/// <summary>The system service by name (one per device; a layout inflater per context); null for an unknown name, as on Android.</summary>
		internal static Java.Lang.Object GetSystemService (Context context, string name)
		{
			if (name == Context.LayoutInflaterService)
				return new LayoutInflater (context);
			lock (services) {
				if (!services.TryGetValue (name, out var s))
					services [name] = s = name switch {
						Context.ConnectivityService => new ConnectivityManager (),
						Context.InputMethodService => new InputMethodManager (),
						Context.NotificationService => new NotificationManager (),
						_ => null,
					};
				return s;
			}
		}

		internal static ICursor Query (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;

		internal static IList<ResolveInfo> QueryIntentActivities (Intent intent) => new List<ResolveInfo> ();

		/// <summary>Styled attribute values by index of <paramref name="attrs"/>, from a layout element.</summary>
		internal static IDictionary<int, string> ResolveAttributes (IAttributeSet set, int[] attrs) => new Dictionary<int, string> ();

		internal static void ShowDialog (Dialog dialog)
		{
		}

		internal static void DismissDialog (Dialog dialog)
		{
		}
	}
}
