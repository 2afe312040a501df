// Stand-in for Android.Graphics.Paint: keeps its colour, style, stroke, text and shader settings.
namespace Android.Graphics
{
	public class Paint : Java.Lang.Object
	{
		public enum Style
		{
			Fill,
			Stroke,
			FillAndStroke,
		}

		public enum Cap
		{
			Butt,
			Round,
			Square,
		}

		public enum Align
		{
			Left,
			Center,
			Right,
		}

		public Paint ()
		{
		}

		public Paint (PaintFlags flags)
		{
			Flags = flags;
		}

		public PaintFlags Flags { get; set; }
		public Color Color { get; set; } = Color.Black;
		public float StrokeWidth { get; set; }
		public Cap StrokeCap { get; set; }
		public Align TextAlign { get; set; }
		public float TextSize { get; set; } = 12;
		public Typeface Typeface { get; private set; }
		public Shader Shader { get; private set; }
		public Xfermode Xfermode { get; private set; }

		public int Alpha {
			get => Color.A;
			set => Color = new Color (Color.R, Color.G, Color.B, value);
		}

		public bool AntiAlias {
			get => Flags.HasFlag (PaintFlags.AntiAlias);
			set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias;
		}

		public bool UnderlineText {
			get => Flags.HasFlag (PaintFlags.UnderlineText);
			set => Flags = value ? Flags | PaintFlags.UnderlineText : Flags & ~PaintFlags.UnderlineText;
		}

		Style style;

		public Style GetStyle () => style;

		public void SetStyle (Style style)
		{
			this.style = style;
		}

		public Shader SetShader (Shader shader) => Shader = shader;

		public Xfermode SetXfermode (Xfermode xfermode) => Xfermode = xfermode;

		public Typeface SetTypeface (Typeface typeface) => Typeface = typeface;

		/// <summary>No glyphs are drawn here, so the text's ink bounds are empty.</summary>
		public void GetTextBounds (string text, int start, int end, Rect bounds)
		{
			bounds.Left = bounds.Top = bounds.Right = bounds.Bottom = 0;
		}
	}
}
