/*
 * Base response result plus toaster groups and a flag for whether live toasters are needed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	public class TrustFlowToasterHandlerGetResult : GeneralResponseResult
	{

		public List<TrustFlowToasterGroup> toasterStatusList;
		public Boolean needsLiveToasters;

	}
}
