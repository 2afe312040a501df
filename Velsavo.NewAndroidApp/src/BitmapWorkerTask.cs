/*
 * Loads a photo file as a small thumbnail off the UI thread and puts it into an ImageView.
 * BitmapWorkerTask decodes in DoInBackground into its bitmap field, which OnPostExecute then reads
 * on the UI thread, and it holds the view only weakly. AsyncDrawable weakly links a view to the
 * task loading into it, so PhotoPickerAdapter can find and cancel a stale load when a grid cell is
 * reused.
 */
using System;
using Android.OS;
using Android.Widget;
using Java.Lang;
using Android.Graphics;
using Object = Java.Lang.Object;

namespace Velsavo.NewAndroidApp
{
    public class BitmapWorkerTask : AsyncTask
    {
        WeakReference<ImageView> imageViewReference;
        Bitmap bitmap = null;
        public string PhotoPath { get; set; }
        readonly int Photo_Grid_Size = 112;

        public BitmapWorkerTask(ImageView imageView, string photoPath)
        {
            imageViewReference = new WeakReference<ImageView>(imageView);
            PhotoPath = photoPath;
        }

        protected override Object DoInBackground(params Object[] @params)
        {
            bitmap = LoadBitmapFromFilePath(PhotoPath, Photo_Grid_Size, Photo_Grid_Size);

            return true;
        }

        protected override void OnPostExecute(Object result)
        {
            // Nothing is drawn when decoding failed, since DecodeFile then gives null, or when the
            // view has already been collected.
            if (imageViewReference != null && bitmap != null)
            {
                ImageView imageView;

                if (imageViewReference.TryGetTarget(out imageView))
                {
                    imageView.SetImageBitmap(ScallingUtilities.RotateBitmap(bitmap, PhotoPath));
                }
            }
        }

        public Bitmap LoadBitmapFromFilePath(string photoPath, int requestWidth, int requestHeight)
        {
            var options = new BitmapFactory.Options();
            // The first pass only fills OutWidth and OutHeight without allocating pixels; the
            // second pass decodes for real with the chosen sample size.
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeFile(photoPath, options);

            options.InSampleSize = CalculateInSampleSize(options, requestWidth, requestHeight);
            // RGB_565 uses two bytes per pixel, half of the default ARGB_8888, and keeps no alpha.
            options.InPreferredConfig = Bitmap.Config.Rgb565;
            options.InJustDecodeBounds = false;

            return BitmapFactory.DecodeFile(photoPath, options);
        }

        /// <summary>
        /// Doubles the sample size while both halved sides, divided by it, stay above the request.
        /// Example: 4000x3000 with 112x112 gives halves 2000 and 1500; the loop goes 2, 4, 8, 16
        /// and stops at 1500/16 = 93, so 16 and a 250x187 bitmap. An image within the request on
        /// both sides gets 1.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            int height = options.OutHeight;
            int width = options.OutWidth;
            int sampleSize = 1;

            if (height > reqHeight || width > reqWidth)
            {
                var halfHeight = height / 2;
                var halfWidth = width / 2;
                while ((halfHeight / sampleSize) > reqHeight && (halfWidth / sampleSize) > reqWidth)
                {
                    sampleSize *= 2;
                }
            }

            return sampleSize;
        }
    }

    public class AsyncDrawable : Java.Lang.Object
    {
        WeakReference<BitmapWorkerTask> bitmapWorkerTaskReference;

        public AsyncDrawable(Android.Content.Res.Resources res, string photoPath, BitmapWorkerTask bitmapWokerTask)
        {
            bitmapWorkerTaskReference = new WeakReference<BitmapWorkerTask>(bitmapWokerTask);
        }

        public BitmapWorkerTask GetBitmapWorkerTask()
        {
            BitmapWorkerTask task;
            bitmapWorkerTaskReference.TryGetTarget(out task);
            return task;
        }
    }
}
