/*
 * Concrete round-corner progress bar. It inflates its own layout, leaves the drawing hooks empty,
 * and sizes the progress bar as a fraction of the padded width, using the same inset corner radius
 * as the background.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
    public class RoundCornerProgressBar : BaseRoundCornerProgressBar
    {

        public RoundCornerProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override int InitLayout()
        {
            return Resource.Layout.rounded_progressbar;
        }

        protected override void OnViewDraw()
        {
        }

        protected override void InitStyleable(Context context, IAttributeSet attrs)
        {
        }

        protected override void InitView()
        {
        }

        protected override void DrawProgress(LinearLayout layoutProgress, float max, float progress, float totalWidth,
                                   int radius, int padding, Color colorProgress, bool isReverse)
        {
            // Draw the progress
            GradientDrawable gradientDrawableProgress = CreateGradientDrawable(colorProgress);
            var progressRadius = radius - padding / 2;
            gradientDrawableProgress.SetCornerRadii(new float[]{
                progressRadius, progressRadius, progressRadius,
                progressRadius, progressRadius, progressRadius,
                progressRadius, progressRadius
            });
            if ((int)Build.VERSION.SdkInt >= 16)
            {
                layoutProgress.Background = gradientDrawableProgress;
            }
            else
            {
                layoutProgress.SetBackgroundDrawable(gradientDrawableProgress);
            }

            // Calculate and draw the progress width
            float percent = max / progress;
            // percent is max divided by progress, and the inner width is divided by it. Total
            // width 300, padding 10, max 100 and progress 25 give 100 / 25 = 4, then 280 / 4 = 70
            // pixels. Progress 0 makes the float divisor infinite, which gives width 0.
            var progressWidth = (int)((totalWidth - padding * 2) / percent);
            // Reassigning LayoutParameters is what applies the new width to the view.
            var localProgressLayoutParams = layoutProgress.LayoutParameters;
            localProgressLayoutParams.Width = progressWidth;
            layoutProgress.LayoutParameters = localProgressLayoutParams;

        }
    }
}
