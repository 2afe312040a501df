/*
 * Login reply carrying success, error text, email address, an influencer flag and a nested status
 * object. It also holds flags that choose follow-up screens, such as the security flow and its
 * step, the posting flow, missing account info, a slideshow and location, plus a link string.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Android.Runtime.Preserve(AllMembers = true)]
    [Serializable]
    public class LoginHandlerResult
    {
        public bool success;
        public bool isInfluencer;
        public string errorMessage;
        public string emailAddress;
        public StatusHandlerResult status;

        public bool showSecurityFlow;
        public bool showPostingFlow;
        public bool accountInfoMissing;
        public SecurityFlowPage securityFlowStep;

        public bool ShowSlideShow;
        public bool ShowLocation;
        public string aapLink;
    }
}
