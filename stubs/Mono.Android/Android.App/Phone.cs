// Part of the device stand-in: the phone as its user sees it (for the start and the tests): boot, the screen as text, and the touches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;

namespace Android.App
{
	public static class Phone
	{
		static int toastMark, eventMark;

		/// <summary>Boots the phone with the app: its data folder (wiped first if asked; the device's root, with its shared storage), resources and manifest, the [Application] class, then the MainLauncher activity.</summary>
		public static void Boot (Assembly app, string dataDir, bool wipe)
		{
			if (Device.Main != null)
				throw new InvalidOperationException ("The phone is already on");
			Device.DataDir = Path.GetFullPath (dataDir);
			if (wipe && Directory.Exists (Device.DataDir))
				Directory.Delete (Device.DataDir, true);
			Directory.CreateDirectory (Device.DataDir);
			// The data folder is the device's root: its shared storage is there, and relative paths resolve from it.
			Directory.CreateDirectory (Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryPictures).Path);
			Directory.SetCurrentDirectory (Device.DataDir);
			Device.App = app;
			AppResources.Load (app);
			Device.LoadPermissions ();
			Device.Main = new MainThread ();
			Touch (() => {
				var type = app.GetTypes ().FirstOrDefault (t => t.IsDefined (typeof (ApplicationAttribute))) ?? typeof (Application);
				((Application) Device.New (type)).OnCreate ();
				Launch ();
			});
		}

		static void Launch ()
		{
			var main = Device.App.GetTypes ().First (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);
			var intent = new Intent (Device.Application, main).SetAction (Intent.ActionMain).AddCategory ("android.intent.category.LAUNCHER");
			Device.StartActivity (Device.Application, intent.AddFlags (ActivityFlags.NewTask), -1);
		}

		/// <summary>Waits until the app has nothing left to do (no queued input, async-void method, background task or HTTP request); false on timeout.</summary>
		public static bool WaitIdle (TimeSpan timeout) => Device.Main.WaitIdle (timeout);

		/// <summary>The activity on the screen (null when none is, e.g. under another app).</summary>
		public static Activity Current => Run (() => Device.Outside.Count > 0 ? null : Device.Top);

		/// <summary>Power off: the process ends.</summary>
		public static void PowerOff () => System.Environment.Exit (0);

		static T Run<T> (Func<T> f)
		{
			T result = default;
			Device.Main.Send (_ => result = f (), null);
			return result;
		}

		/// <summary>Runs a touch on the main thread (a new one, unless it goes on the last); what the app throws is a crash on the screen, not the caller's error.</summary>
		static void Touch (Action touch, bool goesOn = false)
		{
			if (!goesOn) {
				toastMark = Toast.Shown.Count;
				eventMark = Device.Events.Count;
			}
			Device.Main.Send (_ => {
				try {
					touch ();
				} catch (Exception e) {
					Device.Crash (e);
				}
			}, null);
		}

		static InputMethodManager Keyboard => (InputMethodManager) Device.GetSystemService (null, Context.InputMethodService);

		static Dialog TopDialog ()
		{
			lock (Device.Dialogs)
				return Device.Dialogs.LastOrDefault (d => d.Context == Device.Top || !(d.Context is Activity));
		}

		/// <summary>A group of views on the screen: its heading, its root view and whether touches reach it (a dialog covers what is under it).</summary>
		record Group (string Heading, View Root, bool Touchable);

