/*
 * Paged list of trusted people with a total count and a bookmark holding the actor, a trust bar
 * percentage, the last seen user and a flag for continuing.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	public class TrustFlowPeopleITrustResult : GeneralResponseResult
	{
		public Int32 PeopleCount;
		public List<TrustFlowUserProfileInfo> TrustedPeopleList;
		public TrustFlowTrustedPeopleBookmark Bookmark;
	}

	[Serializable]
	public class TrustFlowTrustedPeopleBookmark
	{
		public Int32 ActorUserNo;
		public decimal TrustBarPercentage;
		public Int32 LastSeenTargetUserNo;
		public Boolean CanContinue;
	}
}
