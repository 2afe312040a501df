/*
 * Base response result plus a single count of cancelled items.
 */
using System;

namespace Velsavo.NewAndroidApp
{
    [Serializable]
	public class TrustFlowSyncHandlerResult:GeneralResponseResult
    {

		public Int32 CancelledCount{ get; set; }
    }
}