		static List<Group> Groups ()
		{
			var groups = new List<Group> ();
			var a = Device.Top;
			if (Device.Outside.Count > 0 || a == null)
				return groups;
			var dialog = TopDialog ();
			var bar = a.ActionBar;
			if (bar != null && bar.IsShowing && bar.DisplayOptions.HasFlag (ActionBarDisplayOptions.ShowCustom))
				groups.Add (new Group ("-- action bar", bar.CustomView, dialog == null));
			groups.Add (new Group (null, a.ContentView, dialog == null));
			lock (PopupWindow.Showing)
				groups.AddRange (PopupWindow.Showing.Select (p => new Group ("-- popup", p.ContentView, dialog == null)));
			if (dialog is AlertDialog ad) {
				groups.Add (new Group ("-- dialog" + (ad.Title == null ? "" : " \"" + ad.Title + "\"") + (ad.Message == null ? "" : ": " + ad.Message)
					+ (ad is DatePickerDialog dp ? " date " + dp.Date.ToString ("yyyy-MM-dd") : "")
					+ string.Concat (ad.Buttons.Select (b => " [" + b.Key.ToString ().ToLowerInvariant () + ": " + b.Value.Key + "]")), ad.CustomTitle, true));
				groups.Add (new Group (null, ad.View, true));
			} else if (dialog != null)
				groups.Add (new Group ("-- dialog" + (dialog.Title == null ? "" : " \"" + dialog.Title + "\""), null, true));
			return groups;
		}

		record Item (View View, int Depth, int Row, bool Touchable)
		{
			public string Name;
		}

		/// <summary>The visible views worth a line (a text, an image or a leaf's background, a row, a pager's page, or an id on a view that takes touches), in tree order; a repeated id name gets #N.</summary>
		static List<Item> Items (List<Group> groups)
		{
			var items = new List<Item> ();
			void Walk (View v, int depth, int row, bool touchable)
			{
				if (v == null || v.Visibility != ViewStates.Visible)
					return;
				bool shown = row >= 0 || Describe (v) != "" || IdName (v) != null && (v.Clickable || v.HasOnClickListeners || v is AdapterView);
				if (shown)
					items.Add (new Item (v, depth, row, touchable) { Name = IdName (v) });
				if (v is ViewGroup g)
					for (int i = 0; i < g.ChildCount; i++)
						Walk (g.GetChildAt (i), shown ? depth + 1 : depth, v is AdapterView ? i : -1, touchable);
			}
			foreach (var g in groups)
				Walk (g.Root, 1, -1, g.Touchable);
			foreach (var same in items.Where (i => i.Name != null).GroupBy (i => i.Name).Where (s => s.Count () > 1))
				foreach (var (item, n) in same.Select ((item, n) => (item, n)))
					item.Name += "#" + (n + 1);
			return items;
		}

		static string IdName (View v) => v.Id == -1 ? null : AppResources.Name ("id", v.Id);

		static string Describe (View v)
		{
			string Text (TextView t) => t.Text.Length == 0 ? "" : "\"" + (t.TransformationMethod?.GetTransformationFormatted (t.TextFormatted, t).ToString () ?? t.Text).Replace ("\n", "\\n") + "\"";
			return v switch {
				CompoundButton c => (c.Checked ? "[x] " : "[ ] ") + Text (c),
				TextView t when t.Text.Length > 0 || t.BackgroundResource == 0 => Text (t),
				WebView w => "url=" + w.Url,
				Spinner s => s.Count + " rows, selected " + s.SelectedItemPosition,
				AdapterView a => a.Count + " rows",
				ImageView i => i.ImageResource != 0 ? "@drawable/" + AppResources.Name ("drawable", i.ImageResource)
					: i.Drawable is ResourceDrawable r ? "@drawable/" + AppResources.Name ("drawable", r.ResourceId)
					: i.ImageUri != null ? i.ImageUri.ToString () : i.ImageBitmap != null || i.Drawable != null ? "image" : "",
				ProgressBar p => p.Progress + "/" + p.Max,
				ViewGroup g when g.GetType ().GetProperty ("CurrentItem") is PropertyInfo page => "page " + page.GetValue (g),
				_ when v is not ViewGroup && v.BackgroundResource != 0 => "@drawable/" + AppResources.Name ("drawable", v.BackgroundResource),
				_ => "",
			};
		}

