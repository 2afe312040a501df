namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// TrustFlow trust level color types
	/// </summary>
	public enum TrustFlowLevelColor {
		/// <summary>
		/// The color is to represent the trust level <code>TrustFlowTrustLevel.NotConnected</code> and <code>TrustFlowTrustLevel.Connected</code>.
		/// If such level is Silver, Gold, Platinum or Diamond, the color is shown in a bright sliver color. 
		/// </summary>
		Normal = 1,

		/// <summary>
		/// Client shall assign this color to represent the level Bronze
		/// </summary>
		Bronze = 2,

		/// <summary>
		/// Client shall assign this color to represent the level Silver
		/// </summary>
		Silver = 3,

		/// <summary>
		/// Client shall assign this color to represent the level Gold
		/// </summary>
		Gold = 4,

		/// <summary>
		/// Client shall assign this color to represent the level Platinum
		/// </summary>
		Platinum = 5,

		/// <summary>
		/// Client shall assign this color to represent the level Diamond
		/// </summary>
		Diamond = 6
	}
}
