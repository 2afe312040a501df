// Stand-in for Android.OS.ParcelableWriteFlags: how an object is written to a Parcel.
namespace Android.OS
{
	[System.Flags]
	public enum ParcelableWriteFlags
	{
		None = 0,
		ReturnValue = 1,
	}
}
