/*
 * Reports whether a conversation request succeeded, with an error message. Preserve keeps all its
 * members from being removed by the Xamarin linker.
 */
using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Preserve(AllMembers = true)]
	public class ConversationHanlderResult
    {
        public bool success;
        public string errorMessage;
    }
}
