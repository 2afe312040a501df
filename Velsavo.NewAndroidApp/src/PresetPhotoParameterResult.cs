/*
 * Reply with a success flag and string name-value pairs of post parameters for a preset photo.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
    [Android.Runtime.Preserve(AllMembers = true)]
    [Serializable]
    public class PresetPhotoParameterResult
    {
        public bool success;
        public Dictionary<string, string> postParameters;
    }
}
