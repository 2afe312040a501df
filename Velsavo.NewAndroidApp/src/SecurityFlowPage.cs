/*
 * Security flow pages are numbered one to four, so zero names no page.
 */
namespace Velsavo.NewAndroidApp
{
	public enum SecurityFlowPage {
		SecurityQuestion = 1,
		MobileNumber = 2,
		ConnectPayPal = 3,
		AccountPassword = 4
	}
}
