/*
 * Location autocomplete response with a status string and a list of predictions, each carrying
 * only a description.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	[Android.Runtime.Preserve(AllMembers = true)]
	public class TrustFlowGeoLocationAutoCompleteResult
	{
		public string status{ get; set; }

		public List<Prediction> predictions{ get; set; }
	}

	[Serializable]
	public class Prediction
	{
		public string description{ get; set; }
	}
}
