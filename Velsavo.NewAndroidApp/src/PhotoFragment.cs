/*
 * Shows one photo full screen in a zoomable PhotoView, sized to fit the screen while keeping its
 * aspect ratio. The fragment's "URL" argument holds '&'-separated fields: an image key for
 * ImageAssetManager.Get, then the original width and the original height as integers. OnCreateView
 * computes the target size and starts a PhotoViewLoader. The loader fetches the bitmap on a
 * background thread, then scales it and hands it to the PhotoView on the UI thread.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using System;
using System.Text;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Provider;
using Android.Text;
using Android.Media;
using Com.Squareup.Picasso;

namespace Velsavo.NewAndroidApp
{
    public class PhotoFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// The split "URL" argument: [0] is the image key, [1] the original width, [2] the original
        /// height.
        /// </summary>
        string[] url;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public int HeightSizeOfScreen;
        public int WidthSizeOfScreen;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            View view = inflater.Inflate(Resource.Layout.photofragment, container, false);
            Button closeButton = view.FindViewById<Button>(Resource.Id.CloseButton);
            // Closing finishes the whole host activity, not only this fragment.
            closeButton.Click += (object sender, EventArgs e) =>
                {
                    Activity.Finish();
                };
            PhotoView imageView = view.FindViewById<PhotoView>(Resource.Id.image);

            //load images in background thread, decode them based on size and then load on ui thread
            url = Arguments.GetString("URL").Split('&');
            DisplayMetrics metrics = Activity.Resources.DisplayMetrics;
            WidthSizeOfScreen = metrics.WidthPixels;
            HeightSizeOfScreen = metrics.HeightPixels;

            // The image first takes the full screen width. The Int32.Parse calls below throw if
            // fields 1 and 2 are missing or are not integers.
            float resizedIVWidth = WidthSizeOfScreen;

            //ratio between resized height and resized width should be same as original width and original height
            float resizedIVHeight = (float)(Int32.Parse(url[2]) * 1.0f / Int32.Parse(url[1]) * resizedIVWidth);

            //if resized height is greater than height of the container resize both width and height
            if (resizedIVHeight > HeightSizeOfScreen)
            {
                // Example on a 1080×1920 screen: an 800×1200 image gives a height of 1620, which
                // fits. An 800×2000 image gives 2700, so the width shrinks to 1920 / 2700 × 1080 =
                // 768 and the height is capped at 1920.
                resizedIVWidth = HeightSizeOfScreen * 1.0f / resizedIVHeight * resizedIVWidth;
                resizedIVHeight = HeightSizeOfScreen;
            }

            new PhotoViewLoader(imageView, url, resizedIVWidth, resizedIVHeight).Execute();

            return view;
        }
    }

    /// <summary>
    /// Loads one image for a PhotoView. DoInBackground fetches it off the UI thread, and
    /// OnPostExecute scales it to the precomputed size on the UI thread.
    /// </summary>
    public class PhotoViewLoader : AsyncTask
    {
        public PhotoView v;
        private string[] path;
        private Bitmap bm;
        private float width;
        private float height;

        public PhotoViewLoader(PhotoView v, string[] path, float width, float height)
        {
            this.height = height;
            this.width = width;
            this.v = v;
            this.path = path;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // This runs on the background thread. The bitmap is kept in a field because
            // OnPostExecute uses it instead of the returned value.
            bm = ImageAssetManager.Get(this.path[0]);
            return true;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            try
            {
                // The float sizes are truncated to whole pixels. CreateScaledBitmap throws when
                // either size is below 1. That failure, like any other exception here, falls
                // through to the placeholder drawable.
                bm = Bitmap.CreateScaledBitmap(bm, (int)width, (int)height, true);
                v.storeBm(bm, width, height);
                v.Invalidate();
            }
            catch (System.Exception e)
            {
                v.SetImageResource(Resource.Drawable.no_cover_photo);
            }
        }
    }
}
