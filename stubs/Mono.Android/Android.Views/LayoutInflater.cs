// Stand-in for Android.Views.LayoutInflater: builds a layout's views through Reader (set by the resource reader).
using System;
using Android.Content;

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		/// <summary>Does what Inflate (context, resource, root, attachToRoot) does, from the layout's XML; until it is set, a layout inflates to an empty view.</summary>
		internal static Func<Context, int, ViewGroup, bool, View> Reader;

		public LayoutInflater (Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		public static LayoutInflater From (Context context) => new LayoutInflater (context);

		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);

		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			if (Reader != null)
				return Reader (Context, resource, root, attachToRoot);
			var view = new View (Context);
			if (root == null || !attachToRoot)
				return view;
			root.AddView (view);
			return root;
		}
	}
}
