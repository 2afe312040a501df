// Stand-in for Android.Widget.LinearLayout: a ViewGroup that lines up its children in a row or column.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context)
		{
		}

		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public LinearLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public Orientation Orientation { get; set; }

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams () =>
			CreateLayoutParams (Orientation == Orientation.Vertical ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

		internal override ViewGroup.LayoutParams CreateLayoutParams (int width, int height) => new LayoutParams (width, height);

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height)
			{
			}

			public LayoutParams (int width, int height, float weight) : base (width, height)
			{
				Weight = weight;
			}

			public LayoutParams (ViewGroup.LayoutParams source) : base (source)
			{
			}

			public float Weight { get; set; }
		}
	}
}
