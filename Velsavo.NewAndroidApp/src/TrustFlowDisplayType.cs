namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// This enum map to Social Service C# type: SocialServices.Social.UUserMethods.TrustFlowDisplayType client should follow the order to show the cards when client refresh the page but keep the prepared list query condition unchanged.
	/// </summary>
	public enum TrustFlowDisplayType {
		/// <summary>
		/// Values 1–9 are follower card types and 10, 11 and 26 are interstitials. Toasters 12–24
		/// must keep the same numbers as TrustFlowToasterType so a cast between the two enums keeps
		/// the member. CountryOweMost (25) was added after the toasters, so numeric order is not
		/// display order.
		/// </summary>
		Invalid = 0,
		
		/// <summary>
		/// The first screen of user interface. Client displayed third of the followers who are in the same country with the querier and who have most this user's actions (share, bid, buy).
		/// </summary>
		CountryTierOweMost = 1,
		/// <summary>
		/// The second screen of user interface. Client rand use second of the followers who are in the same country with the querier and who have no relationship to any of this user in recent 6 months.
		/// </summary>
		CountryNoRelationship = 2,
		/// <summary>
		/// The third screen of user interface. Client rand use third of the followers who are in the same country with the querier and who have no relationship to any of this user in recent 6 months.
		/// </summary>
		CountryTierNoRelationship = 3,
		/// <summary>
		/// Client rand use first of the followers who are in the outside country tier with the querier and who have most this user's actions (share, bid, buy).
		/// </summary>
		OutsideCountryTierOweMost = 4,
		/// <summary>
		/// Client rand use first of the followers who are in the outside country tier with the querier and who have no relationship to any of this user in recent 6 months.
		/// </summary>
		OutsideCountryTierNoRelationship = 5,
		/// <summary>
		/// People on user's TrustFlow who are new to user and which user's trust level to them is Normal or Bronze.
		/// </summary>
		NewPeople = 6,
		/// <summary>
		/// People on user's TrustFlow with actions (share, bid, buy) happened recently and which user's trust level to them is Silver, Gold, Platinum or Diamond.
		/// </summary>
		TrustedPeople = 7,
		/// <summary>
		/// People selected by user as TopTen people on user's TrustFlow.
		/// </summary>
		TopTenPeople = 8,
		/// <summary>
		/// The last type of the TrustFlow's follower card; client should plug it to the end of the card list after all other types are processed.
		/// </summary>
		SuggestedPeople = 9,
		
		/// <summary>
		/// This is one of interstitial's type
		/// </summary>
		EmailSyncInterstitial = 10,
		/// <summary>
		/// This is one of interstitial's type
		/// </summary>        
		ProvideListingInterstitial = 11,
		/// <summary>
		/// This is one of toaster's type
		/// </summary>        
		LikePostsIntroToaster1 = 12,        //2.6: Onboarding flow for new user: "New user requirements" - Toaster 1 Design & Behavior
		/// <summary>
		/// This is one of toaster's type
		/// </summary>    
		SwipeIntroToaster1 = 13,
		/// <summary>
		/// This is one of toaster's type
		/// </summary>        
		LikePostsIntroToaster2 = 14,        //2.6: Onboarding flow for new user: "New user requirements" - Toaster 2 Design & Behavior
		/// <summary>
		/// This is one of toaster's type
		/// </summary>    
		SwipeIntroToaster2 = 15,
		/// <summary>
		/// This is one of toaster's type
		/// </summary>        
		LikePostsIntroToaster3 = 16,        //2.6: Onboarding flow for new user: "New user requirements" - Toaster 3 Design & Behavior
		/// <summary>
		/// This is one of toaster's type
		/// </summary>    
		BuiltTrustNowPostIntroToaster = 17,
		/// <summary>
		/// This is one of toaster's type
		/// </summary>    
		UpdateStatusConfirmationToaster = 18,
		/// <summary>
		/// This is one of toaster's type
		/// </summary>    
		IntroCompleteIntroToaster = 19,
		/// <summary>
		/// This is one of toaster's type
		/// </summary>    
		NotPostedReminderToaster = 20,
		/// <summary>
		/// This is one of toaster's type
		/// </summary>    
		FilterBarUnlockedToaster = 21,
		/// <summary>
		/// This is one of toaster's type
		/// </summary>    
		ListSomethingReminderToaster = 22,
		/// <summary>
		/// This is one of toaster's type
		/// </summary>    
		SwipeReminderToaster = 23,
		/// <summary>
		/// This is one of toaster's type
		/// </summary>    
		ProfilePhotoReminderToaster = 24,        //2.6: Onboarding flow for new user: "New user requirements" - Toaster 4 "Not posted" Design & Behavior
		/// <summary>
		/// The first screen of user interface. Client displayed first of the followers who are in the same country with the querier and who have most this user's actions (share, bid, buy).
		/// </summary>            
		CountryOweMost = 25,        //2.7: GEO-Targeting Requirement: Age, Level and Geolocation - Toaster Lock for TFS c 2014 09 11
		/// <summary>
		/// This is one of interstitial's type
		/// </summary>
		GeolocationInterstitial = 26
	}
}
