/*
 * Base response result plus a list of user info entries for history.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{

	[Serializable]
	public class TrustFlowBackHistoryHandlerResult : GeneralResponseResult
	{
		public List<UserInfo> historyList;
	}
}
