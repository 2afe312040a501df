using System;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// This enum values shall map to SocialServices.Social.UUserMethods.TrustFlowHistoryDisplayActionType C# type
	/// </summary>
	[Serializable]
	public enum TrustFlowHistoryDisplayActionType {
		/// <summary>
		/// Invalid = 0 marks an unset action.
		/// </summary>
		Invalid = 0,
		
		/// <summary>
		/// Values 2 and 3 are not used. The numbers must match the service type, so do not close
		/// the gap.
		/// </summary>
		Share = 1,
		Bid = 4,
		Buy = 5
	}
}