		/// <summary>The screen as text: the activity (or another app over it), its visible views with id name, type and text, dialogs, popups, what happened since the last touch (toasts, other apps' answers, crashes), notifications and the keyboard.</summary>
		public static string Screen () => Run (() => {
			var sb = new StringBuilder ();
			var a = Device.Top;
			sb.AppendLine (Device.Outside.Count > 0 && Device.Outside [^1] == "home screen" ? "== home screen (the app is in the background) =="
				: Device.Outside.Count > 0 ? "== " + Device.Outside [^1] + " (another app; Back returns to the app) =="
				: a == null ? "== home screen (the app shows nothing) =="
				: "== " + a.GetType ().Name + (string.IsNullOrEmpty (a.Title) ? "" : " \"" + a.Title + "\"") + " =="
					+ (Device.Activities.Count > 1 ? " (under it: " + string.Join (", ", Device.Activities.SkipLast (1).Reverse ().Select (b => b.GetType ().Name)) + ")" : ""));
			var groups = Groups ();
			var items = Items (groups);
			foreach (var g in groups) {
				if (g.Heading != null)
					sb.AppendLine (g.Heading);
				foreach (var i in items.Where (i => Root (i.View) == g.Root))
					sb.Append (' ', i.Depth * 2).Append (i.Row >= 0 ? "[" + i.Row + "] " : "").Append (i.Name == null ? "" : i.Name + ": ").Append (i.View.GetType ().Name)
						.Append (Describe (i.View) is string d && d != "" ? " " + d : "").Append (i.View.Enabled ? "" : " (disabled)").AppendLine (i.View.IsFocused ? " (focused)" : "");
			}
			lock (Device.Events)
				foreach (var e in Device.Events.Skip (eventMark))
					sb.AppendLine ("-- " + e);
			lock (Toast.Shown)
				foreach (var t in Toast.Shown.Skip (toastMark))
					sb.AppendLine ("-- toast: " + t);
			var notifications = ((NotificationManager) Device.GetSystemService (null, Context.NotificationService)).Posted;
			lock (notifications)
				foreach (var n in notifications)
					sb.AppendLine ("-- notification " + n.Key + ": " + n.Value.Title + ": " + n.Value.Text);
			if (Keyboard.IsShowing)
				sb.AppendLine ("-- keyboard shown");
			return sb.ToString ();
		});

		static View Root (View v)
		{
			while (v.Parent is View p)
				v = p;
			return v;
		}

		/// <summary>The view on the screen with that id name ("name" or "name#N" for the N-th of that name).</summary>
		static View Find (string name) => Run (() => {
			var item = Items (Groups ()).FirstOrDefault (i => i.Name == name) ?? throw new ArgumentException ("No view " + name + " on the screen");
			return item.Touchable ? item.View : throw new InvalidOperationException (name + " is under a dialog");
		});

		/// <summary>A tap: the view and then its parents get the touch until one takes it (a row of a list reports an item click); focusable text fields take the focus and show the keyboard.</summary>
		public static void Tap (string id)
		{
			var v = Find (id);
			Touch (() => {
				long t = System.Environment.TickCount64;
				var down = MotionEvent.Obtain (t, t, MotionEventActions.Down, 0, 0, 0);
				var up = MotionEvent.Obtain (t, t + 50, MotionEventActions.Up, 0, 0, 0);
				if (v is EditText && v.Enabled) {
					v.RequestFocus ();
					Keyboard.ShowSoftInput (v, 0);
				}
				for (var x = v; x != null; x = x.Parent as View) {
					if (!x.Enabled && (x.Clickable || x.HasOnClickListeners))
						return;
					if (x.DispatchTouchEvent (down)) {
						x.DispatchTouchEvent (up);
						return;
					}
					if (x.Parent is AdapterView list) {
						list.PerformItemClick (list.IndexOfChild (x));
						return;
					}
				}
				Device.Top?.OnTouchEvent (down);
				Device.Top?.OnTouchEvent (up);
			});
		}

