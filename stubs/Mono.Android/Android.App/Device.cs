// Stand-in for Android itself (the system side): the one seam where components ask the device to start, finish, show or run things; it keeps the app's task, services, dialogs and data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Net;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Android.App
{
	internal static class Device
	{
		/// <summary>The app's data folder (files, preferences, caches, shared storage).</summary>
		internal static string DataDir = Path.Combine (Path.GetTempPath (), "android-device-data");

		internal static Application Application;

		internal static readonly Resources Resources = new Resources ();

		/// <summary>The installed package (from the app's manifest); null until the runtime installs it.</summary>
		internal static PackageInfo Package;

		internal static readonly HashSet<string> GrantedPermissions = new HashSet<string> ();

		/// <summary>The app's main thread; null until the phone boots (then system work runs there).</summary>
		internal static MainThread Main;

		/// <summary>The app's assembly (its activities, services and intent filters).</summary>
		internal static Assembly App;

		/// <summary>The app's task: its activities, the top one last.</summary>
		internal static readonly List<Activity> Activities = new List<Activity> ();

		/// <summary>Screens of other apps over the app (the browser, the home screen, ...), the top one last.</summary>
		internal static readonly List<string> Outside = new List<string> ();

		/// <summary>What other apps did for the app (the camera, the gallery), and the app's crashes, in order.</summary>
		internal static readonly List<string> Events = new List<string> ();

		internal static readonly List<Dialog> Dialogs = new List<Dialog> ();

		static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service> ();
		static int startId;

		internal static Activity Top => Activities.LastOrDefault ();

		static void Post (Action action) => Main?.Post (_ => action (), null);

		internal static void Crash (Exception e)
		{
			Log.Error ("AndroidRuntime", "FATAL EXCEPTION: " + e);
			lock (Events)
				Events.Add ("crash: " + e.GetType ().FullName + ": " + e.Message);
		}

		static readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences> ();

		/// <summary>The named preferences; once the phone has booted they are kept in the data folder as JSON.</summary>
		internal static ISharedPreferences GetSharedPreferences (string name)
		{
			name ??= "null";
			lock (preferences) {
				if (preferences.TryGetValue (name, out var p))
					return p;
				var file = Path.Combine (DataDir, "shared_prefs", name + ".json");
				var saved = new Dictionary<string, object> ();
				if (Main != null && File.Exists (file))
					foreach (var kv in JObject.Parse (File.ReadAllText (file)))
						saved [kv.Key] = kv.Value [1].ToObject (Type.GetType ("System." + kv.Value [0]));
				preferences [name] = p = new SharedPreferences (saved);
				p.Committed += s => {
					if (Main == null)
						return;
					lock (s) {
						Directory.CreateDirectory (Path.GetDirectoryName (file));
						File.WriteAllText (file, JsonConvert.SerializeObject (s.All.ToDictionary (kv => kv.Key, kv => new [] { kv.Value.GetType ().Name, kv.Value })));
					}
				};
				return p;
			}
		}

		internal static void StartActivity (Context from, Intent intent, int requestCode) => Post (() => Launch (from as Activity, intent, requestCode));

		static void Launch (Activity caller, Intent intent, int requestCode)
		{
			if (intent.Action == Intent.ActionChooser)
				intent = intent.Extras.Get<Intent> (Intent.ExtraIntent, null);
			var type = intent.Class ?? Resolve (intent);
			if (type == null || !typeof (Activity).IsAssignableFrom (type)) {
				ServeOutside (caller, intent, requestCode);
				return;
			}
			// Started from outside an activity (a service, a notification): Android forces a new task.
			var flags = caller == null ? intent.Flags | ActivityFlags.NewTask : intent.Flags;
			var mode = type.GetCustomAttribute<ActivityAttribute> ()?.LaunchMode ?? LaunchMode.Multiple;
			var top = Top;
			var old = Activities.LastOrDefault (a => a.GetType () == type);
			var gone = new List<Activity> ();
			Activity next = null;
			if (flags.HasFlag (ActivityFlags.NewTask | ActivityFlags.ClearTask))
				gone.AddRange (Activities);
			else if (old != null && (flags.HasFlag (ActivityFlags.ClearTop) || mode == LaunchMode.SingleTask)) {
				gone.AddRange (Activities.Skip (Activities.IndexOf (old) + 1));
				if (mode == LaunchMode.Multiple && !flags.HasFlag (ActivityFlags.SingleTop))
					gone.Add (old);
				else
					next = old;
			} else if (old != null && flags.HasFlag (ActivityFlags.ReorderToFront))
				next = old;
			else if (top != null && top.GetType () == type && (mode == LaunchMode.SingleTop || flags.HasFlag (ActivityFlags.SingleTop)))
				next = top;
			Outside.Clear ();
			if (top != null)
				Pause (top);
			Activities.RemoveAll (gone.Contains);
			if (next != null) {
				Activities.Remove (next);
				Activities.Add (next);
			} else {
				Log.Info ("ActivityManager", "START " + type.FullName + (intent.Extras == null ? "" : " " + string.Join (" ", intent.Extras.Values.Select (kv => kv.Key + "=" + kv.Value))));
				next = (Activity) New (type);
				next.Intent = intent;
				next.Title = AppResources.Value (type.GetCustomAttribute<ActivityAttribute> ()?.Label ?? "");
				if (requestCode >= 0) {
					next.Caller = caller;
					next.RequestCode = requestCode;
				}
				Activities.Add (next);
				next.OnCreate (null);
			}
			if (!next.IsFinishing)
				Resume (next);
			gone.ForEach (Destroy);
			if (top != null && top != next)
				Stop (top);
		}

		/// <summary>The app's activity whose intent filter takes this action (and data scheme).</summary>
		static Type Resolve (Intent intent) => App?.GetTypes ().FirstOrDefault (t => typeof (Activity).IsAssignableFrom (t)
			&& t.GetCustomAttributes<IntentFilterAttribute> ().Any (f => f.Actions.Contains (intent.Action) && f.DataScheme == intent.Data?.Scheme));

		/// <summary>Creates a component as Android does: by its default constructor, else the Java-handle one.</summary>
		internal static object New (Type type) => type.GetConstructor (Type.EmptyTypes) != null ? Activator.CreateInstance (type)
			: Activator.CreateInstance (type, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);

		internal static void Resume (Activity a)
		{
			Outside.Clear ();
			if (!a.Started) {
				a.Started = true;
				a.OnStart ();
			}
			if (!a.Resumed) {
				a.Resumed = true;
				a.OnResume ();
				a.OnWindowFocusChanged (true);
			}
			LayOut (a.ContentView);
			Draw (a.ContentView);
			if (a.CurrentFocus == null)
				FirstFocusable (a.ContentView)?.RequestFocus ();
		}

		/// <summary>The layout pass, in part: a view with a fixed width or height in its layout params gets that size.</summary>
		static void LayOut (View v)
		{
			if (v?.LayoutParameters is ViewGroup.LayoutParams p && (p.Width > 0 || p.Height > 0))
				v.Layout (v.Left, v.Top, v.Left + (p.Width > 0 ? p.Width : v.Width), v.Top + (p.Height > 0 ? p.Height : v.Height));
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					LayOut (g.GetChildAt (i));
		}

		/// <summary>The draw pass: each shown view that has a size draws itself (on a canvas that keeps nothing).</summary>
		static void Draw (View v)
		{
			if (v == null || v.Visibility != ViewStates.Visible)
				return;
			if (v.Width > 0 && v.Height > 0)
				v.Draw (new Android.Graphics.Canvas ());
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					Draw (g.GetChildAt (i));
		}

		static View FirstFocusable (View v)
		{
			if (v == null || v.Visibility != ViewStates.Visible)
				return null;
			if (v is Android.Widget.EditText)
				return v;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					if (FirstFocusable (g.GetChildAt (i)) is View f)
						return f;
			return null;
		}

		static void Pause (Activity a)
		{
			((InputMethodManager) GetSystemService (a, Context.InputMethodService)).HideSoftInputFromWindow (null, 0);
			if (a.Resumed) {
				a.Resumed = false;
				a.OnPause ();
				a.OnWindowFocusChanged (false);
			}
		}

		internal static void Stop (Activity a)
		{
			Pause (a);
			if (a.Started) {
				a.Started = false;
				a.OnStop ();
			}
		}

		static void Destroy (Activity a)
		{
			Stop (a);
			Activities.Remove (a);
			if (a.Destroyed)
				return;
			a.Destroyed = true;
			lock (Dialogs)
				Dialogs.RemoveAll (d => d.Context == a);
			a.OnDestroy ();
		}

		internal static void Finish (Activity activity) => Post (() => {
			if (activity.Destroyed)
				return;
			bool wasTop = activity == Top;
			Pause (activity);
			Activities.Remove (activity);
			if (activity.Caller != null && !activity.Caller.Destroyed)
				activity.Caller.OnActivityResult (activity.RequestCode, activity.ResultCode, activity.ResultData);
			if (wasTop && Top != null && Outside.Count == 0)
				Resume (Top);
			Destroy (activity);
		});

		/// <summary>An intent for another app: the camera and the gallery answer with a picture of the device's Pictures folder; others (browser, home, SMS, mail, share) come over the app's screen.</summary>
		static void ServeOutside (Activity caller, Intent intent, int requestCode)
		{
			var result = Result.Canceled;
			Intent data = null;
			if (intent.Action == MediaStore.ActionImageCapture || intent.Action == Intent.ActionGetContent) {
				var pictures = Pictures ();
				result = Result.Ok;
				if (intent.Action == Intent.ActionGetContent) {
					data = new Intent ().SetData (Android.Net.Uri.Parse ("content://com.android.providers.media.documents/document/image%3A" + pictures.Count));
					lock (Events)
						Events.Add ("gallery: picked " + pictures [^1]);
				} else if (intent.Extras?.Get<Android.Net.Uri> (MediaStore.ExtraOutput, null) is Android.Net.Uri output) {
					Directory.CreateDirectory (Path.GetDirectoryName (output.Path));
					File.Copy (pictures [^1], output.Path, true);
					lock (Events)
						Events.Add ("camera: took " + output.Path);
				} else
					result = Result.Canceled;
			} else {
				bool web = intent.Data?.Scheme == "http" || intent.Data?.Scheme == "https";
				Outside.Add (intent.Categories.Contains (Intent.CategoryHome) ? "home screen"
					: web && intent.Action == Intent.ActionView ? "browser: " + intent.DataString
					: string.Join (" ", new [] { intent.Action, intent.DataString }.Concat (intent.Extras?.Values.Select (kv => kv.Key + "=" + kv.Value) ?? new string [0]).Where (s => s != null)));
				if (Top != null)
					Stop (Top);
			}
			if (caller != null && requestCode >= 0)
				caller.OnActivityResult (requestCode, result, data);
		}

		/// <summary>The pictures in the shared Pictures folder, by name; a small PNG is put there if it has none.</summary>
		static List<string> Pictures ()
		{
			var dir = Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryPictures).Path;
			Directory.CreateDirectory (dir);
			var files = Directory.GetFiles (dir, "*", SearchOption.AllDirectories).Where (f => f.EndsWith (".png") || f.EndsWith (".jpg")).OrderBy (f => f).ToList ();
			if (files.Count > 0)
				return files;
			var sample = Path.Combine (dir, "sample.png");
			using (var s = File.Create (sample))
				Android.Graphics.Bitmap.CreateBitmap (64, 64, Android.Graphics.Bitmap.Config.Argb8888).Compress (Android.Graphics.Bitmap.CompressFormat.Png, 100, s);
			return new List<string> { sample };
		}

		/// <summary>Runs on the main thread; at once when called there (or before the phone boots).</summary>
		internal static void RunOnUiThread (Action action)
		{
			if (Main == null || Main.IsCurrent)
				action ();
			else
				Post (action);
		}

		/// <summary>Runs background work (an AsyncTask's DoInBackground) on the thread pool; the app counts as busy until it and the async-void methods it starts end; a failure is a crash.</summary>
		internal static void RunInBackground (Action work)
		{
			var main = Main;
			main?.Begin ();
			System.Threading.Tasks.Task.Run (() => new BackgroundContext (main).Run (work));
		}

		static Type ServiceType (Intent intent) => intent.Class != null && typeof (Service).IsAssignableFrom (intent.Class) ? intent.Class : null;

		static Service Running (Type type)
		{
			if (!services.TryGetValue (type, out var s)) {
				services [type] = s = (Service) New (type);
				s.OnCreate ();
			}
			return s;
		}

		internal static ComponentName StartService (Context from, Intent service)
		{
			if (!(ServiceType (service) is Type t))
				return null;
			Post (() => Running (t).OnStartCommand (service, 0, ++startId));
			return service.Component;
		}

		internal static bool StopService (Context from, Intent service)
		{
			if (!(ServiceType (service) is Type t))
				return false;
			Post (() => {
				if (services.Remove (t, out var s))
					s.OnDestroy ();
			});
			return true;
		}

		internal static void StopSelf (Service service) => Post (() => {
			if (services.Remove (service.GetType ()))
				service.OnDestroy ();
		});

		internal static bool BindService (Context from, Intent service, IServiceConnection conn, Bind flags)
		{
			if (!(ServiceType (service) is Type t))
				return false;
			Post (() => {
				if (!flags.HasFlag (Bind.AutoCreate) && !services.ContainsKey (t))
					return;
				var binder = Running (t).OnBind (service);
				if (binder != null)
					conn.OnServiceConnected (service.Component, binder);
			});
			return true;
		}

		internal static void UnbindService (Context from, IServiceConnection conn)
		{
		}

		/// <summary>The app registers no receivers, so a broadcast reaches none.</summary>
		internal static void SendBroadcast (Context from, Intent intent)
		{
		}

		/// <summary>Asks the user in a system dialog (Allow / Deny) for the permissions not yet granted, then tells the activity.</summary>
		internal static void RequestPermissions (Activity activity, string[] permissions, int requestCode) => Post (() => {
			var missing = permissions.Where (p => !GrantedPermissions.Contains (p)).ToArray ();
			void Answer (bool allow)
			{
				if (allow) {
					GrantedPermissions.UnionWith (missing);
					if (Main != null)
						File.WriteAllLines (Path.Combine (DataDir, "permissions"), GrantedPermissions);
				}
				activity.OnRequestPermissionsResult (requestCode, permissions, permissions.Select (p => GrantedPermissions.Contains (p) ? Permission.Granted : Permission.Denied).ToArray ());
			}
			if (missing.Length == 0) {
				Answer (true);
				return;
			}
			var d = new AlertDialog.Builder (activity).SetCancelable (false)
				.SetMessage ("Allow the app to use: " + string.Join (", ", missing.Select (p => p.Substring (p.LastIndexOf ('.') + 1).ToLowerInvariant ().Replace ('_', ' '))) + "?")
				.SetPositiveButton ("Allow", (s, e) => Answer (true)).SetNegativeButton ("Deny", (s, e) => Answer (false)).Create ();
			d.SetTitle ("Permission");
			d.Show ();
		});

		/// <summary>Loads the granted permissions kept in the data folder.</summary>
		internal static void LoadPermissions ()
		{
			var file = Path.Combine (DataDir, "permissions");
			if (File.Exists (file))
				GrantedPermissions.UnionWith (File.ReadAllLines (file));
		}

		static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object> ();

		/// <summary>The system service by name (one per device; a layout inflater per context); null for an unknown name, as on Android.</summary>
		internal static Java.Lang.Object GetSystemService (Context context, string name)
		{
			if (name == Context.LayoutInflaterService)
				return new LayoutInflater (context);
			lock (systemServices) {
				if (!systemServices.TryGetValue (name, out var s))
					systemServices [name] = s = name switch {
						Context.ConnectivityService => new ConnectivityManager (),
						Context.InputMethodService => new InputMethodManager (),
						Context.NotificationService => new NotificationManager (),
						_ => null,
					};
				return s;
			}
		}

		/// <summary>The media provider: one row (_id, _data) per picture of the Pictures folder; other providers answer null, as an unknown one does.</summary>
		internal static ICursor Query (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			var media = MediaStore.Images.Media.ExternalContentUri.ToString ();
			var s = uri.ToString ();
			if (!s.StartsWith (media))
				return null;
			var only = s.Length > media.Length ? s.Substring (media.Length + 1) : selection == "_id=?" ? selectionArgs [0] : null;
			projection ??= new [] { "_id", "_data" };
			var c = new MatrixCursor (projection);
			var pictures = Pictures ();
			for (int i = 0; i < pictures.Count; i++)
				if (only == null || only == (i + 1).ToString ())
					c.AddRow (projection.Select (p => p == "_id" ? (Java.Lang.Object) (i + 1) : p == "_data" ? pictures [i] : null).ToArray ());
			return c;
		}

		/// <summary>The camera and the gallery (the device's own) take their intents; no other activity outside the app is listed.</summary>
		internal static IList<ResolveInfo> QueryIntentActivities (Intent intent) =>
			intent.Action == MediaStore.ActionImageCapture || intent.Action == Intent.ActionGetContent ? new List<ResolveInfo> { new ResolveInfo () } : new List<ResolveInfo> ();

		/// <summary>Styled attribute values by index of <paramref name="attrs"/>, from a layout element.</summary>
		internal static IDictionary<int, string> ResolveAttributes (IAttributeSet set, int[] attrs) => AppResources.ResolveAttributes (set, attrs);

		internal static void ShowDialog (Dialog dialog)
		{
			lock (Dialogs)
				Dialogs.Add (dialog);
		}

		internal static void DismissDialog (Dialog dialog)
		{
			lock (Dialogs)
				Dialogs.Remove (dialog);
		}
	}
}
