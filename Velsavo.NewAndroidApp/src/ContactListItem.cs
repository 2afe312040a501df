namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// State of one contact row. The flags decide which buttons and checks are shown, and they are
	/// kept here so that row reuse does not lose them.
	/// </summary>
	public class ContactListItem
	{
		public string DisplayName { set; get; }

		public string Email { set; get; }

		public string PhoneNumber { set; get; }

		public bool InviteButtonShown { set; get; }

        public bool AddButtonShown { set; get; }

		public bool FanButtonShown { set; get; }

		public bool FriendButtonShown { set; get; }

		public bool FanCheckShown { set; get; }

		public bool IsVelsavoUser { set; get; }

		/// <summary>
		/// Member number of the contact on the network; only meaningful when IsVelsavoUser is true.
		/// </summary>
		public int InviteeUserNumber { set; get; }

		public FriendshipStatus friendshipStatus { set; get; }
	}
}
