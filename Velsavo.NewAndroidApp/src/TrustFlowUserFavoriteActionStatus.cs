/*
 * Favorite add and remove result codes grouped in bands: adds start at 1, removes at 101, and the
 * shared target failure is 151. Success is the first value in each band.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// This enum map to SocialServices.Social.UUserFavorite.AddRemoveResult
	/// </summary>
	[Serializable]
	public enum TrustFlowUserFavoriteActionStatus {
		AddSuccess = 1,
		AddFailure_SamePerson = 2,
		AddFailure_ReachedMaxLimit = 3,
		
		RemoveSuccess = 101, 
		RemoveFailure_UserNotInFavorite = 102,
		
		OperationFailure_TargetUserNotExist = 151
	}
}
