// Stand-in for Android.Widget.AdapterView<T>: an AdapterView with an adapter of type T.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
	public abstract class AdapterView<T> : AdapterView where T : IAdapter
	{
		protected AdapterView (Context context) : base (context)
		{
		}

		protected AdapterView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		protected AdapterView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public virtual T Adapter {
			get => (T) RawAdapter;
			set => SetRawAdapter (value);
		}
	}
}
