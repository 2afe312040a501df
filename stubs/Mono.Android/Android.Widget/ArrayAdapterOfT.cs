// Stand-in for Android.Widget.ArrayAdapter<T>: an ArrayAdapter of items of T.
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
	public class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter (Context context, int textViewResourceId, IList<T> objects) : base (context, textViewResourceId, new List<T> (objects))
		{
		}
	}
}
