using System;
using System.IO;

using Android.Net;
using Android.OS;

using Android.Util;
using Android.Graphics;
using Java.Text;
using Java.Util;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Builds destination paths for camera photos.
    /// </summary>
    public static class CameraUtility
    {
        public static Android.Net.Uri GetOutputMediaFileUri(){
            var mediaStorageDir = GetOutputMediaFile();
            if(mediaStorageDir == null){
                return null;
            }
            return Android.Net.Uri.FromFile(mediaStorageDir);
        }
        /// <summary>
        /// Returns null if the "velsavoPhoto" folder can't be made. The photo path itself points to
        /// the public Pictures directory, so that folder only acts as a gate.
        /// </summary>
        private static Java.IO.File GetOutputMediaFile()
        {
            var mediaStorageDir = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory, "velsavoPhoto");
            if (!mediaStorageDir.Exists())
            {
                if (!mediaStorageDir.Mkdir())
                {
                    Log.Debug("VelsavoCamera", "failed to create directory");
                    return null;
                }
            }
            // The name has one-second resolution, so two shots taken in the same second get the
            // same path.
            var timeStamp = new SimpleDateFormat("yyyyMMdd_HHmmss").Format(new Java.Util.Date());
            var mediaFile = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).Path + Java.IO.File.Separator + "IMG_" + timeStamp + ".jpg");
            return mediaFile;
        }
    }
}
