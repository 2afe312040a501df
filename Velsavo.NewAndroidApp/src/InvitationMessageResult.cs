/*
 * Base response result plus invitation message text and an app store link.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	public class InvitationMessageResult : GeneralResponseResult
	{
		public string invitationMessage;
		public string appStoreLink;
	}
}
