/*
 * Carries the outcome of an account recovery request as a success flag and an error message.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Android.Runtime.Preserve(AllMembers = true)]
    [Serializable]
    public class AccountRecoveryResult 
    {
        public bool success;
        public string errorMessage;
    }
}
