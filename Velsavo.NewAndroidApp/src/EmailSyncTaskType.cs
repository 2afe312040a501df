namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// The flow value of an uploaded MobileContact.
	/// </summary>
	public enum EmailSyncTaskType {
		ManualSync = 1,
		Invite = 2
	}
}
