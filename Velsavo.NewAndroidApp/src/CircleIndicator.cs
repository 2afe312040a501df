/*
 * A View subclass that, when inflated with XML attributes, reads an indicator radius, margin and
 * two colors from the CircleIndicator styleable into private properties. All three constructors
 * pass their context and attributes to Init.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Support.V4.View;
using Android.Util;

namespace Velsavo.NewAndroidApp
{
    public class CircleIndicator : View
    {
        private static readonly int DEFAULT_INDICATOR_RADIUS = 10;
        private static readonly int DEFAULT_INDICATOR_MARGIN = 40;
        private static readonly Color DEFAULT_INDICATOR_BACKGROUND = Color.Gray;
        private static readonly Color DEFAULT_INDICATOR_SELECTED_BACKGROUND = 
            Color.ParseColor("#3B5998");

        /// <summary>
        /// Nothing in this class assigns the current position or its offset.
        /// </summary>
        private int mCurItemPosition { get; set; }

        private float mCurItemPositionOffset { get; set; }

        private float mIndicatorRadius { get; set; }

        private float mIndicatorMargin { get; set; }

        private int mIndicatorBackground { get; set; }

        private int mIndicatorSelectedBackground { get; set; }

        public CircleIndicator(Context context) : base(context)
        {
            Init(context, null);
        }

        public CircleIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context, attrs);
        }

        public CircleIndicator(Context context, IAttributeSet attrs,
        int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context, attrs);
        }

        /// <summary>
        /// When created from code without attributes, Init returns at once, so radius, margin and
        /// both colors keep their zero values rather than the DEFAULT constants.
        /// </summary>
        private void Init(Context context, IAttributeSet attrs)
        {
            if (attrs == null)
            {
                return;
            }

            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.CircleIndicator);
            // GetDimensionPixelSize converts a dimension written in the layout, such as dp, into
            // pixels; the fallback is returned unchanged, so a missing radius gives 10 raw pixels.
            mIndicatorRadius = typedArray.GetDimensionPixelSize(
                    Resource.Styleable.CircleIndicator_ci_indicator_radius,
                    DEFAULT_INDICATOR_RADIUS);
            mIndicatorMargin = typedArray.GetDimensionPixelSize(
                    Resource.Styleable.CircleIndicator_ci_indicator_margin,
                    DEFAULT_INDICATOR_MARGIN);
            // Colors are stored as ints, so the Color defaults are cast to int before being passed
            // as fallbacks.
            mIndicatorBackground = (int)typedArray.GetColor(
                    Resource.Styleable.CircleIndicator_ci_indicator_background,
                    (int)DEFAULT_INDICATOR_BACKGROUND);
            mIndicatorSelectedBackground = (int)typedArray.GetColor(
                    Resource.Styleable.CircleIndicator_ci_indicator_selected_background,
                    (int)DEFAULT_INDICATOR_SELECTED_BACKGROUND);
            // The TypedArray comes from a shared pool and must be recycled once every value has
            // been read; none may be read from it afterwards.
            typedArray.Recycle();
        }

        public void SetViewPager(ViewPager viewPager)
        {
            
        }
    }
}
