namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Application level contnts.
	/// </summary>
	public static class NotificationPreferences
	{
		/// <summary>
		/// Key of sentTokenToServer.
		/// </summary>
		public const string SENT_TOKEN_TO_SERVER = "sentTokenToServer";
		/// <summary>
		/// Key of registrationComplete.
		/// </summary>
		public const string REGISTRATION_COMPLETE = "registrationComplete";
	}
}
