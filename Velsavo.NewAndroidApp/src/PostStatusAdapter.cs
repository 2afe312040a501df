/*
 * Shows the photos attached to a post as list rows, each with a close button that removes that
 * photo from the adapter's own list and rebinds the rows. Row views are recycled through a holder
 * kept in the view Tag, and each image view remembers the path it last loaded, so a recycled row
 * reloads only when its photo changes. The owning activity reads imageList back when posting.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace Velsavo.NewAndroidApp
{
    public class PostStatusAdapter : BaseAdapter
    {
        public List<string> imageList { get; set; }
        private Activity context;
        public PostStatusAdapter(Activity context, List<string> imageList)
        {
            this.context = context;
            this.imageList = imageList;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Items are not exposed as Java objects; callers read imageList instead.
            return null;
        }

        public override int Count
        {
            get { return imageList.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var photoPath = imageList[position];
            StatusPostViewHolder holder;
            if (convertView == null)
            {
                holder = new StatusPostViewHolder();
                convertView = context.LayoutInflater.Inflate(Resource.Layout.PostStatusGridCellLayout, parent, false);
                holder.imgPhoto = convertView.FindViewById<ImageView>(Resource.Id.imgPhoto);
                holder.imgBtnClose = convertView.FindViewById<ImageButton>(Resource.Id.imgBtnClose);
                // The handler is attached once per inflated row, so recycling never stacks
                // handlers; the row's position travels in the button's Tag.
                holder.imgBtnClose.Click += CloseButtonOnClick;
                convertView.Tag = holder;
            }
            else
            {
                holder = (StatusPostViewHolder)convertView.Tag;
            }
            BindPhotoImageData(holder.imgPhoto, photoPath);
            // Refreshed on every bind because a recycled row can show a different photo.
            holder.imgBtnClose.Tag = position;
            return convertView;
        }

        private void BindPhotoImageData(ImageView imgPhoto, string photoPath)
        {
            var previousPhotoPath = (string)imgPhoto.Tag;

            // Skips the load when this image view already shows the same path.
            if (string.IsNullOrEmpty(previousPhotoPath) || previousPhotoPath != photoPath)
            {
                PhotoPickerAdapter.LoadBitmap(photoPath, imgPhoto);
                imgPhoto.Tag = photoPath;
            }
        }

        private void CloseButtonOnClick(object sender, EventArgs e)
        {
            var imgBtnClose = sender as ImageButton;
            var position = (int)imgBtnClose.Tag;
            imageList.RemoveAt(position);
            // After the last photo goes, the owning activity, which must be a PostStatusActivity
            // for the cast, updates its Post button.
            if (imageList.Count == 0)
            {
                ((PostStatusActivity)context).HidePostButton();
            }
            // Removing shifts later photos down one place; rebinding sets each close button's Tag
            // to its new position.
            NotifyDataSetChanged ();
        }

        
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in a view's Tag.
    /// </summary>
    public class StatusPostViewHolder : Java.Lang.Object
    {
        public ImageView imgPhoto { get; set; }
        public ImageButton imgBtnClose { get; set; }
    }
}
