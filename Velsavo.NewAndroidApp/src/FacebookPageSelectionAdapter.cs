/*
 * Supplies the rows of the page-selection list from a FacebookPage list that it holds by
 * reference. GetView reuses or inflates a row and caches the row's image and text views in a
 * holder kept in the view's Tag. It then downloads the page's image, crops it to a rounded shape
 * and labels row 0 as the user's own profile. The row whose position equals
 * FacebookPageSelectionActivity.SelectedIndex gets a green background with white text; every other
 * row gets a white bordered background with black text.
 */
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	public class FacebookPageSelectionAdapter : BaseAdapter<FacebookPage> 
	{
		List<FacebookPage> facebookPages;
		Activity activity;
        public FacebookPageSelectionAdapter(Activity activity, List<FacebookPage> facebookPages)
		{
            this.facebookPages = facebookPages;
			this.activity = activity;
		}

		/// <summary>
		/// The row position doubles as the item ID.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		public override int Count
		{
            get { return facebookPages.Count; }
		}

        public override FacebookPage this[int index]
		{
            get { return facebookPages[index]; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
            // This new holder is used only for a freshly inflated view; for a reused view it is
            // replaced by the holder stored in Tag.
            FacebookPageViewHolder holder = new FacebookPageViewHolder();

			// get the current page
            FacebookPage page = facebookPages[position];
			//re-use view if available.
			View view = convertView;
			//if there is no view, make a new one,
			if (view == null)
			{
                //inflate the view from XML designed in XML Editor
                view = activity.LayoutInflater.Inflate(Resource.Layout.FacebookPageCell, null);
                holder.userImage = view.FindViewById<ImageView>(Resource.Id.fbPagePhoto);
                holder.txtPageDesc = view.FindViewById<TextView>(Resource.Id.txtFBPageName);
                view.Tag = holder;
			}
			else
			{
                holder = view.Tag as FacebookPageViewHolder;
			}
            // The image is fetched every time GetView binds a row. When the result is null the
            // ImageView is left as it was, so a reused row keeps its previous image.
            Bitmap userImage = GetImageBitmapFromUrl(page.UserImageURL);
            if(userImage != null)
              holder.userImage.SetImageBitmap(userImage);
            // Row 0 shows the fixed own-profile string; the other rows put the page name into the
            // profile-page format string.
            holder.txtPageDesc.Text = position == 0 ?
                                      activity.GetString(Resource.String.facebookMyProfilePage) :
                                      Java.Lang.String.Format(activity.GetString(Resource.String.facebookProfilePage),page.Name);
            if (position == FacebookPageSelectionActivity.SelectedIndex)
            {
                view.SetBackgroundResource(Resource.Drawable.greenrectangle);
                holder.txtPageDesc.SetTextColor(Color.White);
            }
            else
            {
                view.SetBackgroundResource(Resource.Drawable.whiterectangleborder);
                holder.txtPageDesc.SetTextColor(Color.Black);
            }

			return view;
		}

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag only stores Java objects.
        /// </summary>
        class FacebookPageViewHolder : Java.Lang.Object
        {
            internal ImageView userImage;
            internal TextView txtPageDesc;
        }

        /// <summary>
        /// Returns null for an empty URL, a failed download or undecodable bytes.
        /// </summary>
        Bitmap GetImageBitmapFromUrl(string userImageURL)
        {
            Bitmap imageBitmap = null;

            if (string.IsNullOrEmpty(userImageURL))
                return null;

            using (var webClient = new WebClient())
            {
                byte[] imageBytes;
                try
                {
                    // Only WebException is turned into a null result here; other exceptions reach
                    // the caller.
                    imageBytes = webClient.DownloadData(userImageURL);
                }
                catch (WebException)
                {
                    return null;
                }
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    // DecodeByteArray gives null for bytes it cannot decode, and the check below
                    // then returns null.
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }
            if (imageBitmap != null)
                return GetCircleBitmap(imageBitmap);
            else
                return null;
        }

        /// <summary>
        /// Creates a transparent ARGB bitmap of the same size and draws a white rounded rectangle
        /// whose corner radii equal the full width and height. It then draws the source over it
        /// with SrcIn, so only the pixels inside that shape remain. Android clamps radii that large
        /// to half of each side, which gives a circle for a square image and an ellipse otherwise;
        /// for example, a 100x60 source yields a 100x60 ellipse.
        /// </summary>
        public static Bitmap GetCircleBitmap(Bitmap sourceBitmap)
        {
            Bitmap OutputBitmap = Bitmap.CreateBitmap(sourceBitmap.Width, sourceBitmap.Height, Bitmap.Config.Argb8888);

            Canvas canvas = new Canvas(OutputBitmap);
            canvas.DrawARGB(0, 0, 0, 0);

            Paint paint = new Paint();
            paint.AntiAlias = true;
            paint.Color = Color.White;

            Rect rect = new Rect(0, 0, sourceBitmap.Width, sourceBitmap.Height);
            RectF rectf = new RectF(rect);

            canvas.DrawRoundRect(rectf, sourceBitmap.Width, sourceBitmap.Height, paint);

            // SrcIn keeps source pixels only where the white shape has already been drawn, so the
            // corners outside it stay transparent.
            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
            canvas.DrawBitmap(sourceBitmap, rect, rect, paint);

            return OutputBitmap;
        }
    }
}
