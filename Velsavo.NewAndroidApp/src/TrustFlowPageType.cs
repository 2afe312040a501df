/*
 * TrustFlow page kinds; zero is Invalid, which is also the default value.
 */
namespace Velsavo.NewAndroidApp
{
	public enum TrustFlowPageType {
		Invalid = 0,
		Self = 1,
		SyncPage = 2,
		ListPage = 3,
		Other = 4
	}
}
