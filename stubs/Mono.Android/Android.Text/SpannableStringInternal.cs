// Stand-in for Android.Text.SpannableStringInternal: the text and span list behind SpannableString (and here SpannableStringBuilder).
using System.Collections.Generic;
using Java.Lang;

namespace Android.Text
{
	public abstract class SpannableStringInternal : Object, ISpannable
	{
		internal readonly string text;

		internal SpannableStringInternal (string text)
		{
			this.text = text ?? "";
		}

		/// <summary>The spans in the order they were set, each with its range.</summary>
		internal List<(Object Span, int Start, int End)> Spans { get; } = new List<(Object, int, int)> ();

		public char CharAt (int index) => text [index];

		public int Length () => text.Length;

		public ICharSequence SubSequenceFormatted (int start, int end)
		{
			Check (start, end);
			var sub = new SpannableString (text.Substring (start, end - start));
			foreach (var s in Spans)
				if (s.End > start && s.Start < end)
					sub.Spans.Add ((s.Span, System.Math.Max (s.Start, start) - start, System.Math.Min (s.End, end) - start));
			return sub;
		}

		public void SetSpan (Object what, int start, int end, SpanTypes flags)
		{
			Check (start, end);
			Spans.RemoveAll (s => s.Span == what);
			Spans.Add ((what, start, end));
		}

		void Check (int start, int end)
		{
			if (start < 0 || end > text.Length || start > end)
				throw new IndexOutOfBoundsException ($"setSpan ({start} ... {end}) ends beyond length {text.Length}");
		}

		public override string ToString () => text;
	}
}
