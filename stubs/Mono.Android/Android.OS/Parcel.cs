// Stand-in for Android.OS.Parcel: a queue of written values, read back in the same order.
using System.Collections.Generic;

namespace Android.OS
{
	public sealed class Parcel : Java.Lang.Object
	{
		readonly List<string> strings = new List<string> ();
		int position;

		public static Parcel Obtain () => new Parcel ();

		public void WriteString (string val) => strings.Add (val);

		public string ReadString () => position < strings.Count ? strings [position++] : null;

		public void Recycle ()
		{
			strings.Clear ();
			position = 0;
		}
	}
}
