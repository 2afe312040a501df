/*
 * Drawable that paints a filled, anti-aliased circle, blue by default, with a color that can be
 * swapped via setUpColor. The circle fits the shorter side of the bounds and sits in their
 * top-left corner.
 */
using System;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content;

namespace Velsavo.NewAndroidApp
{
	public class TitleBadgeDrawable : Drawable
	{
		private Paint mBackgroundPaint;
		private Context context;
		private Color color;
		public TitleBadgeDrawable(Context context)
		{			
			this.context = context;
			mBackgroundPaint = new Paint();
			color = context.Resources.GetColor (Resource.Color.android_blue2);
			mBackgroundPaint.Color = color;
			mBackgroundPaint.AntiAlias = true;
			mBackgroundPaint.SetStyle(Paint.Style.Fill);
		}

		public override void Draw(Canvas canvas)
		{            
			var bounds = Bounds;
			float width = bounds.Right - bounds.Left;
			float height = bounds.Bottom - bounds.Top;
			// Bounds 40 wide by 30 high give radius 15 and a circle centered at (15,15), measured
			// from the canvas origin rather than from Bounds.Left/Top.
			float radius = (float) Math.Min(width, height) / 2;
			float centerX= radius;
			float centerY = radius;
			canvas.DrawCircle (centerX, centerY, radius, mBackgroundPaint);
		}

		/// <summary>
		/// Replaces the fill color from a color resource id; the new color shows on the next draw.
		/// </summary>
		public void setUpColor(int resourceId)
		{
			color = context.Resources.GetColor (resourceId);
			mBackgroundPaint.Color = color;
		}
		public override void SetAlpha(int alpha) 
		{
			mBackgroundPaint.Alpha = alpha;
			InvalidateSelf();
		}

		/// <summary>
		/// The color filter is ignored; only the fixed fill color and alpha affect drawing.
		/// </summary>
		public override void SetColorFilter(ColorFilter cf) 
		{

		}

		public override int Opacity 
		{
			get { return 0; }
		}
	}
}
