/*
 * Invite screen status: total balance, reward, and the flags and label for an invite-all button.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	public class SplashInvitationUserStatusHandlerResult : GeneralResponseResult
	{
		public decimal totalBalance;
		public bool inviteAllEnabled;
		public int reward;
		public bool showInviteAllButton;
		public string inviteAllButtonText;
	}

}
