// Stand-in for Android.Widget.BaseAdapter<T>: an adapter whose rows are items of T; GetItem wraps the item for Java.
namespace Android.Widget
{
	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this [int position] { get; }

		public override Java.Lang.Object GetItem (int position) => Android.Runtime.JavaObject.ToJava (this [position]);
	}
}