		/// <summary>A pull down on a view: the view and then its parents get the drag until one takes it (pull to refresh).</summary>
		public static void Pull (string id)
		{
			var v = Find (id);
			Touch (() => {
				long t = System.Environment.TickCount64;
				for (var x = v; x != null; x = x.Parent as View)
					if (x.DispatchTouchEvent (MotionEvent.Obtain (t, t, MotionEventActions.Down, 0, 0, 0))) {
						x.DispatchTouchEvent (MotionEvent.Obtain (t, t + 100, MotionEventActions.Move, 0, 400, 0));
						x.DispatchTouchEvent (MotionEvent.Obtain (t, t + 200, MotionEventActions.Up, 0, 400, 0));
						return;
					}
			});
		}

		/// <summary>A long press: the view and then its parents until one takes it (a row of a list reports an item long click).</summary>
		public static void LongTap (string id)
		{
			var v = Find (id);
			Touch (() => {
				for (var x = v; x != null; x = x.Parent as View)
					if (x.Parent is AdapterView list ? list.PerformItemLongClick (list.IndexOfChild (x)) : x.Enabled && x.PerformLongClick ())
						return;
			});
		}

		/// <summary>Types into a text field as on the keyboard: the field takes the focus, its text is replaced character by character, the app going idle after each; "\n" presses Enter.</summary>
		public static void Type (string id, string text)
		{
			if (!(Find (id) is TextView v) || !v.Enabled)
				throw new ArgumentException (id + " is not a text field that takes typing");
			Touch (() => {
				v.RequestFocus ();
				Keyboard.ShowSoftInput (v, 0);
				if (v.Text.Length > 0)
					v.Text = "";
			});
			foreach (char c in text) {
				Device.Main.WaitIdle (TimeSpan.FromSeconds (30), 0);
				Touch (() => {
					if (c == '\n') {
						v.DispatchKeyEvent (new KeyEvent (KeyEventActions.Down, Keycode.Enter));
						v.DispatchKeyEvent (new KeyEvent (KeyEventActions.Up, Keycode.Enter));
					} else
						v.Text += c;
				}, true);
			}
		}

		/// <summary>A user's scroll of a list that brings the row at position to the top (rows past the end scroll to the end).</summary>
		public static void Scroll (string id, int row)
		{
			if (!(Find (id) is AbsListView l))
				throw new ArgumentException (id + " is not a list");
			Touch (() => l.ScrollTo (row));
		}

		/// <summary>Picks the row at position (as the screen numbers it) of a list, grid or spinner, the page of a pager, or a seek bar's value.</summary>
		public static void Pick (string id, int row)
		{
			var v = Find (id);
			Touch (() => {
				if (v is AdapterView a && (row < 0 || row >= a.Count))
					throw new ArgumentException (id + " has no row " + row);
				if (v is Spinner s)
					s.SetSelection (row);
				else if (v is AbsListView l) {
					l.ScrollTo (row);
					l.PerformItemClick (row);
				} else if (v is AdapterView a2)
					a2.PerformItemClick (row);
				else if (v is SeekBar bar)
					bar.Drag (row);
				else if (v.GetType ().GetProperty ("CurrentItem") is PropertyInfo page)
					page.SetValue (v, row);
				else
					throw new ArgumentException (id + " has no rows");
			});
		}

		/// <summary>The Back key: hides the keyboard, else leaves another app's screen, else closes a popup or a cancelable dialog, else tells the activity.</summary>
		public static void Back () => Touch (() => {
			var d = TopDialog ();
			if (Keyboard.IsShowing)
				Keyboard.HideSoftInputFromWindow (null, 0);
			else if (Device.Outside.Count > 0) {
				if (Device.Outside [^1] == "home screen")
					return;
				Device.Outside.RemoveAt (Device.Outside.Count - 1);
				if (Device.Outside.Count == 0 && Device.Top != null)
					Device.Resume (Device.Top);
			} else if (PopupWindow.Showing.LastOrDefault () is PopupWindow p)
				p.Dismiss ();
			else if (d != null) {
				if (d.Cancelable)
					d.Cancel ();
			} else
				Device.Top?.OnBackPressed ();
		});

