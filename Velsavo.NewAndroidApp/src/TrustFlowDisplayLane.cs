using System;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// This enum values shall map to SocialServices.Social.UUserMethods.TrustFlowDisplayLane C# type
	/// </summary>
	[Serializable] 
	public enum TrustFlowDisplayLane {
		/// <summary>
		/// Invalid = 0 marks an unset lane. The real lanes are 1–4.
		/// </summary>
		Invalid = 0,
		
		/// <summary>
		/// The user interface behavior when the user navigates this filter bar lane.
		/// Render the self as normal; no scrolling effect.
		/// The redirect URI shall point to the "Hot and Active" community feed.
		/// </summary>
		All = 1,
		/// <summary>
		/// The user interface behavior when the user navigates this filter bar lane.
		/// Render the self as normal; no scrolling effect.
		/// The redirect URI shall point to TFS lane target TrustFlowPageType.FriendUpdates, with params "Unseen", "Priority"
		/// </summary>
		Unread = 2,
		/// <summary>
		/// The user interface behavior when the user navigates this filter bar lane.
		/// Scroll to end lane.
		/// </summary>
		Share = 3,
		/// <summary>
		/// The user interface behavior when the user navigates this filter bar lane.
		/// Scroll to the center lane.
		/// </summary>
		BidBuy = 4
	}
}
