// Stand-in for Android.App.AlertDialog (and its Builder): a dialog with a message, optional views and up to three buttons; pressing a button calls its handler and dismisses.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.App
{
	public class AlertDialog : Dialog
	{
		public const int ThemeHoloLight = 3;

		internal readonly SortedDictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons =
			new SortedDictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> ();

		protected AlertDialog (Context context)
			: base (context)
		{
		}

		protected AlertDialog (Context context, int themeResId)
			: base (context, themeResId)
		{
		}

		internal string Message { get; private set; }
		internal View View { get; private set; }
		internal View CustomTitle { get; private set; }

		public void SetMessage (string message) => Message = message;

		public void SetView (View view) => View = view;

		public void SetCustomTitle (View customTitleView) => CustomTitle = customTitleView;

		public void SetButton (DialogButtonType whichButton, string text, EventHandler<DialogClickEventArgs> handler) =>
			Buttons [whichButton] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>> (text, handler);

		public void SetButton (string text, EventHandler<DialogClickEventArgs> handler) => SetButton (DialogButtonType.Positive, text, handler);
		public void SetButton2 (string text, EventHandler<DialogClickEventArgs> handler) => SetButton (DialogButtonType.Negative, text, handler);
		public void SetButton3 (string text, EventHandler<DialogClickEventArgs> handler) => SetButton (DialogButtonType.Neutral, text, handler);

		/// <summary>Presses a button as the user does: its handler runs, then the dialog is dismissed.</summary>
		internal void Press (DialogButtonType which)
		{
			if (Buttons.TryGetValue (which, out var b))
				b.Value?.Invoke (this, new DialogClickEventArgs ((int) which));
			Dismiss ();
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context context;
			readonly int theme;
			readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>> ();
			bool cancelable = true;

			public Builder (Context context)
				: this (context, 0)
			{
			}

			public Builder (Context context, int themeResId)
			{
				this.context = context;
				theme = themeResId;
			}

			Builder Step (Action<AlertDialog> step)
			{
				steps.Add (step);
				return this;
			}

			public Builder SetTitle (string title) => Step (d => d.SetTitle (title));
			public Builder SetMessage (string message) => Step (d => d.SetMessage (message));
			public Builder SetView (View view) => Step (d => d.SetView (view));
			public Builder SetCustomTitle (View customTitleView) => Step (d => d.SetCustomTitle (customTitleView));
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) => Step (d => d.SetButton (DialogButtonType.Positive, text, handler));
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) => Step (d => d.SetButton (DialogButtonType.Negative, text, handler));

			public Builder SetCancelable (bool cancelable)
			{
				this.cancelable = cancelable;
				return this;
			}

			public AlertDialog Create ()
			{
				var d = new AlertDialog (context, theme);
				d.SetCancelable (cancelable);
				steps.ForEach (s => s (d));
				return d;
			}

			public AlertDialog Show ()
			{
				var d = Create ();
				d.Show ();
				return d;
			}
		}
	}
}
