/*
 * Holds the views of one user row so that adapters look them up once per inflated row and reuse
 * them through the row's Tag, which takes a Java.Lang.Object.
 */
using Android.Widget;
using Android.OS;

namespace Velsavo.NewAndroidApp
{
    public class UserInfoViewHolder : Java.Lang.Object
    {
        public ImageView userImage;
        public ImageView titleBadge;
        public ImageView powerUserLevel;
        /// <summary>
        /// The image load last started for this row, kept so that a rebind can cancel it.
        /// </summary>
        public AsyncTask changeDefinedUserImageTask;

        public ImageView imgUserProfile { get; set; }
        public ImageView imgPowerUserLevel { get; set; }
        public TextView userName { get; set; }
        public RelativeLayout container { get; set; }
        public RelativeLayout imageButton { get; set; }
        public ColorfulRingProgressView ringProgressView { get; set; }
        public RoundCornerProgressBar trustBuiltProgressBar { get; set; }
    }
}
