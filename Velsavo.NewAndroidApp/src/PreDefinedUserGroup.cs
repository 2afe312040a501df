namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// A list of user groups which reference the same on SocialServices.
	/// This enum defines the values anticipated to be used in en velsavo application.
	/// </summary>
	public enum PreDefinedUserGroup {
		/// <summary>
		/// A grouping of the owner's friends.
		/// </summary>
		AllFriends = 1, // PreDefinedUserGroup is zero-based, a DNN built-in enum, but the value 0 is reserved as default.
		/// <summary>
		/// A grouping of the owner's fans.
		/// </summary>
		AllFans = 2,
		/// <summary>
		/// A grouping of the owner's AllFriends and AllFans
		/// </summary>
		Everyone = 3,
		/// <summary>
		/// A grouping of users defined by the owner.
		/// </summary>
		Friend = 4,
		/// <summary>
		/// A grouping of users defined by the owner.
		/// </summary>
		Family = 5,
		/// <summary>
		/// A grouping of users defined by the owner.
		/// </summary>
		Coworker = 6,
		/// <summary>
		/// A grouping of users defined by the owner.
		/// </summary>
		Classmates = 7,
		// for contacts lists, not for users lists
		/// <summary>
		/// A grouping comprised of the owner alone.
		/// </summary>
		Self = 8
	}
}
