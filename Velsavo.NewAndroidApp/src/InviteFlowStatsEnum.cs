/*
 * Numeric stat codes for the invite splash page funnel and the Android welcome homepage: the
 * With50, With30 and With20 variants use the 77000 range, and Android homepage actions use the
 * 91000 range.
 */
using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Preserve(AllMembers = true) tells the Xamarin linker to keep every member, so all codes stay
	/// available at runtime even when they are only reached by numeric value.
	/// </summary>
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum InviteFlowStatsEnum
	{
		/// <summary>
		/// Codes come in triples on consecutive values, ordered With50, With30, With20. For
		/// example, the choose-some-contacts clicks are 77005, 77006 and 77007. Each number is
		/// fixed, so new codes must take unused values rather than shift existing ones.
		/// </summary>
		InviteSplashPageWith50Landed = 77001 ,
		InviteSplashPageWith30Landed = 77002 ,
		InviteSplashPageWith20Landed = 77003 ,

		/// <summary>
		/// Only the With30 variant has a Popped code, so this single value breaks the triple
		/// pattern.
		/// </summary>
		InviteSplashPageWith30Popped = 77004 ,

		InviteSplashPageWith50ChooseSomeContactsButtonClicked = 77005 ,
		InviteSplashPageWith30ChooseSomeContactsButtonClicked = 77006 ,
		InviteSplashPageWith20ChooseSomeContactsButtonClicked = 77007 ,
		InviteSplashPageWith50AllContactsButtonClicked = 77008 ,
		InviteSplashPageWith30AllContactsButtonClicked = 77009 ,
		InviteSplashPageWith20AllContactsButtonClicked = 77010 ,
		InviteSplashPageWith50SkipButtonClicked = 77011 ,
		InviteSplashPageWith30SkipButtonClicked = 77012 ,
		InviteSplashPageWith20SkipButtonClicked = 77013 ,

		InviteSplashPageWith50AllContactsPageLanded = 77014 ,
		InviteSplashPageWith30AllContactsPageLanded = 77015 ,
		InviteSplashPageWith20AllContactsPageLanded = 77016 ,

		InviteSplashPageWith50AllContactsPageGiveNowButtonClicked = 77017 ,
		InviteSplashPageWith30AllContactsPageGiveNowButtonClicked = 77018 ,
		InviteSplashPageWith20AllContactsPageGiveNowButtonClicked = 77019 ,

		InviteSplashPageWith50ChooseSomeContactsPageiOSLanded = 77020 ,
		InviteSplashPageWith30ChooseSomeContactsPageiOSLanded = 77021 ,
		InviteSplashPageWith20ChooseSomeContactsPageiOSLanded = 77022 ,

		InviteSplashPageWith50ChooseSomeContactsPageTextButtoniOSClicked = 77023 ,
		InviteSplashPageWith30ChooseSomeContactsPageTextButtoniOSClicked = 77024 ,
		InviteSplashPageWith20ChooseSomeContactsPageTextButtoniOSClicked = 77025 ,
		

		InviteSplashPageWith50ChooseSomeContactsPageEmailButtoniOSClicked = 77026 ,
		InviteSplashPageWith30ChooseSomeContactsPageEmailButtoniOSClicked = 77027 ,
		InviteSplashPageWith20ChooseSomeContactsPageEmailButtoniOSClicked = 77028 ,

		/// <summary>
		/// Skip page codes exist only for With50 and With30, so they come in pairs instead of
		/// triples.
		/// </summary>
		InviteSplashPageWith50SkipPageLanded = 77029 ,
		InviteSplashPageWith30SkipPageLanded = 77030 ,

		InviteSplashPageWith50SkipPageSkipButtonClicked = 77031 ,
		InviteSplashPageWith30SkipPageSkipButtonClicked = 77032 ,

		InviteSplashPageWith50SkipPageGiveGetButtonClicked = 77033 ,
		InviteSplashPageWith30SkipPageGiveGetButtonClicked = 77034 ,

		/// <summary>
		/// From here through 77044, only With50 codes are defined.
		/// </summary>
		InviteSplashPageWith50UserFromInviteSplashPage = 77035 ,

		InviteSplashPageWith50APPStep1Landed = 77036 ,
		InviteSplashPageWith50APPStep1ContinueButtonClicked = 77037 ,
		InviteSplashPageWith50AAPStep2Landed = 77038 ,
		InviteSplashPageWith50APPStep2PaypalButtonClicked = 77039 ,
		InviteSplashPageWith50APPStep2CreditCardButtonClicked = 77040 ,

		InviteSplashPageWith50APPStep2SkipButtonClicked = 77041 ,

		InviteSplashPageWith50LandedFromMobileRegFlow = 77042 ,
		InviteSplashPageWith50LandedFromWebRegFlow = 77043 ,
		InviteSplashPageWith50LandedFromInvitationEmail = 77044 ,

		/// <summary>
		/// Android counterparts of the iOS choose-some-contacts codes above, again as With50,
		/// With30, With20 triples from 77045 through 77053.
		/// </summary>
		InviteSplashWith50ChooseSomeContactsPageAndroidLanded = 77045 ,  
		InviteSplashWith30ChooseSomeContactsPageAndroidLanded = 77046 ,  
		InviteSplashWith20ChooseSomeContactsPageAndroidLanded = 77047 ,  

		InviteSplashPageWith50ChooseSomeContactsPageTextButtonAndroidClicked = 77048 ,    
		InviteSplashPageWith30ChooseSomeContactsPageTextButtonAndroidClicked = 77049 ,
		InviteSplashPageWith20ChooseSomeContactsPageTextButtonAndroidClicked = 77050 ,

        InviteSplashPageWith50ChooseSomeContactsPageEmailButtonAndroidClicked = 77051 ,	
		InviteSplashPageWith30ChooseSomeContactsPageEmailButtonAndroidClicked = 77052 ,
		InviteSplashPageWith20ChooseSomeContactsPageEmailButtonAndroidClicked = 77053 ,
        
        /// <summary>
        /// The 91000 block is not contiguous: 91002, 91003 and 91005 have no member, so code cannot
        /// walk it by adding one.
        /// </summary>
        AndroidBFOClicked = 91001,

        AndroidNewWelcomeHomepageLanded = 91004,
        AndroidNewWelcomeHomepageEnableMyFeed1Clicked = 91006,
        AndroidNewWelcomeHomepageEnableMyFeed2Clicked = 91007,
        AndroidNewWelcomeHomepageEnableMyFeed3Clicked = 91008,
        AndroidNewWelcomeHomepageWelcomeButtonClicked = 91009,
        AndroidNewWelcomeHomepageInviteButton1Clicked = 91010,
        AndroidNewWelcomeHomepageInviteButton2Clicked = 91011,
        AndroidNewWelcomeHomepageBecomeAFanButtonClicked = 91012,
	}
}
