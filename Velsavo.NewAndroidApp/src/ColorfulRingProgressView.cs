/*
 * Draws a circular progress ring: first a full background circle in a flat color, then an arc
 * whose sweep follows a percentage, painted with a top-to-bottom linear gradient. Styled
 * attributes set the colors, start angle, percent and stroke width. OnSizeChanged computes the
 * ring's bounding oval and builds the gradient shader that OnDraw uses. SetProgress animates the
 * percent from 0 through the exported Java-side setter, and each setter invalidates the view to
 * redraw it.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Animation;
using Android.Views.Animations;
using Java.Interop;

namespace Velsavo.NewAndroidApp

{
	public class ColorfulRingProgressView : View
	{
		float mStrokeWidth;
		float mPercent { get; set; }
		Color mBgColor;
		float mStartAngle;

		Color mFgColorStart;
		Color mFgColorEnd;
		LinearGradient mShader;
		Context mContext;
		RectF mOval;
		Paint mPaint;

		public ColorfulRingProgressView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			mContext = context;

			// Attributes are read by index into the styleable array, so these indices must match
			// the order in which the array is declared.
			TypedArray a = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ColorfulRingProgressView , 0, 0);

			try {
				mBgColor = a.GetColor(0, new Color(Color.ParseColor("#e1e1e1")));
				mFgColorEnd = a.GetColor(3, new Color(Color.ParseColor("#ff4800")));
				mFgColorStart = a.GetColor(2, new Color(Color.ParseColor("#ffe400")));

				mPercent = a.GetFloat(5, 0);
				// Canvas arcs start at the 3 o'clock position and run clockwise, so adding 270
				// moves a start angle of 0 to 12 o'clock.
				mStartAngle = a.GetFloat(1, 0) + 270;
				mStrokeWidth = a.GetDimensionPixelSize(4, Dp2px(21));
			}
			finally {
				a.Recycle();
			}
			Init();
		}

		void Init()
		{
			mPaint = new Paint();
			mPaint.AntiAlias = true;
			mPaint.SetStyle(Paint.Style.Stroke);
			mPaint.StrokeWidth = mStrokeWidth;
			mPaint.StrokeCap = Paint.Cap.Round;
		}

		int Dp2px(float dp)
		{
			return (int)(mContext.Resources.DisplayMetrics.Density * dp + 0.5f);
		}

		protected override void  OnDraw(Android.Graphics.Canvas canvas)
		{
			base.OnDraw(canvas);
			// The shader is cleared first because a paint's shader overrides its color and would
			// tint the background circle.
			mPaint.SetShader(null);
			mPaint.Color = mBgColor;
			canvas.DrawArc(mOval, 0, 360, false, mPaint);
			mPaint.SetShader(mShader);
			// Percent is on a 0..100 scale: 25 sweeps 25 * 3.6 = 90 degrees.
			canvas.DrawArc(mOval, mStartAngle, mPercent * 3.6f, false , mPaint);
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);
			UpdateOval();

			// The gradient runs vertically across the oval. mOval and mShader exist only after
			// this first size change.
			mShader = new LinearGradient(mOval.Left, mOval.Top, mOval.Left, mOval.Bottom, mFgColorStart, mFgColorEnd, Shader.TileMode.Mirror);
		}

		/// <summary>
		/// ObjectAnimator finds the Java getter and setter for the property "percent" by name.
		/// Export exposes these two methods to Java so the animation can drive them.
		/// </summary>
		[Export]
		public float getPercent()
		{
			return mPercent;
		}
		[Export]
		public void setPercent(float percent)
		{
			mPercent = percent;
			Invalidate();
		}


		public void SetPercent(float mPercent)
		{
			this.mPercent = mPercent;
			Invalidate();
		}

		public void SetProgress(float progress)
		{
			// Always animates from 0 rather than from the current percent, over one second at a
			// constant rate.
			ObjectAnimator ani = ObjectAnimator.OfFloat(this, "percent", 0, progress);
			ani.SetInterpolator(new LinearInterpolator());
			ani.SetDuration(1000);
			ani.Start();
		}

		public float GetStrokeWidth() {
			return mStrokeWidth;
		}

		public void setStrokeWidth(float mStrokeWidth) {
			this.mStrokeWidth = mStrokeWidth;
			mPaint.StrokeWidth = mStrokeWidth;

			UpdateOval();
			RefreshTheLayout();
		}

		void UpdateOval()
		{
			int paddingHorizontal = PaddingLeft + PaddingRight;
			int paddingVertical = PaddingBottom + PaddingTop;

			// Insets by padding and stroke width. Width 200, padding 10 per side and stroke 20
			// give left 30 and right 10 + 200 - 20 - 20 = 170.
			mOval = new RectF(PaddingLeft + mStrokeWidth,
				PaddingTop + mStrokeWidth, 
				PaddingLeft + Width - paddingHorizontal - mStrokeWidth, 
				PaddingTop + Height - paddingVertical - mStrokeWidth);
		}
		public void setStrokeWidthDp(float dp) {
			mStrokeWidth = Dp2px(dp);
			mPaint.StrokeWidth = mStrokeWidth;

			UpdateOval();
			RefreshTheLayout();
		}

		public void RefreshTheLayout() {
			Invalidate();
			RequestLayout();
		}

		public int GetFgColorStart() {
			return (int)mFgColorStart;
		}

		public void SetFgColorStart(Color mFgColorStart) {
			this.mFgColorStart = mFgColorStart;
			// Rebuilds the gradient from mOval, so this color setter needs a prior size change.
			mShader = new LinearGradient(mOval.Left, mOval.Top, mOval.Left, mOval.Bottom, mFgColorStart, mFgColorEnd, Shader.TileMode.Mirror);
			RefreshTheLayout();
		}

		public int GetFgColorEnd() {
			return (int)mFgColorEnd;
		}

		public void SetFgColorEnd(Color mFgColorEnd) {
			this.mFgColorEnd = mFgColorEnd;
			mShader = new LinearGradient(mOval.Left, mOval.Top, mOval.Left, mOval.Bottom, mFgColorStart, mFgColorEnd, Shader.TileMode.Mirror);
			RefreshTheLayout();
		}

		public float GetStartAngle()
		{
			return mStartAngle;
		}

		public void SetStartAngle(float mStartAngle)
		{
			// The 270 offset is added here as well, and GetStartAngle returns the stored value
			// with the offset included.
			this.mStartAngle = mStartAngle + 270;
			RefreshTheLayout();
		}
	}
}
