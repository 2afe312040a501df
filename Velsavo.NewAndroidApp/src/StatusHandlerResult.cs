/*
 * Status reply holding a user number and a form code string.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Android.Runtime.Preserve(AllMembers = true)]
    [Serializable]
    public class StatusHandlerResult
    {
        public int user;
        public string formCode;

    }
}
