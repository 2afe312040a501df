// Stand-in for Android.App.ActionBar: an activity's title bar; keeps its custom view, display options and tabs, and raises tab events on selection.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.App
{
	public class ActionBar : Java.Lang.Object
	{
		readonly Context context;
		readonly List<Tab> tabs = new List<Tab> ();
		Tab selected;

		internal ActionBar (Context context)
		{
			this.context = context;
		}

		public bool IsShowing { get; private set; } = true;
		public View CustomView { get; private set; }
		public ActionBarDisplayOptions DisplayOptions { get; set; } = ActionBarDisplayOptions.ShowHome | ActionBarDisplayOptions.ShowTitle;
		public ActionBarNavigationMode NavigationMode { get; set; }
		public int SelectedNavigationIndex => tabs.IndexOf (selected);

		public void Hide () => IsShowing = false;

		public void SetCustomView (int resId) => SetCustomView (LayoutInflater.From (context).Inflate (resId, null));

		public void SetCustomView (View view) => SetCustomView (view, new LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

		public void SetCustomView (View view, LayoutParams layoutParams)
		{
			if (view != null)
				view.LayoutParameters = layoutParams;
			CustomView = view;
		}

		void SetOption (ActionBarDisplayOptions option, bool on) => DisplayOptions = on ? DisplayOptions | option : DisplayOptions & ~option;

		public void SetDisplayHomeAsUpEnabled (bool showHomeAsUp) => SetOption (ActionBarDisplayOptions.HomeAsUp, showHomeAsUp);
		public void SetDisplayShowCustomEnabled (bool showCustom) => SetOption (ActionBarDisplayOptions.ShowCustom, showCustom);
		public void SetDisplayShowHomeEnabled (bool showHome) => SetOption (ActionBarDisplayOptions.ShowHome, showHome);
		public void SetDisplayShowTitleEnabled (bool showTitle) => SetOption (ActionBarDisplayOptions.ShowTitle, showTitle);

		public void SetSelectedNavigationItem (int position) => SelectTab (tabs [position]);

		public Tab NewTab () => new Tab (this);

		public void AddTab (Tab tab)
		{
			tabs.Add (tab);
			if (selected == null)
				SelectTab (tab);
		}

		public void SelectTab (Tab tab)
		{
			if (tab == selected) {
				tab?.Reselected ();
				return;
			}
			var old = selected;
			selected = tab;
			old?.Unselected ();
			tab?.Selected ();
		}

		public class Tab : Java.Lang.Object
		{
			readonly ActionBar owner;

			internal Tab (ActionBar owner)
			{
				this.owner = owner;
			}

			public string Text { get; set; }

			public Tab SetText (string text)
			{
				Text = text;
				return this;
			}

			public Tab SetText (int resId) => SetText (owner.context.GetString (resId));

			public event EventHandler<TabEventArgs> TabSelected;
			public event EventHandler<TabEventArgs> TabUnselected;
			public event EventHandler<TabEventArgs> TabReselected;

			internal void Selected () => TabSelected?.Invoke (this, new TabEventArgs ());
			internal void Unselected () => TabUnselected?.Invoke (this, new TabEventArgs ());
			internal void Reselected () => TabReselected?.Invoke (this, new TabEventArgs ());
		}

		public class TabEventArgs : EventArgs
		{
		}

		public class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams (int width, int height)
				: base (width, height)
			{
			}

			public LayoutParams (int width, int height, GravityFlags gravity)
				: base (width, height)
			{
				Gravity = gravity;
			}

			public GravityFlags Gravity { get; set; }
		}
	}
}
