namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// The agreement value UserInfoGetter.fanAction sends.
	/// </summary>
	public static class FanActionType {
		public const int UNFAN = 0;
		public const int FAN = 1;
	}
}
