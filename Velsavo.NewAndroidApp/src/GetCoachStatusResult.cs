/*
 * Single-flag reply telling whether the user has an influencer coach.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable, Android.Runtime.Preserve(AllMembers = true)]
	public class GetCoachStatusResult
	{
		public bool hasInfluencerCoach;
	}
}
