/*
 * Describes one post-box photo: its two IDs, width and height as shorts, a path prefix, a file
 * extension without the dot, and a large image URL.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Android.Runtime.Preserve(AllMembers = true)]
    [Serializable]
    public class PostBoxPhoto
    {
        public string FileExtensionWithoutPeriod;
        public string FilePathPrefix;
        public short Height;
        public int PhotoID;
        public int PostBoxPhotoID;
        public short Width;
        public string LargeImageURL;
    }
}
