// Stand-in for Android.Views.View: keeps its state (id, tags, visibility, layout, background) and raises its events when touched.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
		static int nextGeneratedId = 1;
		Dictionary<int, Java.Lang.Object> keyedTags;
		ViewPropertyAnimator animator;

		public View (Context context)
		{
			Context = context;
		}

		public View (Context context, IAttributeSet attrs) : this (context)
		{
		}

		public View (Context context, IAttributeSet attrs, int defStyleAttr) : this (context)
		{
		}

		public Context Context { get; }
		public Android.Content.Res.Resources Resources => Context.Resources;
		public virtual int Id { get; set; } = -1;
		public virtual Java.Lang.Object Tag { get; set; }
		public virtual ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Clickable { get; set; }
		public virtual bool Focusable { get; set; }
		public virtual bool FocusableInTouchMode { get; set; }
		public virtual bool Selected { get; set; }
		public bool IsFocused { get; private set; }
		public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
		public virtual Drawable Background { get; set; }
		public IViewParent Parent { get; internal set; }
		internal int BackgroundResource { get; private set; }
		internal Color? BackgroundColor { get; private set; }
		public virtual float Rotation { get; set; }
		public virtual float TranslationY { get; set; }
		public virtual float Alpha { get; set; } = 1;
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Right { get; private set; }
		public int Bottom { get; private set; }
		public int Width => Right - Left;
		public int Height => Bottom - Top;

		/// <summary>No window exists, so there is no window token.</summary>
		public IBinder WindowToken => null;

		public View RootView {
			get {
				View v = this;
				while (v.Parent is View p)
					v = p;
				return v;
			}
		}

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<KeyEventArgs> KeyPress;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public virtual bool HasOnClickListeners => Click != null;

		public static int GenerateViewId () => nextGeneratedId++;

		public virtual bool PerformClick ()
		{
			if (Click == null)
				return false;
			Click (this, EventArgs.Empty);
			return true;
		}

		public virtual bool PerformLongClick ()
		{
			if (LongClick == null)
				return false;
			var e = new LongClickEventArgs (true);
			LongClick (this, e);
			return e.Handled;
		}

		/// <summary>Delivers a touch: the Touch handlers first, else OnTouchEvent.</summary>
		public virtual bool DispatchTouchEvent (MotionEvent e)
		{
			if (Touch != null && Enabled) {
				var args = new TouchEventArgs (true, e);
				Touch (this, args);
				if (args.Handled)
					return true;
			}
			return OnTouchEvent (e);
		}

		public virtual bool OnTouchEvent (MotionEvent e)
		{
			if (!Enabled || !Clickable && Click == null)
				return false;
			if (e.Action == MotionEventActions.Up)
				PerformClick ();
			return true;
		}

		/// <summary>Delivers a key: the KeyPress handlers get it; returns whether one handled it.</summary>
		public virtual bool DispatchKeyEvent (KeyEvent e)
		{
			if (KeyPress == null)
				return false;
			var args = new KeyEventArgs (true, e.KeyCode, e);
			KeyPress (this, args);
			return args.Handled;
		}

		/// <summary>Takes the focus from the view in this tree that had it.</summary>
		public bool RequestFocus ()
		{
			if (!IsFocused) {
				SetFocus (RootView, false);
				SetFocus (this, true);
			}
			return true;
		}

		static void SetFocus (View v, bool focused)
		{
			if (v.IsFocused != focused) {
				v.IsFocused = focused;
				v.FocusChange?.Invoke (v, new FocusChangeEventArgs (focused));
			}
			if (!focused && v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					SetFocus (g.GetChildAt (i), false);
		}

		public void SetTag (int key, Java.Lang.Object tag)
		{
			(keyedTags ??= new Dictionary<int, Java.Lang.Object> ()) [key] = tag;
		}

		public Java.Lang.Object GetTag (int key)
		{
			return keyedTags != null && keyedTags.TryGetValue (key, out var tag) ? tag : null;
		}

		public View FindViewById (int id) => id == -1 ? null : FindViewTraversal (id);

		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);

		protected virtual View FindViewTraversal (int id) => Id == id ? this : null;

		public virtual void SetBackgroundResource (int resid)
		{
			BackgroundResource = resid;
			BackgroundColor = null;
		}

		public virtual void SetBackgroundColor (Color color)
		{
			BackgroundColor = color;
			BackgroundResource = 0;
		}

		public void SetBackgroundDrawable (Drawable background)
		{
			Background = background;
		}

		public virtual void SetPadding (int left, int top, int right, int bottom)
		{
			PaddingLeft = left;
			PaddingTop = top;
			PaddingRight = right;
			PaddingBottom = bottom;
		}

		/// <summary>Places the view; a change of size calls OnSizeChanged as Android's layout pass does.</summary>
		public void Layout (int l, int t, int r, int b)
		{
			int oldW = Width, oldH = Height;
			Left = l;
			Top = t;
			Right = r;
			Bottom = b;
			if (oldW != Width || oldH != Height)
				OnSizeChanged (Width, Height, oldW, oldH);
		}

		protected virtual void OnSizeChanged (int w, int h, int oldw, int oldh)
		{
		}

		protected virtual void OnDraw (Canvas canvas)
		{
		}

		public virtual void Draw (Canvas canvas)
		{
			OnDraw (canvas);
		}

		public virtual void Invalidate ()
		{
		}

		public virtual void RequestLayout ()
		{
		}

		public float GetY () => Top + TranslationY;

		public ViewPropertyAnimator Animate () => animator ??= new ViewPropertyAnimator (this);

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs (bool handled)
			{
				Handled = handled;
			}

			public bool Handled { get; set; }
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class KeyEventArgs : EventArgs
		{
			public KeyEventArgs (bool handled, Keycode keyCode, KeyEvent e)
			{
				Handled = handled;
				KeyCode = keyCode;
				Event = e;
			}

			public bool Handled { get; set; }
			public Keycode KeyCode { get; }
			public KeyEvent Event { get; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs (bool hasFocus)
			{
				HasFocus = hasFocus;
			}

			public bool HasFocus { get; }
		}
	}
}
