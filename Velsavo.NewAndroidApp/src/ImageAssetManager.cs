/*
 * Static helpers that download images and turn bitmaps into round ones. Get and
 * GetImageBitmapFromUrl download and decode in one step, GetCircle downloads and masks, and
 * CreateCircleBitmap masks a bitmap already in memory. CalculateInSampleSize picks a power-of-two
 * downsampling factor from image bounds. The two dictionaries are public shared caches that this
 * class itself only clears.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace Velsavo.NewAndroidApp
{
		public static class ImageAssetManager
		{
				public static Dictionary<string,Bitmap> cache = new Dictionary<string,Bitmap>();
				public static Dictionary<string,Bitmap> cacheCircle = new Dictionary<string,Bitmap>();

				/// <summary>
				/// A malformed url throws from the URL constructor, which is outside the try.
				/// Failures while connecting, reading or decoding return null.
				/// </summary>
				public static Bitmap Get (string url)
				{
						var connection = new Java.Net.URL (url).OpenConnection ();
						connection.UseCaches = true;
						try {
								return BitmapFactory.DecodeStream (connection.InputStream);
						} catch (Exception ex) {
								return null;
						}
				}

				public static void cleanupCache(){
						cache.Clear ();
				}
				public static void cleanupCacheCircle(){
						cacheCircle.Clear ();
				}

				/// <summary>
				/// Uses the same oval mask as CreateCircleBitmap on a freshly downloaded image. Any
				/// exception, or a stream that does not decode, returns null.
				/// </summary>
				public static Bitmap GetCircle (string url)
				{
						Bitmap s = null;
						Bitmap original = null;
						try {
								var connection = new Java.Net.URL (url).OpenConnection ();
								original = BitmapFactory.DecodeStream (connection.InputStream);
								if (original != null) {
										s = Bitmap.CreateBitmap (original.Width, original.Height, Bitmap.Config.Argb8888);
										Canvas canvas = new Canvas (s);
										canvas.DrawARGB (0, 0, 0, 0);
										Paint paint = new Paint ();
										paint.AntiAlias = true;
										paint.Color = new Color (255, 255, 255, 255);
										Rect rect = new Rect (0, 0, original.Width, original.Height);
										RectF rectF = new RectF (rect);
										canvas.DrawRoundRect (rectF, original.Width, original.Height, paint);
										paint.SetXfermode (new PorterDuffXfermode (PorterDuff.Mode.SrcIn));
										canvas.DrawBitmap (original, rect, rect, paint);

								}
						} catch (Exception ex) {
								original = null;
						}
						return s;
				}

				/// <summary>
				/// Returns null for null input; otherwise returns a new bitmap of the same size and
				/// leaves the input unchanged.
				/// </summary>
				public static Bitmap CreateCircleBitmap (Bitmap originalBitmap)
				{
						if (originalBitmap == null) {
								return null;
						}

						Bitmap s = Bitmap.CreateBitmap (originalBitmap.Width, originalBitmap.Height, Bitmap.Config.Argb8888);
						Canvas canvas = new Canvas (s);
						canvas.DrawARGB (0, 0, 0, 0);
						Paint paint = new Paint ();
						paint.AntiAlias = true;
						paint.Color = new Color (255, 255, 255, 255);
						Rect rect = new Rect (0, 0, originalBitmap.Width, originalBitmap.Height);
						RectF rectF = new RectF (rect);
						// Corner radii equal to the full width and height turn the rounded
						// rectangle into an oval, which is a circle for square images. With SrcIn,
						// only source pixels that fall on the white shape are kept; the rest stay
						// transparent.
						canvas.DrawRoundRect (rectF, originalBitmap.Width, originalBitmap.Height, paint);
						paint.SetXfermode (new PorterDuffXfermode (PorterDuff.Mode.SrcIn));
						canvas.DrawBitmap (originalBitmap, rect, rect, paint);

						return s;
				}

				/// <summary>
				/// Errors from WebClient.DownloadData are not caught here. An empty download, or
				/// bytes that do not decode, return null.
				/// </summary>
				public static Bitmap GetImageBitmapFromUrl (string url)
				{
						Bitmap imageBitmap = null;

						using (var webClient = new WebClient ()) {
								var imageBytes = webClient.DownloadData (url);
								if (imageBytes != null && imageBytes.Length > 0) {
										imageBitmap = BitmapFactory.DecodeByteArray (imageBytes, 0, imageBytes.Length);
						
								}
						}
						return imageBitmap;
				}


				/// <summary>
				/// OutWidth and OutHeight must already be filled in, usually by a decode with
				/// InJustDecodeBounds. Example: a 4000x3000 image with a 500x500 request has halves
				/// 2000x1500; the factor goes 1 → 2 → 4 and stops because 2000/4 = 500 is not above
				/// 500. The result 4 gives a 1000x750 decode, still at least the requested size.
				/// </summary>
				public static int CalculateInSampleSize (BitmapFactory.Options options, int reqWidth, int reqHeight)
				{
						// Raw height and width of image
						int height = options.OutHeight;
						int width = options.OutWidth;
						int inSampleSize = 1;

						if (height > reqHeight || width > reqWidth) {

								int halfHeight = height / 2;
								int halfWidth = width / 2;

								// Calculate the largest inSampleSize value that is a power of 2 and keeps both
								// height and width larger than the requested height and width.
								while ((halfHeight / inSampleSize) > reqHeight
								       && (halfWidth / inSampleSize) > reqWidth) {
										inSampleSize *= 2;
								}
						}

						return inSampleSize;
				}
		}
}
