/*
 * Lets Facebook page data travel in Android intents as a Parcelable. WriteToParcel writes Id,
 * Name, ThumbnailURL and Token as four strings, and ParcelableFacebookPageCreator reads them back
 * in that same order. Both sides must keep that order, or the fields come back swapped.
 */
using Android.OS;
using Android.Runtime;
using Java.Interop;

namespace Velsavo.NewAndroidApp
{
    public class ParcelableFacebookPage : Java.Lang.Object, IParcelable
    {
        /// <summary>
        /// Android looks up a static CREATOR field on Parcelable classes, and ExportField exposes
        /// this method's result to Java under that name.
        /// </summary>
        [ExportField("CREATOR")]
        public static ParcelableFacebookPageCreator InitializeCreator()
        {
            return new ParcelableFacebookPageCreator();            
        }

		public string Id { get; private set; }
		public string Name { get; private set; }
		public string ThumbnailURL { get; private set; }
		public string Token { get; private set; }

		public ParcelableFacebookPage(string id,
									  string name,
									  string thumbnailURL,
									  string token)
		{
			Id = id;
			Name = name;
			ThumbnailURL = thumbnailURL;
			Token = token;
		}

		/// <summary>
		/// Returning 0 reports no special contents, such as file descriptors, in the parcel.
		/// </summary>
		public int DescribeContents()
		{
			return 0;
		}

		public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
		{
			dest.WriteString(Id);
			dest.WriteString(Name);
			dest.WriteString(ThumbnailURL);
			dest.WriteString(Token);
		}

		public override string ToString()
		{
			return base.ToString() +
				" [Id =" + Id + "]" +
				" [Name =" + Name + "]" +
				" [ThumbnailURL =" + ThumbnailURL + "]" +
				" [Token =" + Token + "]";
		}
    }

	public class ParcelableFacebookPageCreator : Java.Lang.Object, IParcelableCreator
	{

		public Java.Lang.Object CreateFromParcel(Parcel source)
		{
			// C# evaluates arguments left to right, so the four reads fill id, name, thumbnail URL
			// and token in the order they were written.
			return new ParcelableFacebookPage(source.ReadString(),
											  source.ReadString(),
											  source.ReadString(),
											  source.ReadString());
		}

		public Java.Lang.Object[] NewArray(int size)
		{
			// Returns an array of the requested size with every slot null.
			return new Java.Lang.Object[size];
		}

	}
}
