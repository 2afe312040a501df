// Stand-in for Android.Widget.RelativeLayout: a ViewGroup that places its children by rules relative to each other.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context)
		{
		}

		public RelativeLayout (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public RelativeLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		internal override ViewGroup.LayoutParams CreateLayoutParams (int width, int height) => new LayoutParams (width, height);

		public new class LayoutParams : MarginLayoutParams
		{
			readonly int[] rules = new int [22];

			public LayoutParams (int width, int height) : base (width, height)
			{
			}

			public LayoutParams (ViewGroup.LayoutParams source) : base (source)
			{
			}

			/// <summary>-1 (true) for a rule without an anchor, else the anchor view's id; 0 is no rule.</summary>
			public int[] GetRules () => rules;

			public void AddRule (LayoutRules verb) => rules [(int) verb] = -1;

			public void AddRule (LayoutRules verb, int subject) => rules [(int) verb] = subject;

			public void RemoveRule (LayoutRules verb) => rules [(int) verb] = 0;
		}
	}
}
