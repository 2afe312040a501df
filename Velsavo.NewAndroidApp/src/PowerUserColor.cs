/*
 * Power user colors: Grey is zero, then ten colors of four tiers each, numbered 1 to 40.
 */
namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Power user colors values.
	/// </summary>
	public enum PowerUserColor {
		Grey = 0,
		/// <summary>
		/// Each value is the color's position times four plus the tier, counting Orange as position
		/// zero. For example, Tier3Gold is 8 × 4 + 3 = 35.
		/// </summary>
		Tier1Orange = 1,
		Tier2Orange = 2,
		Tier3Orange = 3,
		Tier4Orange = 4,

		Tier1Green = 5,
		Tier2Green = 6,
		Tier3Green = 7,
		Tier4Green = 8,

		Tier1Blue = 9,
		Tier2Blue = 10,
		Tier3Blue = 11,
		Tier4Blue = 12,

		Tier1Red = 13,
		Tier2Red = 14,
		Tier3Red = 15,
		Tier4Red = 16,

		Tier1Purple = 17,
		Tier2Purple = 18,
		Tier3Purple = 19,
		Tier4Purple = 20,

		Tier1Teal = 21,
		Tier2Teal = 22,
		Tier3Teal = 23,
		Tier4Teal = 24,

		Tier1Bronze = 25,
		Tier2Bronze = 26,
		Tier3Bronze = 27,
		Tier4Bronze = 28,

		Tier1Silver = 29,
		Tier2Silver = 30,
		Tier3Silver = 31,
		Tier4Silver = 32,

		Tier1Gold = 33,
		Tier2Gold = 34,
		Tier3Gold = 35,
		Tier4Gold = 36,

		Tier1Platinum = 37,
		Tier2Platinum = 38,
		Tier3Platinum = 39,
		Tier4Platinum = 40
	}
}
