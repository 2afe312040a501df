// Stand-in for Android.Widget.Toast: Show records the toast's text in Shown.
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
	public class Toast : Java.Lang.Object
	{
		/// <summary>The text of every toast shown, in order.</summary>
		internal static readonly List<string> Shown = new List<string> ();

		readonly string text;

		Toast (string text, ToastLength duration)
		{
			this.text = text;
			Duration = duration;
		}

		public ToastLength Duration { get; set; }

		public static Toast MakeText (Context context, string text, ToastLength duration) => new Toast (text, duration);

		public static Toast MakeText (Context context, int resId, ToastLength duration) => new Toast (context.GetString (resId), duration);

		public void Show ()
		{
			lock (Shown)
				Shown.Add (text);
		}
	}
}
