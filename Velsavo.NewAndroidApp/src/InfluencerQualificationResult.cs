/*
 * Reply with success and error text, plus separate flags for popularity, verification, account use
 * and overall influencer qualification.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
    public class InfluencerQualificationResult
    {
        public bool success;
        public bool isPopularUser;
        public bool isVerifiedAccount;
        public bool accountIsInUse;
        public bool isQualifiedInfluencer;
        public string errorMessage;
    }
}
