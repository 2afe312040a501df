// Stand-in for Android.App.Dialog: a window over the current activity with a title and content; shown, cancelled (raising CancelEvent) and dismissed, not drawn.
using System;
using Android.Content;
using Android.Views;

namespace Android.App
{
	public class Dialog : Java.Lang.Object
	{
		Window window;

		public Dialog (Context context)
		{
			Context = context;
		}

		public Dialog (Context context, int themeResId)
			: this (context)
		{
		}

		public Context Context { get; }
		public bool IsShowing { get; private set; }
		public Window Window => window ??= new Window (Context);
		internal string Title { get; private set; }
		internal bool Cancelable { get; private set; } = true;

		public virtual void SetTitle (string title) => Title = title;

		public void SetTitle (int titleId) => SetTitle (Context.GetString (titleId));

		public void SetCancelable (bool flag) => Cancelable = flag;

		public bool RequestWindowFeature (int featureId) => Window.RequestFeature ((WindowFeatures) featureId);

		public virtual void Show ()
		{
			if (IsShowing)
				return;
			IsShowing = true;
			Device.ShowDialog (this);
		}

		public void Hide ()
		{
			if (IsShowing) {
				IsShowing = false;
				Device.DismissDialog (this);
			}
		}

		public virtual void Dismiss ()
		{
			if (!IsShowing)
				return;
			Hide ();
		}

		public event EventHandler CancelEvent;

		public void Cancel ()
		{
			Dismiss ();
			CancelEvent?.Invoke (this, EventArgs.Empty);
		}
	}
}
