namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Identifies a type of UDM-returned blocking token providing hysteresis around UUserMethods.ReportActivity() and UUserMethods.GetRateLimited().
	/// </summary>
	public enum RateLimitingActionType {
		/// <summary>
		/// Share = 0 is also what an unset action type reads as.
		/// </summary>
		Share = 0,
		Post = 1,
		List = 2,
		Bid = 3
	}
}
