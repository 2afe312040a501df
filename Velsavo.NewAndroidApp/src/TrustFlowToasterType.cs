using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Used to specify what toaster has been shown to the TrustFlowUser.
	/// </summary>
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum TrustFlowToasterType : short
	{
		/// <summary>
		/// TrustFlowToasterType is stored as a short. Each value equals the same-named member of
		/// TrustFlowDisplayType (12–24), so casting between them keeps the name. A new toaster
		/// needs the same number in both enums.
		/// </summary>
		LikePostsIntroToaster1 = 12,        //2.6: Onboarding flow for new user: "New user requirements" - Toaster 1 Design & Behavior
		SwipeIntroToaster1 = 13,
		LikePostsIntroToaster2 = 14,        //2.6: Onboarding flow for new user: "New user requirements" - Toaster 2 Design & Behavior
		SwipeIntroToaster2 = 15,
		LikePostsIntroToaster3 = 16,        //2.6: Onboarding flow for new user: "New user requirements" - Toaster 3 Design & Behavior
		BuiltTrustNowPostIntroToaster = 17,
		UpdateStatusConfirmationToaster = 18,
		IntroCompleteIntroToaster = 19,
		NotPostedReminderToaster = 20,
		FilterBarUnlockedToaster = 21,
		ListSomethingReminderToaster = 22,
		SwipeReminderToaster = 23,
		ProfilePhotoReminderToaster = 24        //2.6: Onboarding flow for new user: "New user requirements" - Toaster 4 "Not posted" Design & Behavior
	}
}
