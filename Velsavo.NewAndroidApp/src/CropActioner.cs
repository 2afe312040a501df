/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using Android.Content;
using Android.Gms.Common;
using Android.OS;
using Android.Util;

namespace Velsavo.NewAndroidApp
{
    public class CropActioner
    {
        public CropActioner()
        {
        }
    }
}
