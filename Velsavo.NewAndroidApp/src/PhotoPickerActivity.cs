/*
 * Shows a grid of the device's images after a camera tile and lets the user pick one photo or up
 * to nine, depending on the "Action" extra, then routes the chosen paths when Done is tapped. The
 * selection lives in the static selectedPhotoPathList, which PhotoPickerAdapter fills and empties
 * as cells are tapped and reads for the index badges. The grid is built only once camera and
 * storage permissions are held, either in OnCreate or in OnRequestPermissionsResult. A photo taken
 * through the adapter's camera tile comes back in OnActivityResult, is sent to the media scanner
 * and inserted right after the camera tile.
 */
using System;
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Provider;
using Android.Database;
using Android.Net;

namespace Velsavo.NewAndroidApp
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class PhotoPickerActivity : Activity
    {
        Button btnCancel;
        public Button btnDone;
        GridView gridViewPhotos;
        PhotoPickerAdapter photoAdapter;
        List<Photo> photoList = new List<Photo>();
        /// <summary>
        /// Maximum number of photos that can be chosen; 1 also makes the adapter replace the
        /// previous choice on each tap instead of toggling.
        /// </summary>
        int selectedNum = 1;
        PhotoPickerActionType currentAction;
        /// <summary>
        /// Static so PhotoPickerAdapter can add, remove and index paths in it; its order is the
        /// order of selection, and OnCreate replaces it on each launch.
        /// </summary>
        public static IList<string> selectedPhotoPathList = new List<string>();

        /// <summary>
        /// The adapter starts the camera with its own constant of the same value, 1000, while
        /// OnActivityResult compares against this one, so the two must stay equal.
        /// </summary>
        public const int TAKE_PICTURE_REQUEST_CODE = 1000;
        const int RequestPermissionId = 0;
        readonly string[] PhotoPermission = new string[]
        {
            Manifest.Permission.Camera,
            Manifest.Permission.ReadExternalStorage,
            Manifest.Permission.WriteExternalStorage,
        };

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.PhotoPicker);

            // The activity can be recreated while the camera app is in front; the URI saved in
            // OnSaveInstanceState is put back so the returning capture can still be found.
            if (savedInstanceState != null && savedInstanceState.GetString("CameraPictureUri") != null)
            {
                PhotoPickerAdapter.cameraPictureUri = Android.Net.Uri.Parse(savedInstanceState.GetString("CameraPictureUri"));
            }

            // A missing extra gives 0. ProductListing and any value not listed in the switch keep
            // the initial limit of 1.
            currentAction = (PhotoPickerActionType)Intent.GetIntExtra("Action", 0);

            switch (currentAction)
            {
                case PhotoPickerActionType.ChangeProfilePhoto:
                case PhotoPickerActionType.ChangeCoverPhoto:
                    selectedNum = 1;
                    break;
                case PhotoPickerActionType.PostPhotos:
                case PhotoPickerActionType.Default:
                    selectedNum = 9;
                    break;
            }

            var selectedPhotoPath = Intent.GetStringArrayListExtra("SelectedPhotoList");
            // Paths chosen earlier arrive with the intent so they show as selected again; without
            // the extra the selection starts empty.
            selectedPhotoPathList = selectedPhotoPath ?? new List<string>();

            gridViewPhotos = FindViewById<GridView>(Resource.Id.gridViewPhotos);
            btnDone = FindViewById<Button>(Resource.Id.btnDone);
            btnCancel = FindViewById<Button>(Resource.Id.btnCancel);

            btnCancel.Click += (sender, e) =>
            {
                OnBackPressed();
            };

            btnDone.Click += (sender, e) =>
            {
                switch (currentAction)
                {
                    case PhotoPickerActionType.PostPhotos:
                    case PhotoPickerActionType.ProductListing:
                        // Posting and listing return the list to the caller through the result;
                        // Default opens a new PostStatusActivity instead.
                        SetResult(Result.Ok, new Intent(this, typeof(PostStatusActivity)).PutStringArrayListExtra("SelectedPhotoList", selectedPhotoPathList));
                        break;
                    // Profile and cover photos are handed to CropActivity together with the action
                    // value.
                    case PhotoPickerActionType.ChangeProfilePhoto:
                    case PhotoPickerActionType.ChangeCoverPhoto:
                        StartActivity(new Intent(this, typeof(CropActivity)).PutExtra("Action", (int)currentAction).PutStringArrayListExtra("SelectedPhotoList", selectedPhotoPathList));
                        break;
                    case PhotoPickerActionType.Default:
                        StartActivity(new Intent(this, typeof(PostStatusActivity)).PutStringArrayListExtra("SelectedPhotoList", selectedPhotoPathList));
                        break;
                }
                // Every action closes the picker after routing the selection.
                Finish();
            };

            // Done stays hidden until the adapter's SelectPhoto shows it, and is hidden again when
            // the selection empties.
            btnDone.Visibility = ViewStates.Invisible;

            // Runtime permissions exist from API 23; on older versions they are granted at
            // install, so the grid is built at once.
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                // Only storage write and camera are checked, but all three permissions are
                // requested; the grid is then built in OnRequestPermissionsResult.
                if (CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == Permission.Denied || CheckSelfPermission(Manifest.Permission.Camera) == Permission.Denied)
                {
                    RequestPermissions(PhotoPermission, RequestPermissionId);
                }
                else
                {
                    // The "camera" entry sits at position 0 in every build path; the adapter draws
                    // it as the camera tile and a captured photo is inserted right after it.
                    photoList.Add(new Photo("camera"));
                    GetPhotoPathFromDefaultDirectory();
                    photoAdapter = new PhotoPickerAdapter(this, photoList, selectedNum);
                    gridViewPhotos.Adapter = photoAdapter;
                }
            }
            else
            {
                photoList.Add(new Photo("camera"));
                GetPhotoPathFromDefaultDirectory();
                photoAdapter = new PhotoPickerAdapter(this, photoList, selectedNum);
                gridViewPhotos.Adapter = photoAdapter;
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (PhotoPickerAdapter.cameraPictureUri != null)
            {
                outState.PutString("CameraPictureUri", PhotoPickerAdapter.cameraPictureUri.ToString());
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A cancelled capture returns a result other than Ok and leaves the grid unchanged.
            if (resultCode == Result.Ok)
            {
                if (requestCode == TAKE_PICTURE_REQUEST_CODE)
                {
                    SavePictureIntoLocalStorage();
                }
            }
        }

        void SavePictureIntoLocalStorage()
        {
            // Asks the media scanner to index the new file so later MediaStore queries include it.
            var mediaScanIntent = new Intent("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
            mediaScanIntent.SetData(PhotoPickerAdapter.cameraPictureUri);
            this.SendBroadcast(mediaScanIntent);

            var path = mediaScanIntent.DataString;
            // Keeps only the part from "/storage" on, so the entry looks like the file paths the
            // MediaStore query returns; a path without it is taken as the file path.
            var storageIndex = path.IndexOf("/storage");
            photoList.Insert(1, new Photo(storageIndex >= 0 ? path.Substring(storageIndex) : PhotoPickerAdapter.cameraPictureUri.Path));
            photoAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Reads the file path column of every external image and appends one Photo per row,
        /// flagging those already in the selection so they draw as selected. A null or empty cursor
        /// leaves only the camera tile.
        /// </summary>
        void GetPhotoPathFromDefaultDirectory()
        {
            Android.Net.Uri uri = MediaStore.Images.Media.ExternalContentUri;
            string[] projection = { MediaStore.Images.Media.InterfaceConsts.Data };
            using (var cursor = ContentResolver.Query(uri, projection, null, null, null))
            {
                if (cursor == null || cursor.Count == 0)
                {
                    return;
                }

                // Walking from the last row back to the first lists the query's rows in reverse;
                // the count check above ensures MoveToLast lands on a row.
                cursor.MoveToLast();

                do
                {
                    var photoPath = cursor.GetString(cursor.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Data));
                    if (selectedPhotoPathList.Contains(photoPath))
                    {
                        Photo photo = new Photo(photoPath, true);
                        photoList.Add(photo);
                    }
                    else
                    {
                        photoList.Add(new Photo(photoPath));
                    }
                }
                while (cursor.MoveToPrevious());
            }
        }

        /// <summary>
        /// Any denied permission shows a toast and returns before the grid is built, so the grid
        /// stays empty; if none is denied, the grid is built as in OnCreate.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestPermissionId:
                    foreach (var result in grantResults)
                    {
                        Android.Util.Log.Error("Velsavo.Android", result.ToString());
                        if (result == Permission.Denied)
                        {
                            Toast.MakeText(this, "Permission is denied.", ToastLength.Short).Show();
                            return;
                        }
                    }
                    photoList.Add(new Photo("camera"));
                    GetPhotoPathFromDefaultDirectory();
                    photoAdapter = new PhotoPickerAdapter(this, photoList, selectedNum);
                    gridViewPhotos.Adapter = photoAdapter;
                    break;
            }
        }
    }
}
