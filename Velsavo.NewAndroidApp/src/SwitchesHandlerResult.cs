/*
 * Switches telling whether sign-up is enabled in general and whether it is enabled on Android.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
public class SwitchesHandlerResult
    {
        public Boolean signUpEnabled;
        public Boolean signUpEnabledAndroid;
    }
}
