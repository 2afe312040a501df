/*
 * Draws a notification count badge: a red filled circle with a white outline and bold white text,
 * placed in the top-right corner of its bounds. setCount stores the text and turns drawing on or
 * off. changeSizeOfText switches the text size between two dimension resources. Both then call
 * InvalidateSelf so that Draw repaints with the new state.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Velsavo.NewAndroidApp
{
	
	// http://stackoverflow.com/questions/380646/android-message-count-notification
	public class BadgeDrawable : Android.Graphics.Drawables.Drawable
	{
		/// <summary>
		/// Text size in pixels, read from a dimension resource; Draw uses mTextPaint, so that paint
		/// must be updated whenever this changes.
		/// </summary>
		private float mTextSize;

		private Paint mBadgePaint;
		private Paint mTextPaint;
		private Paint mBackgroundPaint;
		/// <summary>
		/// Scratch rectangle reused for text measurement on every Draw, so no new Rect is allocated
		/// per frame.
		/// </summary>
		private Rect mTxtRect = new Rect();
		/// <summary>
		/// Kept so changeSizeOfText can look up dimension resources after construction.
		/// </summary>
		private Context context;

		private string mCount = "";
		/// <summary>
		/// False for counts of zero or less, so Draw paints nothing.
		/// </summary>
		private bool mWillDraw;

		public BadgeDrawable(Context context)
		{
			this.context = context;

			mTextSize = context.Resources.GetDimension(Resource.Dimension.badge_count_size_small);

			mBackgroundPaint = new Paint();
			mBackgroundPaint.Color = Android.Graphics.Color.White;
			mBackgroundPaint.AntiAlias = true;
			mBackgroundPaint.StrokeWidth = 3;
			// Stroke style makes this paint draw only a 3-pixel ring, not a filled disc.
			mBackgroundPaint.SetStyle(Paint.Style.Stroke);

			mBadgePaint = new Paint();
			mBadgePaint.Color = Android.Graphics.Color.Red;
			mBadgePaint.AntiAlias = true;
			mBadgePaint.SetStyle(Paint.Style.Fill);

			mTextPaint = new Paint();
			mTextPaint.Color = Android.Graphics.Color.White;
			mTextPaint.SetTypeface(Typeface.DefaultBold);
			mTextPaint.TextSize = mTextSize;
			mTextPaint.AntiAlias = true;
			mTextPaint.TextAlign = Paint.Align.Center;
		}

		public override void Draw(Canvas canvas)
		{
			if (!mWillDraw)
			{
				return;
			}

			Rect bounds = this.Bounds;
			float width = bounds.Right - bounds.Left;
			float height = bounds.Bottom - bounds.Top;

			// Position the badge in the top-right quadrant of the icon.
			
			float radius = ((System.Math.Min(width, height) / 2) - 1) / 2;
			// The radius is half of (half the shorter side minus one); for 48x48 bounds that is
			// (24 - 1) / 2 = 11.5, giving a center at (36.5, 11.5).
			float centerX = width - radius;
			float centerY = radius;


			canvas.DrawCircle(centerX, centerY, radius, mBadgePaint);
			// Drawn after the fill so the white outline sits on top of the red disc.
			canvas.DrawCircle(centerX, centerY, radius, mBackgroundPaint);


			//hack for forced center align
			mTextPaint.GetTextBounds(mCount, 0, mCount.Length, mTxtRect);

			float textHeight = mTxtRect.Bottom - mTxtRect.Top;
			// Paint.Align.Center only centers the text horizontally, so the baseline is set half
			// the measured text height below the circle center to center the glyphs vertically.
			float textY = centerY + (textHeight / 2.0f);
			canvas.DrawText(mCount, centerX, textY, mTextPaint);

		}

		public void setCount(int count)
		{
			// For example, 7 shows "7" and 150 shows "99+"; a negative count still sets its
			// digits, but the badge is hidden.
			if (count <= 99)
				mCount = count.ToString();
			else
				mCount = "99+";
			mWillDraw = count > 0;
			this.InvalidateSelf();
		}

		public void changeSizeOfText(bool over)
		{
			if (over)
			{
				this.mTextSize = context.Resources.GetDimension(Resource.Dimension.badge_count_size_large);
			}
			else
			{
				this.mTextSize = context.Resources.GetDimension(Resource.Dimension.badge_count_size_small);
			}
			// Copied to the paint because Draw measures and draws with mTextPaint, not mTextSize.
			mTextPaint.TextSize = mTextSize;
			this.InvalidateSelf();
		}

		#region implemented abstract members of Drawable

		public override void SetAlpha(int alpha)
		{
			// Applied to all three paints so the fill, ring and text fade together.
			mBadgePaint.Alpha = alpha;
			mTextPaint.Alpha = alpha;
			mBackgroundPaint.Alpha = alpha;
			this.InvalidateSelf();
		}

		public override void SetColorFilter(Android.Graphics.ColorFilter cf)
		{

		}

		public override int Opacity
		{
			get
			{
				return 0;
			}
		}

		#endregion


	}
}
