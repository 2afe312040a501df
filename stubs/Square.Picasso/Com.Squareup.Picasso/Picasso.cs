// Stand-in for Com.Squareup.Picasso.Picasso: the image loader; nothing is fetched, the image view keeps the URL.
using Android.Content;

namespace Com.Squareup.Picasso
{
	public class Picasso : Java.Lang.Object
	{
		static Picasso instance;

		public static Picasso With (Context context) => instance ??= new Picasso ();

		public RequestCreator Load (string path)
		{
			if (path != null && path.Trim ().Length == 0)
				throw new System.ArgumentException ("Path must not be empty.");
			return new RequestCreator (path);
		}
	}
}
