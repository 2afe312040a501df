/*
 * Keeps a grid cell's views, found once at inflation; being a Java.Lang.Object, it can be stored
 * in the cell's Tag.
 */
using System;
using Android.Widget;
using Java.Lang;

namespace Velsavo.NewAndroidApp
{
    public class PhotoViewHolder : Java.Lang.Object
    {
        public ImageView imgPhoto { get; set; }
        public ImageView imgCamera { get; set; }
        public TextView txtIndex { get; set; }
        public RelativeLayout rlSelectedPhotoBorder { get; set; }
        public BitmapWorkerTask bitmapWorkerTask { get; set; }
    }
}
