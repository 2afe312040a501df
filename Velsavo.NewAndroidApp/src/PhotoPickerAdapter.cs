/*
 * Feeds the picker grid: each Photo becomes a cell showing either the camera tile or a thumbnail
 * with a selection border and, in multiple-choice mode, its 1-based place in the shared selection.
 * Taps on a thumbnail update Photo.Selected and PhotoPickerActivity.selectedPhotoPathList
 * together, show or hide the activity's Done button and redraw through NotifyDataSetChanged.
 * Thumbnails load through BitmapWorkerTask; each ImageView carries the path it was given and an
 * AsyncDrawable pointing to its current task, so reused cells cancel stale loads. The camera tile
 * starts the capture whose result PhotoPickerActivity handles.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Content;
using Android.Provider;
using Android.Net;

namespace Velsavo.NewAndroidApp
{
    public class PhotoPickerAdapter : BaseAdapter<Photo>
    {
        List<Photo> photoList;
        Activity activity;
        /// <summary>
        /// Must equal PhotoPickerActivity.TAKE_PICTURE_REQUEST_CODE, which OnActivityResult checks.
        /// </summary>
        public readonly static int TAKE_PICTURE_REQUEST_CODE = 1000;
        /// <summary>
        /// Static so PhotoPickerActivity can save, restore and read the capture target after the
        /// camera returns, even across recreation.
        /// </summary>
        public static Android.Net.Uri cameraPictureUri { get; set; }
        private int selectedNum;
        /// <summary>
        /// In single-choice mode, the photo currently selected, so the next tap can clear its flag.
        /// </summary>
        Photo lastPhoto;

        public PhotoPickerAdapter(Activity activity, List<Photo> photoList, int selectedNum)
        {
            this.photoList = photoList;
            this.activity = activity;
            this.selectedNum = selectedNum;
        }

        public override Photo this[int index]
        {
            get
            {
                return photoList[index];
            }
        }

        public override int ViewTypeCount
        {
            get
            {
                return 1;
            }
        }

        public override int Count
        {
            get
            {
                return photoList.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var photo = photoList[position];

            PhotoViewHolder holder;

            // Handlers are attached only when a cell is inflated; because the cell is later reused
            // for other positions, the click reads the position from the view's tag instead of
            // capturing it.
            if (convertView == null)
            {
                holder = new PhotoViewHolder();
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.PhotoItem, parent, false);
                holder.imgPhoto = convertView.FindViewById<ImageView>(Resource.Id.imgPhoto);
                holder.imgCamera = convertView.FindViewById<ImageView>(Resource.Id.imgCamera);
                holder.txtIndex = convertView.FindViewById<TextView>(Resource.Id.txtIndex);
                holder.rlSelectedPhotoBorder = convertView.FindViewById<RelativeLayout>(Resource.Id.rlSelectedPhotoBorder);
                holder.imgPhoto.Click += (sender, e) =>
                {
                    var id = (int)((ImageView)sender).GetTag(Resource.Id.photo_tag);
                    var photoItem = photoList[id];
                    if (photoItem.PhotoPath == "camera")
                    {
                        return;
                    }

                    // Single choice: the old photo is unflagged and the list emptied before the
                    // new one is added, so with A chosen, tapping B leaves only B, and tapping A
                    // again keeps A selected.
                    if (selectedNum == 1)
                    {
                        if (lastPhoto != null)
                        {
                            lastPhoto.Selected = false;
                        }

                        PhotoPickerActivity.selectedPhotoPathList.Clear();
                        SelectPhoto(photoItem);
                        lastPhoto = photoItem;
                    }
                    else
                    {
                        // Multiple choice toggles; with the limit reached SelectPhoto ignores the
                        // tap, so with a limit of nine a tenth photo cannot be added.
                        if (photoItem.Selected)
                        {
                            UnSelectPhoto(photoItem);
                        }
                        else
                        {
                            SelectPhoto(photoItem);
                        }
                    }
                    // Redraws all cells so borders and index numbers follow the new selection.
                    this.NotifyDataSetChanged();
                };
                holder.imgCamera.Click += (sender, e) =>
                    {
                        LaunchCamera();
                    };
                convertView.Tag = holder;
            }
            else
            {
                holder = (PhotoViewHolder)convertView.Tag;
            }

            // A reused cell still shows its previous photo's state, so every field is set again on
            // each call.
            BindPhotoData(holder, photo);

            holder.imgPhoto.SetTag(Resource.Id.photo_tag, position);
            return convertView;
        }

        void BindPhotoData(PhotoViewHolder holder, Photo photo)
        {
            if (photo.PhotoPath == "camera")
            {
                holder.imgPhoto.Visibility = ViewStates.Gone;
                holder.imgCamera.Visibility = ViewStates.Visible;
                holder.rlSelectedPhotoBorder.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.imgPhoto.Visibility = ViewStates.Visible;
                holder.imgCamera.Visibility = ViewStates.Gone;

                if (photo.Selected)
                {
                    if (selectedNum == 1)
                    {
                        // Keeps lastPhoto in step with photos flagged from the intent once their
                        // cell has been drawn, so the next tap can clear a preselected photo.
                        lastPhoto = photo;
                    }
                    holder.rlSelectedPhotoBorder.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.rlSelectedPhotoBorder.Visibility = ViewStates.Invisible;
                }

                // The number is the 1-based selection order: with A, B, C chosen, C shows 3;
                // unselecting A shifts B to 1 and C to 2. Single-choice mode hides it.
                if (PhotoPickerActivity.selectedPhotoPathList.Contains(photo.PhotoPath) && selectedNum != 1)
                {
                    holder.txtIndex.Visibility = ViewStates.Visible;
                    holder.txtIndex.Text = (PhotoPickerActivity.selectedPhotoPathList.IndexOf(photo.PhotoPath) + 1).ToString();
                }
                else
                {
                    holder.txtIndex.Visibility = ViewStates.Invisible;
                }

                LoadBitmap(photo.PhotoPath, holder.imgPhoto);
            }
        }

        /// <summary>
        /// The image_data tag records the path the view was last given; when it matches, that
        /// bitmap is already loaded or loading and nothing new starts.
        /// </summary>
        public static void LoadBitmap(string photoPath, ImageView imageView)
        {
            var photoPathData = (string)imageView.GetTag(Resource.Id.image_data);
            if (!string.IsNullOrEmpty(photoPathData) && photoPath == photoPathData)
            {
                return;
            }
            if (CancelPotentialWork(photoPath, imageView) == true)
            {
                var task = new BitmapWorkerTask(imageView, photoPath);
                var asyncDrawable = new AsyncDrawable(Android.App.Application.Context.Resources, photoPath, task);
                // The AsyncDrawable in the view's Tag lets a later call find this task through
                // GetBitmapWokerTask and cancel it.
                imageView.Tag = asyncDrawable;
                task.Execute();
                imageView.SetTag(Resource.Id.image_data, photoPath);
            }
        }

        /// <summary>
        /// Returns true when the view has no live task or its task for another path has been
        /// cancelled, and false when a task for the same path is already running; an exception from
        /// Cancel is only logged.
        /// </summary>
        public static bool CancelPotentialWork(string photoPath, ImageView imageView)
        {
            var bitmapWorketTask = GetBitmapWokerTask(imageView);

            if (bitmapWorketTask != null)
            {
                var bitmapPhotoPath = bitmapWorketTask.PhotoPath;
                // A task with no path counts as different work and is cancelled too.
                if (string.IsNullOrEmpty(bitmapPhotoPath) || bitmapPhotoPath != photoPath)
                {
                    try
                    {
                        bitmapWorketTask.Cancel(true);
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Debug("PhotoAdapter", ex.Message);
                    }
                }
                else
                {
                    // The same work is already in progress.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A Tag that is not an AsyncDrawable makes the cast throw; that is logged and treated as
        /// no task, as is a task that has already been collected.
        /// </summary>
        static BitmapWorkerTask GetBitmapWokerTask(ImageView imageView)
        {
            if (imageView != null)
            {
                AsyncDrawable asyncDrawable;
                try
                {
                    asyncDrawable = (AsyncDrawable)imageView.Tag;
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("VelsavoAndroid", ex.Message);
                    asyncDrawable = null;
                }
                if (asyncDrawable != null)
                {
                    return asyncDrawable.GetBitmapWorkerTask();
                }
            }
            return null;
        }

        /// <summary>
        /// At the limit the tap is ignored; otherwise the path is appended, which fixes its index
        /// number, and Done is shown.
        /// </summary>
        void SelectPhoto(Photo photo)
        {
            if (PhotoPickerActivity.selectedPhotoPathList.Count == selectedNum)
            {
                return;
            }
            photo.Selected = true;
            PhotoPickerActivity.selectedPhotoPathList.Add(photo.PhotoPath);
            ((PhotoPickerActivity)activity).btnDone.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Removing the path shifts later index numbers down; Done is hidden once nothing is left.
        /// </summary>
        void UnSelectPhoto(Photo photo)
        {
            photo.Selected = false;
            PhotoPickerActivity.selectedPhotoPathList.Remove(photo.PhotoPath);
            if (PhotoPickerActivity.selectedPhotoPathList.Count == 0)
            {
                ((PhotoPickerActivity)activity).btnDone.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// The target URI is kept in the static property before the camera starts and passed as
        /// ExtraOutput so the camera writes the full picture there; the result arrives in the
        /// activity's OnActivityResult.
        /// </summary>
        void LaunchCamera()
        {
            cameraPictureUri = CameraUtility.GetOutputMediaFileUri();
            activity.StartActivityForResult(new Intent(MediaStore.ActionImageCapture).PutExtra(MediaStore.ExtraOutput, cameraPictureUri), TAKE_PICTURE_REQUEST_CODE);
        }
    }
}
