// Stand-in for Android.Widget.PopupWindow: a floating view; the ones showing are listed in Showing.
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
	public class PopupWindow : Java.Lang.Object
	{
		/// <summary>The popups now showing, oldest first.</summary>
		internal static readonly List<PopupWindow> Showing = new List<PopupWindow> ();

		public PopupWindow (View contentView, int width, int height)
		{
			ContentView = contentView;
			Width = width;
			Height = height;
		}

		public View ContentView { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public bool OutsideTouchable { get; set; }
		public Drawable Background { get; private set; }
		internal View Anchor { get; private set; }

		public bool IsShowing {
			get {
				lock (Showing)
					return Showing.Contains (this);
			}
		}

		public void SetBackgroundDrawable (Drawable background)
		{
			Background = background;
		}

		public void ShowAsDropDown (View anchor) => ShowAsDropDown (anchor, 0, 0);

		public void ShowAsDropDown (View anchor, int xoff, int yoff)
		{
			Anchor = anchor;
			lock (Showing)
				if (!Showing.Contains (this))
					Showing.Add (this);
		}

		public void Dismiss ()
		{
			lock (Showing)
				Showing.Remove (this);
		}
	}
}
