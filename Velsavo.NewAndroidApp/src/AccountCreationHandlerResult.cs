/*
 * Base response result extended with one integer visitor user number.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
	public class AccountCreationHandlerResult : GeneralResponseResult
	{
		public int VisitorUserNumber;
	}
}
