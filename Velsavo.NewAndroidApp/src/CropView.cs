/*
 * Draws a crop frame over an image. The frame is a white stroked square with sides of two thirds
 * of the screen width, centred in the view, and everything outside it is dimmed by four
 * translucent black rectangles. The frame is computed on a draw that finds the top-left corner at
 * (0, 0), which is always true for the first draw because the view has its size by then.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	public class CropView : ImageView
	{
		public CropView(Context context) : 
			base (context)
		{
			Initialize ();
		}

		public CropView(Context context, IAttributeSet attrs) : 
			base (context, attrs)
		{
			Initialize ();
		}

		public CropView(Context context, IAttributeSet attrs, int defStyle) : 
			base (context, attrs, defStyle)
		{
			Initialize ();
		}

		Paint mPaint = new Paint ();
		/// <summary>
		/// Black at alpha 50 of 255 gives a light shade over the area outside the frame.
		/// </summary>
		Paint mCirclePaint = new Paint ();
		int mInitialWidthSize;
		int mInitialHeightSize; 
		Point mLeftTop; //left top
		Point mRightBottom; // right bottom 
		private Point mCenter; //center 
		Point mScreenCenter;
		Point mPrevious;
		private enum TouchAction{DRAG, LEFTTOP, RIGHTTOP, RIGHTBOTTOM, LEFTBOTTOM, LEFTSIDE, RIGHTSIDE, BOTTOMSIDE, TOPSIDE };
		public DisplayMetrics mMetrics;
		int mMinimumSize;
		int mTouchBuffer;
		int mImageScaledWidth;
		int mImageScaledHeight;

		private void Initialize()
		{

			mMetrics = Resources.DisplayMetrics;
			mPaint.SetStyle(Paint.Style.Stroke);
			mPaint.StrokeWidth = 5;

			mCirclePaint.SetStyle(Paint.Style.Fill);
			mCirclePaint.Color = Color.Black;
			mCirclePaint.Alpha = 50;

			mLeftTop = new Point();
			mRightBottom = new Point ();
			mCenter = new Point ();

			mPaint.Color = Color.White;

			// resetPoints uses mInitialWidthSize for both axes as the half-side of the frame, so
			// the frame is square even on a tall screen.
			mInitialWidthSize = mMetrics.WidthPixels/3;
			mInitialHeightSize = mMetrics.HeightPixels/3;

			mMinimumSize = (int)mMetrics.DensityDpi;
			mTouchBuffer = (int)mMetrics.DensityDpi/3;
		}


		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			int padding = (int)mMetrics.DensityDpi / 12;
			// Initialize leaves both corners at (0, 0). That makes the first draw compute the
			// frame, after layout has set Width and Height.
			if(mLeftTop.Equals(0, 0))
			{
				resetPoints();
			}
			canvas.DrawRect((float)mLeftTop.X, (float)mLeftTop.Y, (float)mRightBottom.X, (float)mRightBottom.Y, mPaint);
			// These four rectangles cover the areas above, left of, right of and below the frame.
			// They reach out to the screen size from mMetrics rather than to the view size.
			canvas.DrawRect(0, 0, mMetrics.WidthPixels, mLeftTop.Y, mCirclePaint);
			canvas.DrawRect(0, mLeftTop.Y, mLeftTop.X, mRightBottom.Y, mCirclePaint);
			canvas.DrawRect(mRightBottom.X, mLeftTop.Y, mMetrics.WidthPixels, mRightBottom.Y, mCirclePaint);
			canvas.DrawRect(0, mRightBottom.Y, mMetrics.WidthPixels, mMetrics.HeightPixels, mCirclePaint);
		}

		public void resetPoints(){
			mCenter.Set (Width / 2, Height / 2);
			// Example: with a 1080-pixel-wide screen the half-side is 360. In a 1080×1920 view the
			// centre is (540, 960), so mLeftTop becomes (180, 600) and mRightBottom becomes (900,
			// 1320).
			mLeftTop.Set (Width / 2 - mInitialWidthSize, Height / 2 - mInitialWidthSize);
			mRightBottom.Set (mLeftTop.X + 2 * mInitialWidthSize, mLeftTop.Y + 2 * mInitialWidthSize);
		}
	}
}
