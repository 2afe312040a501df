/*
 * Builds a horizontal progress bar from two inflated LinearLayouts, a background bar and a
 * progress bar, and gives each a rounded, colored GradientDrawable background created in code. The
 * constructor reads styled attributes into fields, inflates the layout that a subclass names
 * through InitLayout, and looks up both bars by id. Each size change stores the width and runs
 * DrawAll. DrawAll paints the background and applies padding, then passes the progress bar, the
 * current values and the width to the subclass's DrawProgress, and calls OnViewDraw last. The
 * progress and color setters redraw only the part they change, and SetProgress reports the clamped
 * value to an optional listener.
 */
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.Content;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace Velsavo.NewAndroidApp
{
    public abstract class BaseRoundCornerProgressBar : LinearLayout
    {
        /// <summary>
        /// Defaults for values the XML does not give. Radius and padding are in dp and go through
        /// Dp2px; max and progress are raw units.
        /// </summary>
        protected static readonly int DEFAULT_MAX_PROGRESS = 100;
        protected static readonly int DEFAULT_PROGRESS = 0;
        protected static readonly int DEFAULT_SECONDARY_PROGRESS = 0;
        protected static readonly int DEFAULT_PROGRESS_RADIUS = 30;
        protected static readonly int DEFAULT_BACKGROUND_PADDING = 0;
        /// <summary>
        /// Both bars come from the layout inflated in Setup, and every Draw method assumes they
        /// were found.
        /// </summary>
        private LinearLayout layoutBackground;
        private LinearLayout layoutProgress;
        private int radius;
        private int padding;
        /// <summary>
        /// Pixel width from the last OnSizeChanged. It stays 0 until the view is first measured, so
        /// progress drawn before then is sized against zero width.
        /// </summary>
        private int totalWidth;
        private float max;
        private float progress;
        private Color colorBackground;
        private Color colorProgress;
        private Context mContext;
        private bool isReverse;

        private OnProgressChangedListener progressChangedListener;

        /// <summary>
        /// SetProgress raises this callback with the view's Id and the clamped progress. The two
        /// flags separate primary from secondary progress, and this class only passes true, false.
        /// </summary>
        public interface OnProgressChangedListener
        {
            void OnProgressChanged(int viewId, float progress, bool isPrimaryProgress,
                                   bool isSecondaryProgress);
        }

        public BaseRoundCornerProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Stored before Setup because Dp2px reads mContext while the styled defaults are
            // computed.
            mContext = context;
            Setup(context, attrs);
        }

        /// <summary>
        /// Styled attributes are read first. The children are then cleared so a repeated call does
        /// not stack a second copy of the layout. InitLayout is abstract and runs here from the
        /// base constructor, so a subclass override must not depend on its own fields being set.
        /// </summary>
        public void Setup(Context context, IAttributeSet attrs)
        {
            SetupStyleable(context, attrs);

            RemoveAllViews();
            // Passing this as root attaches the inflated views to the bar. The layout must contain
            // both ids looked up below; otherwise FindViewById returns null for the missing bar.
            Android.Views.LayoutInflater.From(context).Inflate(InitLayout(), this);
            layoutBackground = FindViewById<LinearLayout>(Resource.Id.qprogressbar_background_bar);
            layoutProgress = FindViewById<LinearLayout>(Resource.Id.qprogressbar_progress_bar);

        }

        public void SetupStyleable(Context context, IAttributeSet attrs)
        {
            // Every attribute falls back to a default: dimensions are converted from dp, colors
            // come from color resources, and reverse is off. Recycle runs in finally, so the
            // TypedArray is returned even if a lookup throws.
            var styledAttrs = context.ObtainStyledAttributes(attrs, Resource.Styleable.RoundCornerProgress);
            try
            {
                // GetDimension returns pixels as a float, which is truncated here. The default of
                // 30 dp at density 2.0 becomes 60.
                radius = (int)styledAttrs.GetDimension(Resource.Styleable.RoundCornerProgress_rcRadius, Dp2px(DEFAULT_PROGRESS_RADIUS));
                padding = (int)styledAttrs.GetDimension(Resource.Styleable.RoundCornerProgress_rcBackgroundPadding, Dp2px(DEFAULT_BACKGROUND_PADDING));
                max = styledAttrs.GetFloat(Resource.Styleable.RoundCornerProgress_rcMax, DEFAULT_MAX_PROGRESS);
                progress = styledAttrs.GetFloat(Resource.Styleable.RoundCornerProgress_rcProgress, DEFAULT_PROGRESS);

                var defaultBackgroundColor = ContextCompat.GetColor(context, Resource.Color.round_corner_progress_bar_background_default);
                colorBackground = styledAttrs.GetColor(Resource.Styleable.RoundCornerProgress_rcBackgroundColor, defaultBackgroundColor);

                var defaultProgressColor = ContextCompat.GetColor(context, Resource.Color.round_corner_progress_bar_progress_default);
                colorProgress = styledAttrs.GetColor(Resource.Styleable.RoundCornerProgress_rcProgressColor, defaultProgressColor);
                isReverse = styledAttrs.GetBoolean(Resource.Styleable.RoundCornerProgress_rcReverse, false);
            }
            finally
            {
                styledAttrs.Recycle();
            }
        }

        /// <summary>
        /// This is the only place totalWidth is set, so the progress bar is always sized against
        /// the latest measured width.
        /// </summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            totalWidth = w;
            DrawAll();
        }

        /// <summary>
        /// Order matters. The background drawable and padding are set before the subclass sizes the
        /// progress bar, and OnViewDraw comes last so subclasses see the finished bars.
        /// </summary>
        protected void DrawAll()
        {
            DrawBackgroundProgress();
            DrawPadding();
            DrawPrimaryProgress();
            OnViewDraw();
        }

        protected abstract int InitLayout();

        private void DrawBackgroundProgress()
        {
            GradientDrawable gradientDrawableBg = CreateGradientDrawable(colorBackground);
            // The inner corners shrink by half the padding, using integer division: radius 30 and
            // padding 5 give 30 - 2 = 28. The eight array values are x/y radius pairs for the four
            // corners.
            var backgroundRadius = radius - padding / 2;
            gradientDrawableBg.SetCornerRadii(new float[]{
                backgroundRadius, backgroundRadius, backgroundRadius, backgroundRadius,
                backgroundRadius, backgroundRadius, backgroundRadius, backgroundRadius
            });
            // API level 16 and above use the Background property; lower levels use
            // SetBackgroundDrawable.
            if ((int)Build.VERSION.SdkInt >= 16)
            {
                layoutBackground.Background = gradientDrawableBg;
            }
            else
            {
                layoutBackground.SetBackgroundDrawable(gradientDrawableBg);
            }
        }

        protected GradientDrawable CreateGradientDrawable(Color color)
        {
            GradientDrawable gradientDrawable = new GradientDrawable();
            gradientDrawable.SetShape(ShapeType.Rectangle);
            gradientDrawable.SetColor(color);
            return gradientDrawable;
        }

        private void DrawPadding()
        {
            // Padding on the background bar insets the progress bar inside it by the same amount
            // on all four sides.
            layoutBackground.SetPadding(padding, padding, padding, padding);
        }

        private void DrawPrimaryProgress()
        {
            DrawProgress(layoutProgress, max, progress, totalWidth, radius, padding, colorProgress, isReverse);
        }

        protected abstract void DrawProgress(LinearLayout layoutProgress, float max, float progress,
                                    float totalWidth, int radius, int padding, Color colorProgress,
                                    bool isReverse);

        private void DrawProgressReverse()
        {
        }

        /// <summary>
        /// Pins the progress bar to the right edge when reversed and to the left edge otherwise,
        /// adding the end or start rule on API 17 and above. The cast requires the bar's parent to
        /// be a RelativeLayout; any other LayoutParams type throws.
        /// </summary>
        private void SetupReverse(LinearLayout localProgress)
        {
            var localProgressLayoutParams = (RelativeLayout.LayoutParams)localProgress.LayoutParameters;
            // Existing alignment rules are cleared first so the left and right rules never apply
            // together.
            RemoveLayoutParamsRule(localProgressLayoutParams);
            if (isReverse)
            {
                //Reverse the Progress bar
                localProgressLayoutParams.AddRule(LayoutRules.AlignParentRight);
                if ((int)Build.VERSION.SdkInt >= 17)
                {
                    localProgressLayoutParams.AddRule(LayoutRules.AlignParentEnd);
                }
            }
            else
            {
                localProgressLayoutParams.AddRule(LayoutRules.AlignParentLeft);
                if ((int)Build.VERSION.SdkInt >= 17)
                {
                    localProgressLayoutParams.AddRule(LayoutRules.AlignParentStart);
                }
            }
            localProgress.LayoutParameters = localProgressLayoutParams;
        }


        private void RemoveLayoutParamsRule(RelativeLayout.LayoutParams layoutParams)
        {
            // RemoveRule exists from API 17. Below that, adding a rule with anchor 0 clears it,
            // and the start and end rules do not exist there.
            if ((int)Build.VERSION.SdkInt >= 17)
            {
                layoutParams.RemoveRule(LayoutRules.AlignParentRight);
                layoutParams.RemoveRule(LayoutRules.AlignParentEnd);
                layoutParams.RemoveRule(LayoutRules.AlignParentLeft);
                layoutParams.RemoveRule(LayoutRules.AlignParentStart);
            }
            else
            {
                layoutParams.AddRule(LayoutRules.AlignParentRight, 0);
                layoutParams.AddRule(LayoutRules.AlignParentLeft, 0);
            }
        }

        protected abstract void OnViewDraw();

        protected abstract void InitStyleable(Context context, IAttributeSet attrs);

        protected abstract void InitView();

        private int Dp2px(float dp)
        {
            // Rounds to the nearest pixel: density 1.5 and 30 dp give 45 + 0.5, which truncates to
            // 45.
            return (int)(mContext.Resources.DisplayMetrics.Density * dp + 0.5f);
        }

        public bool IsReverse()
        {
            return isReverse;
        }

        public void SetReverse(bool isReverse)
        {
            this.isReverse = isReverse;
            DrawProgressReverse();
            DrawPrimaryProgress();
        }

        public int GetRadius()
        {
            return radius;
        }

        public void SetRadius(int radius)
        {
            // Negative values are ignored. The stored radius is used by the next draw that reads
            // it.
            if (radius >= 0)
            {
                this.radius = radius;
            }
        }

        public int GetPadding()
        {
            return padding;
        }

        public void SetPadding(int padding)
        {
            if (padding >= 0)
            {
                this.padding = padding;
            }
        }

        public float GetMax()
        {
            return max;
        }

        public void SetMax(float max)
        {
            // A negative maximum is ignored, and a progress above the requested maximum is lowered
            // to it. The bar is not redrawn here; the change appears on the next DrawAll or
            // SetProgress.
            if (max >= 0)
            {
                this.max = max;
            }
            if (progress > max)
            {
                progress = max;
            }
        }

        public float GetLayoutWidth()
        {
            return totalWidth;
        }
        public float GetProgress()
        {
            return progress;
        }

        public void SetProgress(float progress)
        {
            // Clamps into 0..max before drawing. With max 100, SetProgress(150) stores 100 and
            // SetProgress(-5) stores 0. The listener receives the clamped value, not the argument.
            if (progress < 0)
            {
                this.progress = 0;

            }
            else if (progress > max)
            {
                this.progress = max;
            }
            else
            {
                this.progress = progress;
            }
            DrawPrimaryProgress();
            if (progressChangedListener != null)
            {
                progressChangedListener.OnProgressChanged(this.Id, this.progress, true, false);
            }
        }

        public int GetProgressBackgroundColor()
        {
            // The Color is converted to its packed ARGB int.
            return (int)colorBackground;
        }

        public void SetProgressBackgroundColor(Color colorBackground)
        {
            this.colorBackground = colorBackground;
            DrawBackgroundProgress();
        }

        public int GetProgressColor()
        {
            return (int)colorProgress;
        }

        public void SetProgressColor(Color colorProgress)
        {
            this.colorProgress = colorProgress;
            DrawPrimaryProgress();
        }

        public void SetOnProgressChangedListener(OnProgressChangedListener listener)
        {
            this.progressChangedListener = listener;
        }

        public override void Invalidate()
        {
            // Every invalidate also rebuilds the backgrounds, padding and progress width from the
            // fields, so setters that change only fields take effect after this call.
            base.Invalidate();
            DrawAll();
        }
    }
}