		/// <summary>Presses a button of the dialog on the screen: "positive", "negative", "neutral" or the button's text; on a date picker, a date (yyyy-MM-dd) is picked.</summary>
		public static void PressDialogButton (string button)
		{
			var d = Run (TopDialog) as AlertDialog ?? throw new InvalidOperationException ("No dialog with buttons on the screen");
			if (d is DatePickerDialog picker && DateTime.TryParse (button, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var date)) {
				Touch (() => picker.Pick (date));
				return;
			}
			var which = d.Buttons.Keys.Cast<DialogButtonType?> ().FirstOrDefault (k => k.ToString ().Equals (button, StringComparison.OrdinalIgnoreCase)
				|| d.Buttons [k.Value].Key?.Equals (button, StringComparison.OrdinalIgnoreCase) == true)
				?? (d is DatePickerDialog && button == "positive" ? DialogButtonType.Positive : throw new ArgumentException ("The dialog has no button " + button));
			Touch (() => {
				if (d is DatePickerDialog dp && which == DialogButtonType.Positive)
					dp.Pick (dp.Date);
				else
					d.Press (which);
			});
		}

		/// <summary>Follows a link in the web view on the screen.</summary>
		public static void FollowLink (string url)
		{
			var w = Run (() => Items (Groups ()).Select (i => i.View).OfType<WebView> ().FirstOrDefault ()) ?? throw new InvalidOperationException ("No web view on the screen");
			Touch (() => w.FollowLink (url));
		}

		/// <summary>Taps the file field of the page in the web view on the screen.</summary>
		public static void ChooseFile ()
		{
			var w = Run (() => Items (Groups ()).Select (i => i.View).OfType<WebView> ().FirstOrDefault ()) ?? throw new InvalidOperationException ("No web view on the screen");
			Touch (w.ChooseFile);
		}

		static Type Component (string name, Type kind) => Device.App.GetTypes ().FirstOrDefault (t => kind.IsAssignableFrom (t) && (t.Name == name || t.FullName == name))
			?? throw new ArgumentException ("The app has no " + kind.Name.ToLowerInvariant () + " " + name);

		static Intent SystemIntent (Type type, string action, IDictionary<string, object> extras)
		{
			var b = new Bundle ();
			foreach (var kv in extras ?? new Dictionary<string, object> ())
				b.Set (kv.Key, kv.Value);
			return new Intent (Device.Application, type).SetAction (action).AddFlags (ActivityFlags.NewTask).PutExtras (b);
		}

		/// <summary>Opens an activity of the app (class name, short or full) by an intent with these extras, as the system does for a notification or a link; with no activity, taps the app's icon (the app comes to the front, or starts).</summary>
		public static void Open (string activity, IDictionary<string, object> extras)
		{
			var type = activity == null ? null : Component (activity, typeof (Activity));
			Touch (() => {
				if (type != null)
					Device.StartActivity (Device.Application, SystemIntent (type, null, extras), -1);
				else if (Device.Top != null)
					Device.Resume (Device.Top);
				else
					Launch ();
			});
		}

		/// <summary>Starts a service of the app by an intent with this action and extras, as the system does (e.g. a push message: com.google.android.c2dm.intent.RECEIVE).</summary>
		public static void StartService (string service, string action, IDictionary<string, object> extras)
		{
			var type = Component (service, typeof (Service));
			Touch (() => Device.StartService (Device.Application, SystemIntent (type, action, extras)));
		}

		/// <summary>Touches a posted notification (by its id): its intent starts and, if it cancels itself, it goes.</summary>
		public static void TapNotification (int id)
		{
			var manager = (NotificationManager) Device.GetSystemService (null, Context.NotificationService);
			Notification n;
			lock (manager.Posted)
				if (!manager.Posted.TryGetValue (id, out n))
					throw new ArgumentException ("No notification " + id);
			Touch (() => {
				if (n.AutoCancel)
					manager.Cancel (id);
				n.ContentIntent?.Send ();
			});
		}
	}
}
