// Stand-in for Android.App.Activity: one screen; keeps its Intent, content view, title, result and action bar.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public class Activity : ContextWrapper
	{
		ActionBar actionBar;
		Window window;
		LayoutInflater inflater;

		public Intent Intent { get; set; }

		public Application Application => Device.Application;

		public string Title { get; set; }

		public bool IsFinishing { get; private set; }

		/// <summary>The root of the view tree set by SetContentView.</summary>
		internal View ContentView { get; private set; }

		internal Result ResultCode { get; private set; } = Result.Canceled;

		internal Intent ResultData { get; private set; }

		/// <summary>Where the activity is in its life (for the device's runtime).</summary>
		internal bool Started, Resumed, Destroyed;

		/// <summary>The activity that started this one for a result, and its request code.</summary>
		internal Activity Caller;
		internal int RequestCode = -1;

		public Window Window => window ??= new Window (this);

		public LayoutInflater LayoutInflater => inflater ??= new LayoutInflater (this);

		/// <summary>Null when the window has no title bar, as on Android.</summary>
		public ActionBar ActionBar => Window.Features.Contains (WindowFeatures.NoTitle) ? null : actionBar ??= new ActionBar (this);

		public override Java.Lang.Object GetSystemService (string name) => name == LayoutInflaterService ? LayoutInflater : base.GetSystemService (name);

		public View CurrentFocus => FindFocus (ContentView);

		static View FindFocus (View v)
		{
			if (v == null || v.IsFocused)
				return v;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					if (FindFocus (g.GetChildAt (i)) is View f)
						return f;
			return null;
		}

		public bool RequestWindowFeature (WindowFeatures featureId) => Window.RequestFeature (featureId);

		public void SetTitle (int titleId) => Title = GetString (titleId);

		public virtual void SetContentView (int layoutResID) => SetContentView (LayoutInflater.Inflate (layoutResID, null));

		public virtual void SetContentView (View view) => ContentView = view;

		/// <summary>Searches the window: the content, then the action bar's custom view.</summary>
		public View FindViewById (int id) => ContentView?.FindViewById (id) ?? (ActionBar == null ? null : actionBar.CustomView?.FindViewById (id));

		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);

		protected internal virtual void OnCreate (Bundle savedInstanceState)
		{
		}

		protected internal virtual void OnStart ()
		{
		}

		protected internal virtual void OnResume ()
		{
		}

		protected internal virtual void OnPause ()
		{
		}

		protected internal virtual void OnStop ()
		{
		}

		protected internal virtual void OnDestroy ()
		{
		}

		protected virtual void OnSaveInstanceState (Bundle outState)
		{
		}

		public virtual void OnBackPressed () => Finish ();

		public virtual void OnWindowFocusChanged (bool hasFocus)
		{
		}

		public virtual bool OnTouchEvent (MotionEvent e) => false;

		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;

		protected internal virtual void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
		}

		public virtual void OnRequestPermissionsResult (int requestCode, string[] permissions, Permission[] grantResults)
		{
		}

		public void RequestPermissions (string[] permissions, int requestCode) => Device.RequestPermissions (this, permissions, requestCode);

		public virtual void StartActivityForResult (Intent intent, int requestCode) => Device.StartActivity (this, intent, requestCode);

		public void SetResult (Result resultCode) => SetResult (resultCode, null);

		public void SetResult (Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish ()
		{
			IsFinishing = true;
			Device.Finish (this);
		}

		public void RunOnUiThread (Action action) => Device.RunOnUiThread (action);

		public void ShowDialog (int id) => OnCreateDialog (id)?.Show ();

		protected internal virtual Dialog OnCreateDialog (int id) => null;
	}
}
