// Stand-in for Android.Widget.ArrayAdapter: rows from a list of items, each shown as its text in a TextView.
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	public class ArrayAdapter : BaseAdapter
	{
		readonly Context context;
		readonly int resource;
		readonly List<object> items = new List<object> ();

		public ArrayAdapter (Context context, int textViewResourceId, IList objects)
		{
			this.context = context;
			resource = textViewResourceId;
			foreach (var o in objects)
				items.Add (o);
		}

		internal int DropDownViewResource { get; private set; }

		public override int Count => items.Count;

		public override Java.Lang.Object GetItem (int position) => Android.Runtime.JavaObject.ToJava (items [position]);

		public override long GetItemId (int position) => position;

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var view = convertView ?? LayoutInflater.From (context).Inflate (resource, parent, false);
			// Android's own item layouts (simple_list_item_1, simple_spinner_item) are a single TextView.
			if (!(view is TextView text))
				view = text = new TextView (context);
			text.Text = items [position]?.ToString ();
			return view;
		}

		public void SetDropDownViewResource (int resource)
		{
			DropDownViewResource = resource;
		}
	}
}
