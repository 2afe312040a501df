// Stand-in for Android.Widget.TextView: keeps its text (plain and spanned) and style, raises BeforeTextChanged/TextChanged, and with LinkMovementMethod passes a tap to its clickable span.
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
	public class TextView : View
	{
		ICharSequence text = new SpannableString ("");

		public TextView (Context context) : base (context)
		{
		}

		public TextView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public TextView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<TextChangedEventArgs> TextChanged;

		public string Text {
			get => text.ToString ();
			set => TextFormatted = new SpannableString (value);
		}

		public ICharSequence TextFormatted {
			get => text;
			set {
				string old = text.ToString (), now = value?.ToString () ?? "";
				BeforeTextChanged?.Invoke (this, new TextChangedEventArgs (old, 0, old.Length, now.Length));
				text = value ?? new SpannableString ("");
				TextChanged?.Invoke (this, new TextChangedEventArgs (now, 0, old.Length, now.Length));
			}
		}

		public IMovementMethod MovementMethod { get; set; }
		public ITransformationMethod TransformationMethod { get; set; }
		public GravityFlags Gravity { get; set; }
		public float TextSize { get; set; } = 14;
		public Typeface Typeface { get; private set; }
		internal TypefaceStyle TypefaceStyle { get; private set; }
		internal Color TextColor { get; private set; } = Color.Black;

		/// <summary>With LinkMovementMethod a tap on the text goes to its clickable span (a tap has no place on the text here, so the first one); on a compound button the tap lands on its box.</summary>
		public override bool OnTouchEvent (MotionEvent e)
		{
			if (!(MovementMethod is LinkMovementMethod && Enabled && this is not CompoundButton && text is SpannableStringInternal s && s.Spans.Select (x => x.Span).OfType<ClickableSpan> ().FirstOrDefault () is ClickableSpan link))
				return base.OnTouchEvent (e);
			if (e.Action == MotionEventActions.Up)
				link.OnClick (this);
			return true;
		}

		public void SetText (int resid) => Text = Context.GetString (resid);

		public void SetText (ICharSequence text, BufferType type) => TextFormatted = text;

		public void SetTextColor (Color color)
		{
			TextColor = color;
		}

		public void SetTypeface (Typeface tf, TypefaceStyle style)
		{
			Typeface = tf;
			TypefaceStyle = style;
		}

		public sealed class BufferType : Java.Lang.Object
		{
			BufferType ()
			{
			}

			public static BufferType Normal { get; } = new BufferType ();
			public static BufferType Spannable { get; } = new BufferType ();
			public static BufferType Editable { get; } = new BufferType ();
		}
	}
}
