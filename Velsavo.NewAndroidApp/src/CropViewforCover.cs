/*
 * Draws a cover-photo crop frame. The frame is a white stroked band across the full view width,
 * two thirds of the screen width tall and centred vertically, and everything outside it is dimmed
 * by translucent black rectangles. The band is computed on a draw that finds its top-left corner
 * at (0, 0), which always happens on the first draw because the view has its size by then.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
        public class CropViewforCover : ImageView
        {
                public CropViewforCover(Context context) :
                        base(context)
                {
                        Initialize();
                }

                public CropViewforCover(Context context, IAttributeSet attrs) :
                        base(context, attrs)
                {
                        Initialize();
                }

                public CropViewforCover(Context context, IAttributeSet attrs, int defStyle) :
                        base(context, attrs, defStyle)
                {
                        Initialize();
                }

                Paint mPaint = new Paint();
                /// <summary>
                /// Black at alpha 50 of 255 shades the area outside the band.
                /// </summary>
                Paint mCirclePaint = new Paint();
                int mInitialWidthSize;
                int mInitialHeightSize;
                Point mLeftTop; //left top
                Point mRightBottom; // right bottom 
                private Point mCenter; //center 
                public DisplayMetrics mMetrics;
                int mMinimumSize;
                int mTouchBuffer;

                private void Initialize()
                {

                        mMetrics = Resources.DisplayMetrics;
                        mPaint.SetStyle(Paint.Style.Stroke);
                        mPaint.StrokeWidth = 5;

                        mCirclePaint.SetStyle(Paint.Style.Fill);
                        mCirclePaint.Color = Color.Black;
                        mCirclePaint.Alpha = 50;

                        mLeftTop = new Point();
                        mRightBottom = new Point();
                        mCenter = new Point();

                        mPaint.Color = Color.White;

                        // The band height is twice this value, derived from the screen width so
                        // the crop keeps a fixed width-to-height shape. For example, a 1080-pixel
                        // screen gives 360 here and a band 720 pixels tall.
                        mInitialWidthSize = mMetrics.WidthPixels / 3;
                        mInitialHeightSize = mMetrics.HeightPixels / 3;

                        mMinimumSize = (int)mMetrics.DensityDpi;
                        mTouchBuffer = (int)mMetrics.DensityDpi / 3;
                }


                protected override void OnDraw(Canvas canvas)
                {
                        base.OnDraw(canvas);
                        int padding = (int)mMetrics.DensityDpi / 12;
                        // resetPoints always sets X to 0, so this test depends only on Y. When
                        // Height / 2 equals mInitialWidthSize, Y is 0 and the reset repeats on
                        // every draw, producing the same values each time.
                        if (mLeftTop.Equals(0, 0))
                        {
                                resetPoints();
                        }
                        canvas.DrawRect((float)mLeftTop.X, (float)mLeftTop.Y, (float)mRightBottom.X, (float)mRightBottom.Y, mPaint);
                        canvas.DrawRect(0, 0, mMetrics.WidthPixels, mLeftTop.Y, mCirclePaint);
                        // The band starts at X = 0 and ends at the view width, so the left side
                        // rectangle has zero width. The right one also has zero width when the
                        // view is as wide as the screen, leaving only the top and bottom areas
                        // shaded.
                        canvas.DrawRect(0, mLeftTop.Y, mLeftTop.X, mRightBottom.Y, mCirclePaint);
                        canvas.DrawRect(mRightBottom.X, mLeftTop.Y, mMetrics.WidthPixels, mRightBottom.Y, mCirclePaint);
                        canvas.DrawRect(0, mRightBottom.Y, mMetrics.WidthPixels, mMetrics.HeightPixels, mCirclePaint);
                }

                public void resetPoints()
                {
                        // Example: in a 1080×1920 view on a 1080-wide screen, mLeftTop becomes (0,
                        // 600) and mRightBottom becomes (1080, 1320).
                        mLeftTop.Set(0, Height / 2 - mInitialWidthSize);
                        mRightBottom.Set(Width, mLeftTop.Y + 2 * mInitialWidthSize);
                }
        }

}
