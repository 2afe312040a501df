/*
 * Lets the user write a cash-out story and submit it with or without a photo. The story ID and
 * form code come from the launching intent. A text-only submit posts at once and returns to
 * BalanceActivity. The photo route opens a dialog offering camera capture or gallery selection.
 * OnActivityResult then resolves a file path and shows a confirmation whose button posts the text
 * with that path. On API 23 and above, camera and storage permissions are requested at start, and
 * any denial sends the user back to the balance screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Squareup.Picasso;

namespace Velsavo.NewAndroidApp
{
	[Activity (ScreenOrientation = ScreenOrientation.Portrait, Label = "Cash Out", ParentActivity = typeof(BalanceActivity), WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
	public class PostCashOutStoryActivity : Activity
	{
		EditText editPostText;

		Button btnPostPhoto;
		Button btnSubmit;

		AlertDialog photoOptionsPopUpDialog;

		Android.Net.Uri cameraPictureUri;

		string cashOutStoryId;
		string testimonialFormCode;

		/// <summary>
		/// The two request codes tell OnActivityResult whether a result came from the camera or
		/// from the picker.
		/// </summary>
		private static readonly int TAKE_PICTURE_REQUEST_CODE = 100;
		private static readonly int SELECT_PHOTO_REQUEST_CODE = 101;
		private static readonly String TAG = "Velsavo.Android";

		readonly string[] PhotoPermission = {
			Android.Manifest.Permission.Camera,
			Android.Manifest.Permission.ReadExternalStorage,
			Android.Manifest.Permission.WriteExternalStorage
		};

		/// <summary>
		/// Matched in OnRequestPermissionsResult to pick out the response to the startup request.
		/// </summary>
		const int RequestPermissionId = 0;

		protected override void OnCreate (Bundle savedInstanceState)
		{ 
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.PostCashOutStory);

			// If the activity is recreated while the camera is open, the output URI saved in
			// OnSaveInstanceState is restored so the capture result can still be found.
			if (savedInstanceState != null && savedInstanceState.GetString ("CameraPictureUri") != null)
			{
				cameraPictureUri = Android.Net.Uri.Parse (savedInstanceState.GetString ("CameraPictureUri"));
			}

			// Missing extras become empty strings rather than null.
			cashOutStoryId = Intent.GetStringExtra ("CashOutStoryId") ?? "";
			testimonialFormCode = Intent.GetStringExtra ("TestimonialFormCode") ?? "";

			editPostText = FindViewById<EditText> (Resource.Id.add_story);
			btnPostPhoto = FindViewById<Button> (Resource.Id.post_photo);
			btnSubmit = FindViewById<Button> (Resource.Id.post_submit);

			ImageView imgCashOutStory = FindViewById<ImageView> (Resource.Id.cashout_story_image);
			Picasso.With(this).Load("https://static.example/images/cash_out_story_image.png").Into(imgCashOutStory);

			btnSubmit.Click += SubmitButtonOnClick;
			btnPostPhoto.Click += (sender, e) => 
			{
				ShowPostPhotoOptionPopUp();
			};

			// Runtime permissions exist from API 23. Only write storage and camera are checked,
			// but all three in PhotoPermission are requested together.
			if ((int)Android.OS.Build.VERSION.SdkInt >= 23) 
			{
				if (CheckSelfPermission (Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Denied || CheckSelfPermission (Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Denied)
				{
					RequestPermissions (PhotoPermission, RequestPermissionId);
				}
			}

		}

		protected override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			if (cameraPictureUri != null)
			{
				outState.PutString ("CameraPictureUri", cameraPictureUri.ToString ());
			}
		}

		/// <summary>
		/// Whitespace-only text is ignored, using the same TrimStart test as in the inbox screen.
		/// Otherwise the story is posted with a null photo path, BalanceActivity opens and this
		/// screen finishes.
		/// </summary>
		void SubmitButtonOnClick (object sender, EventArgs e)
		{
			if (String.IsNullOrEmpty (editPostText.Text.TrimStart ())) 
			{
				return;
			}

			WebDataRequest.PostCashOutStory (editPostText.Text, cashOutStoryId, testimonialFormCode, null);
			this.StartActivity (new Intent (this, typeof(BalanceActivity)));
			Finish ();
		}

		/// <summary>
		/// A new dialog is built on each tap. The field holds the latest one so the option handlers
		/// cancel the dialog that is actually showing.
		/// </summary>
		void ShowPostPhotoOptionPopUp ()
		{
			AlertDialog.Builder photoSelectionDialogBuilder = new AlertDialog.Builder (this);
			View popUpView = LayoutInflater.Inflate (Resource.Layout.PopUpPost, null);
			photoSelectionDialogBuilder.SetView (popUpView);
			photoOptionsPopUpDialog = photoSelectionDialogBuilder.Create ();
			photoOptionsPopUpDialog.Show ();

			TextView txtTakePhoto = popUpView.FindViewById<TextView> (Resource.Id.popup_tv_camera);
			TextView txtUpload = popUpView.FindViewById<TextView> (Resource.Id.popup_tv_upload);
			TextView txtCancel = popUpView.FindViewById<TextView> (Resource.Id.popup_tv_cancel);

			txtTakePhoto.Click += TakePhotoButtonOnClick;
			txtUpload.Click += UploadButtonOnClick;
			txtCancel.Click += (sender, e) => 
			{
				photoOptionsPopUpDialog.Cancel ();
			};
		}

		void TakePhotoButtonOnClick (object sender, EventArgs e)
		{
			// The URI is stored before the camera starts so OnActivityResult and
			// OnSaveInstanceState can use it. The camera writes to ExtraOutput, so the result
			// intent's data is not read for this path.
			cameraPictureUri = CameraUtility.GetOutputMediaFileUri ();
			photoOptionsPopUpDialog.Cancel ();
			StartActivityForResult (new Intent (MediaStore.ActionImageCapture).PutExtra(MediaStore.ExtraOutput, cameraPictureUri), TAKE_PICTURE_REQUEST_CODE);
		}

		void UploadButtonOnClick (object sender, EventArgs e)
		{
			Intent intent = new Intent ();
			intent.SetType ("image/*");
			intent.SetAction (Intent.ActionGetContent);
			StartActivityForResult (Intent.CreateChooser (intent, "Select photo"), SELECT_PHOTO_REQUEST_CODE);
			photoOptionsPopUpDialog.Cancel ();
		}

		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			string photoPath = string.Empty;

			// Cancelled or failed results leave the screen unchanged.
			if (resultCode == Result.Ok) 
			{
				if (requestCode == TAKE_PICTURE_REQUEST_CODE) 
				{
					// Broadcasting a scan adds the new picture to the gallery; the path is then
					// cut to start at "storage", or is the file path when it has no "storage".
					var mediaScanIntent = new Intent ("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
					mediaScanIntent.SetData (cameraPictureUri);
					SendBroadcast (mediaScanIntent);
					string path = mediaScanIntent.DataString;
					int storageIndex = path.IndexOf ("storage", StringComparison.Ordinal);
					photoPath = storageIndex >= 0 ? path.Substring (storageIndex) : cameraPictureUri.Path;
				}

				if (requestCode == SELECT_PHOTO_REQUEST_CODE) 
				{
					try {
						// The API19 helper is used only above 19, so API 19 itself takes the older
						// helper. Any exception is logged and leaves an empty path.
						photoPath = (int)Build.VERSION.SdkInt > 19 ? Utilities.GetPhotoPathFromURI_API19 (this, data.Data) : Utilities.GetPhotoPathFromURI (this, data.Data);		
					} catch (Exception exception) {
						Log.Error (TAG, exception.StackTrace);
						photoPath = string.Empty;
					}
				}

				// With no usable path, no dialog appears and nothing is posted.
				if (String.IsNullOrEmpty (photoPath)) 
				{
					return;
				}

				Android.App.AlertDialog.Builder dialog;

				// From API 21 the Material light alert theme is used; earlier versions get the
				// default dialog style.
				if ((int)Android.OS.Build.VERSION.SdkInt >= 21) 
				{
					dialog = new AlertDialog.Builder (this, Android.Resource.Style.ThemeMaterialLightDialogAlert);
				} 
				else 
				{
					dialog = new AlertDialog.Builder (this);
				}

				AlertDialog alert = dialog.Create ();
				alert.SetTitle ("Cashout Story Submitted");
				alert.SetMessage ("You successfully created a cashout story.");
				// Not cancellable, so only the confirm button closes it. That button posts the
				// text together with the captured photoPath, then goes to the balance screen.
				alert.SetCancelable (false);
				alert.SetButton(GetString(Resource.String.confirm), (c, ev) =>
					{
						alert.Cancel();
						WebDataRequest.PostCashOutStory(editPostText.Text, cashOutStoryId, testimonialFormCode, photoPath);
						StartActivity(new Intent(this, typeof(BalanceActivity)));
						Finish();
					});
				alert.Show ();
			}
		}

		/// <summary>
		/// Any single denied permission shows a toast and leaves for BalanceActivity. An empty
		/// grantResults array, which Android gives when the request is interrupted, skips the loop
		/// and leaves the screen open.
		/// </summary>
		public override void OnRequestPermissionsResult (int requestCode,  String[] permissions,  Permission[] grantResults)
		{
			if (requestCode == RequestPermissionId) 
			{
				foreach (Permission permission in grantResults) 
				{
					if (permission == Permission.Denied) 
					{
						Toast.MakeText(this, "Permissions were denied.", ToastLength.Short).Show();
						this.StartActivity(new Intent(this, typeof(BalanceActivity)));
						Finish();
						return;
					}
				}
			}
		}
	}
}
