/*
 * Holds a single string, autoLoginCOTURL.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class MobileCOTHandlerResponse
    {
        public string autoLoginCOTURL;
    }
}
