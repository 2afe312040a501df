/*
 * Reply listing the preset photos for a feed post, with a success flag and an error message;
 * Preserve keeps its members.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
    [Android.Runtime.Preserve(AllMembers = true)]
    [Serializable]
    public class FeedPhotoPostPresetResult
    {
        public bool success;
        public string errorMessage;
        public List<PostBoxPhoto> photos;
    }
}
