/*
 * Reply to composing a message: a success flag and an error message.
 */
using System;

namespace Velsavo.NewAndroidApp 
{
	[Serializable]
public class MessageComposeHandlerResult
    {
        public bool success;
        public string errorMessage;
    }
}
