/*
 * Carries only a success flag for a preferences request.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
public class DevoteePreferencesHandlerResult
    {
        public bool success;
    }
}
