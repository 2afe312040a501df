// Stand-in for Android.OS.IParcelable: an object that writes itself into a Parcel.
using Android.Runtime;

namespace Android.OS
{
	public interface IParcelable : IJavaObject
	{
		int DescribeContents ();

		void WriteToParcel (Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
	}
}
