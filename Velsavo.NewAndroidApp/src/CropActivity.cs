/*
 * Lets the user crop a chosen photo and upload it as the profile photo or the cover photo. The
 * "Action" extra picks the mode. ChangeProfilePhoto uses the cropview layout with a
 * GestureRecognizerView, and any other value uses cropview_cover with a
 * GestureRecognizerViewforCover. The crop button encodes the cropped bitmap as PNG, hands it to
 * UploadProfileCoverPhotoTask, stores the bitmap and a changed flag in static fields of
 * ProfileActivity and ProfileAdapter, and finishes. The back button reopens PhotoPickerActivity
 * with the same action and selection.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Widget;
using Java.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Environment = System.Environment;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "CropActivity")]
    public class CropActivity : Activity
    {
        /// <summary>
        /// Paths from the SelectedPhotoList extra. Only the first one is given to the crop view,
        /// but the whole list is sent back to the picker so it receives the same selection.
        /// </summary>
        private List<string> selectedPhotoList = new List<string>();
        /// <summary>
        /// Only one of view and viewforCover is assigned, depending on the action, and the other
        /// stays null. Each click handler uses only the view of its own branch.
        /// </summary>
        private GestureRecognizerView view;
        private GestureRecognizerViewforCover viewforCover;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // RequestWindowFeature must run before content is added, so it comes ahead of the
            // SetContentView call in either branch.
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            // When the extra is missing, the value 1 is cast to the enum and decides the branch.
            PhotoPickerActionType currentAction = (PhotoPickerActionType)Intent.GetIntExtra("Action", 1);
            if (currentAction == PhotoPickerActionType.ChangeProfilePhoto)
            {
                SetContentView(Resource.Layout.cropview); //set our content view
                // The caller must pass a non-empty SelectedPhotoList. GetStringArrayListExtra
                // returns null when the extra is absent, which makes ToList throw, and an empty
                // list makes selectedPhotoList[0] throw.
                selectedPhotoList = Intent.GetStringArrayListExtra("SelectedPhotoList").ToList();
                view = FindViewById<GestureRecognizerView>(Resource.Id.cropview);
                // The first selected path travels to the crop view through its Tag.
                view.Tag = selectedPhotoList[0];
                TextView cropbutton = FindViewById<TextView>(Resource.Id.cropbutton);
                cropbutton.Click += (object sender, EventArgs e) =>
                    {
                        // Disabling the button keeps a second tap from starting another encode and
                        // upload while this one runs.
                        cropbutton.Enabled = false; //disable button
                        Bitmap cropdBmp = view.getCroppedImage();
                        MemoryStream byteArrayOutputStream = new MemoryStream();
                        // PNG is lossless, so the quality argument of 100 has no effect.
                        cropdBmp.Compress(Bitmap.CompressFormat.Png, 100, byteArrayOutputStream);
                        // Writing leaves byteArrayOutputStream positioned at its end. Copying the
                        // bytes into a new MemoryStream gives the upload a stream that starts at
                        // position 0.
                        Stream photoStream = new MemoryStream(byteArrayOutputStream.ToArray());

                        var uploadTask = new UploadProfileCoverPhotoTask();
                        // These static fields let ProfileActivity and ProfileAdapter pick up the
                        // new bitmap after this activity finishes. They are set before the upload
                        // runs, so they do not depend on whether it succeeds.
                        ProfileActivity.UserImageChanged = true;
                        ProfileAdapter.UserImageBitmap = cropdBmp;
                        uploadTask.isProfile = true;
                        uploadTask.photoStream = photoStream;
                        // Execute returns at once, so the button is re-enabled and the activity
                        // finishes without waiting for the upload.
                        uploadTask.Execute();
                        cropbutton.Enabled = true; //enable button
                        TrustFlowUserInfoDownloader.PhotoPostSuccess = true;
                        Finish();
                    };
                TextView AlbumBack = FindViewById<TextView>(Resource.Id.AlbumBackButton);
                AlbumBack.Text = Resources.GetString(Resource.String.Change_profile_photo);
                AlbumBack.Click += (object sender, EventArgs e) =>
                    {
                        // The picker is reopened with the same action and photo list, so it comes
                        // back in the same mode with the same selection.
                        Intent intent = new Intent(this, typeof(PhotoPickerActivity));
                        intent.PutExtra("Action", (int)currentAction);
                        intent.PutStringArrayListExtra("SelectedPhotoList", selectedPhotoList);
                        StartActivity(intent);
                        Finish();
                    };
            }
            else
            {
                SetContentView(Resource.Layout.cropview_cover); //set our content view
                selectedPhotoList = Intent.GetStringArrayListExtra("SelectedPhotoList").ToList();
                viewforCover = FindViewById<GestureRecognizerViewforCover>(Resource.Id.cropview);
                viewforCover.Tag = selectedPhotoList[0];
                Button cropbutton = FindViewById<Button>(Resource.Id.cropbutton);
                cropbutton.Click += (object sender, EventArgs e) =>
                {
                    cropbutton.Enabled = false; //disable button
                        Bitmap cropdBmp = viewforCover.getCroppedImage();
                    MemoryStream byteArrayOutputStream = new MemoryStream();
                    cropdBmp.Compress(Bitmap.CompressFormat.Png, 100, byteArrayOutputStream);
                    Stream photoStream = new MemoryStream(byteArrayOutputStream.ToArray());
                    var uploadTask = new UploadProfileCoverPhotoTask();

                    // With isProfile false, UploadPhoto sends the stream to ChangeCoverPhoto
                    // instead of ChangeProfilePhoto.
                    uploadTask.isProfile = false;
                    uploadTask.photoStream = photoStream;
                    uploadTask.Execute();
                    ProfileActivity.CoverPhotoChanged = true;
                    ProfileAdapter.CoverPhotoBitmap = cropdBmp;
                    cropbutton.Enabled = false; //disable button
                    Finish();
                };
                Button AlbumBack = FindViewById<Button>(Resource.Id.AlbumBackButton);
                AlbumBack.Text = Resources.GetString(Resource.String.Change_profile_photo);
                AlbumBack.Click += (object sender, EventArgs e) =>
                {
                    Intent intent = new Intent(this, typeof(PhotoPickerActivity));
                    intent.PutExtra("Action", (int)currentAction);
                    intent.PutStringArrayListExtra("SelectedPhotoList", selectedPhotoList);
                    StartActivity(intent);
                    Finish();
                };
            }
        }

        /// <summary>
        /// Background upload of one cropped image. Callers must set isProfile and photoStream
        /// before Execute, because DoInBackground reads them and skips the upload when photoStream
        /// is null.
        /// </summary>
        internal class UploadProfileCoverPhotoTask : AsyncTask
        {
            protected override void OnPreExecute()
            {
            }
            /// <summary>
            /// Chooses the ProfileUpdater call: true for the profile photo, false for the cover
            /// photo.
            /// </summary>
            public bool isProfile;
            public Stream photoStream;
            public UploadProfileCoverPhotoTask()
            { }

            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
            {
                if (photoStream != null)
                {
                    // UploadPhoto is async void, so this call returns once it reaches its first
                    // await. DoInBackground then returns true, and OnPostExecute runs, without
                    // waiting for the upload to finish.
                    UploadPhoto(isProfile);
                }

                return true;
            }

            protected async void UploadPhoto(bool isProfile)
            {
                try
                {
                    var photoUpdater = new ProfileUpdater();
                    if (isProfile)
                    {
                       await photoUpdater.ChangeProfilePhoto(photoStream, MainActivity.authentication);
                    }
                    else
                    {
                      await photoUpdater.ChangeCoverPhoto(photoStream, MainActivity.authentication);
                    }
                }
                catch (System.Net.WebException e)
                {
                    Log.Debug("CropActivity", e.Message);
                }
            }

            protected override void OnPostExecute(Java.Lang.Object result)
            {
            }
        }
    }
}
