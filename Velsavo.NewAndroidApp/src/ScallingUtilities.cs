/*
 * Decodes and resizes bitmaps to a target size, either cropping to fill it (CROP) or shrinking to
 * fit inside it (FIT). DecodeResouce subsamples during decoding using CalculateSampleSize.
 * CreateScaledBitmap draws the source region from CalculateSrcRect into the output size from
 * CalculateDstRect, and RotateBitmap applies the file's EXIF orientation.
 */
using Android.Util;
using Android.Media;
using Android.Graphics;

namespace Velsavo.NewAndroidApp
{
	public static class ScallingUtilities
	{
		public enum ScalingLogic
		{
			CROP, FIT
		}

		public static Bitmap DecodeResouce(string imagePath, int dstWidth, int dstHeight, ScalingLogic scalingLogic){
			BitmapFactory.Options options = new BitmapFactory.Options ();
			// The first pass reads only the bounds into OutWidth and OutHeight; the second decodes
			// pixels with the computed InSampleSize, where Android treats values below 1 as 1.
			options.InJustDecodeBounds = true;
			BitmapFactory.DecodeFile (imagePath, options);
			options.InJustDecodeBounds = false;
			options.InSampleSize = CalculateSampleSize (options.OutWidth, options.OutHeight, dstWidth, dstHeight, scalingLogic);
			return BitmapFactory.DecodeFile (imagePath, options);
		}//static 

		/// <summary>
		/// Integer division can return 0 when the source is smaller than the target. For example,
		/// 4000x3000 into 400x400 with CROP gives 3000/400 = 7.
		/// </summary>
		public static int CalculateSampleSize(int srcWidth, int srcHeight, int dstWidth, int dstHeight, ScalingLogic scalingLogic){
			float srcAspect = (float)srcWidth / (float)srcHeight;
			float dstAspect = (float)dstWidth / (float)dstHeight;

			// FIT and CROP use the same rule and divide along the side that is relatively shorter
			// than the target; for example, 1000x500 into 200x200 has source aspect 2 above 1, so
			// the result is 500/200 = 2.
			if (scalingLogic == ScalingLogic.FIT) {
				if (srcAspect > dstAspect) {
					return srcHeight / dstHeight;
				} else {
					return srcWidth / dstWidth;
				}//if srcAspect
			} else {//  if scalingLogic == ScalingLogic.FIT
				if (srcAspect > dstAspect) {
					return srcHeight / dstHeight;
				} else {
					return srcWidth / dstWidth;
				}//if srcAspect
			}//if scalingLogic == ScalingLogic.FIT
		}//CalculateSampleSize

		public static Bitmap CreateScaledBitmap(Bitmap unscaledBitmap, int desWidth, int dstHeight, ScalingLogic scalingLogic){
			Rect srcRect = CalculateSrcRect (unscaledBitmap.Width, unscaledBitmap.Height, desWidth, dstHeight, scalingLogic);
			Rect dstRect = CalculateDstRect (unscaledBitmap.Width, unscaledBitmap.Height, desWidth, dstHeight, scalingLogic);
			Bitmap scaledBitmap = Bitmap.CreateBitmap (dstRect.Width (), dstRect.Height (), Bitmap.Config.Argb8888);
			Canvas canvas = new Canvas (scaledBitmap);
			// The output bitmap matches the size of dstRect, and the unscaled input is left to the
			// caller.
			canvas.DrawBitmap (unscaledBitmap, srcRect, dstRect, new Paint (PaintFlags.FilterBitmap));
			return scaledBitmap;
		}

		public static Rect CalculateSrcRect(int srcWidth, int srcHeight, int dstWidth, int dstHeight, ScalingLogic scalingLogic){
			if (scalingLogic == ScalingLogic.CROP) {
				float srcAspect = (float)srcWidth / (float)srcHeight;
				float dstAspect = (float)dstWidth / (float)dstHeight;

				// CROP takes a centred region with the target's aspect: 4000x3000 into 400x400
				// gives a width of 3000 and a left edge of 500, so Rect(500, 0, 3500, 3000). FIT
				// uses the whole source.
				if (srcAspect > dstAspect) {
					int srcRectWidth = (int)(srcHeight * dstAspect);
					int srcRectLeft = (srcWidth - srcRectWidth) / 2;
					return new Rect(srcRectLeft, 0, srcRectLeft + srcRectWidth, srcHeight);
				} else {
					int srcRectHeight = (int)(srcWidth / dstAspect);
					int scrRectTop = (srcHeight - srcRectHeight) / 2;
					return new Rect (0, scrRectTop, srcWidth, scrRectTop + srcRectHeight);
				}
			} else {
				return new Rect(0,0,srcWidth,srcHeight);
			}
		}//CalculateSrcRect

		public static Rect CalculateDstRect(int srcWidth, int srcHeight, int dstWidth, int dstHeight, ScalingLogic scalingLogic){
			if (scalingLogic == ScalingLogic.FIT) {
				float srcAspect = (float)srcWidth / (float)srcHeight;
				float dstAspect = (float)dstWidth / (float)dstHeight;

				// FIT keeps the source aspect inside the target box, so 4000x3000 into 400x400
				// gives Rect(0, 0, 400, 300); CROP fills the target exactly.
				if (srcAspect > dstAspect) {
					return new Rect (0, 0, dstWidth, (int)(dstWidth / srcAspect));
				} else {
					return new Rect (0, 0, (int)(dstHeight * srcAspect), dstHeight);
				}
			} else {
				return new Rect (0, 0, dstWidth, dstHeight);
			}
		}

		public static Bitmap RotateBitmap(Bitmap bitmap, string path){
			if (bitmap == null) {
				return null;
			}

			ExifInterface exifInterface = new ExifInterface (path);
			// Orientation defaults to 1 when the tag is missing; only 6, 3 and 8 rotate, and other
			// values keep an identity matrix. path must be the file the bitmap came from.
			int orientation = exifInterface.GetAttributeInt (ExifInterface.TagOrientation,1);

			Matrix matrix = new Matrix ();
			if (orientation == 6) {
				matrix.SetRotate (90);
			} else if (orientation == 3) {
				matrix.SetRotate (180);
			} else if (orientation == 8) {
				matrix.SetRotate (270);
			}

			return Bitmap.CreateBitmap (bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true); //Bitmap
		}
	}
}
