// Stand-in for Com.Squareup.Picasso.RequestCreator: one load request; Into gives the image view the URL (nothing is downloaded).
using Android.Widget;

namespace Com.Squareup.Picasso
{
	public class RequestCreator : Java.Lang.Object
	{
		readonly string path;

		internal RequestCreator (string path)
		{
			this.path = path;
		}

		public void Into (ImageView target)
		{
			target.SetImageURI (path == null ? null : Android.Net.Uri.Parse (path));
		}
	}
}
