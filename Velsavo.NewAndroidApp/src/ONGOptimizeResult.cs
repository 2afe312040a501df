/*
 * Reply with success, a redirection URL, and flags for pay-later, automatic upgrade, starter
 * boost, current pay-later fees and whether the account is optimized.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable, Android.Runtime.Preserve(AllMembers = true)]
	public class ONGOptimizeResult
	{
		public bool success;
		public string RedirectionURL;
		public bool payLaterEnabled;
		public bool automaticUpgradeEnabled;
		public bool starterBoostEnabled;
		public bool payLaterFeesCurrent;
		public bool accountOptimized;
	}
}
