// Stand-in for Android.Content.FileCreationMode: how a file or preferences set is opened.
namespace Android.Content
{
	[System.Flags]
	public enum FileCreationMode
	{
		Private = 0,
		Append = 32768,
	}
}
