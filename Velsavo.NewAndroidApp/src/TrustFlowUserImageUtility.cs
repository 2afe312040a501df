/*
 * Puts user pictures and power-tier badges into ImageViews. SetUserImage shows a gender-based
 * placeholder at once and then starts ChangeDefinedUserImageTask for a non-empty link.
 * LoadBitmapFromURL loads a downsampled picture off the UI thread with PictureWorkerTask and keeps
 * two tags on the view. Tag holds a PictureAsyncDrawable with a weak reference to the running
 * task. The image_filepath key holds the last requested link, so a repeated request is skipped and
 * a request for another link cancels the older task. LoadImageURLTask decodes a picture at full
 * size, and SetPowerLevel maps a tier number to a badge drawable.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Net.Http;
using Android.OS;
using Android.Util;
using Android.Widget;
using System;
using System.IO;

namespace Velsavo.NewAndroidApp
{
	public class TrustFlowUserImageUtility
	{
		/// <summary>
		/// The gender match is exact and case-sensitive. Only "Female" and "Male" pick their own
		/// icons, so "female", any other text, null or empty all fall back to the generic icon. The
		/// placeholder is set first so the view shows something while the task handles the link.
		/// </summary>
		public static void SetUserImage(ImageView imgUserImage, string userImageLink, string gender)
		{
			if (!String.IsNullOrEmpty(gender))
			{
				if (gender.Equals("Female"))
				{
					imgUserImage.SetImageResource(Resource.Drawable.default_icon_girl);
				}
				else if (gender.Equals("Male"))
				{
					imgUserImage.SetImageResource(Resource.Drawable.default_icon_guy);
				}
				else
				{
					imgUserImage.SetImageResource(Resource.Drawable.default_icon_human);
				}
			}
			else
			{
				imgUserImage.SetImageResource(Resource.Drawable.default_icon_human);
			}

			if(!String.IsNullOrEmpty(userImageLink))
			{
				// Only a non-empty link starts the task; with no link the placeholder stays.
				ChangeDefinedUserImageTask downloadTask = new ChangeDefinedUserImageTask(userImageLink, imgUserImage);

				downloadTask.Execute();
			}
		}

		public static void LoadBitmapFromURL(string pictureLink, ImageView imageView)
		{
			// The cast expects the image_filepath tag to be unset or a string; this method writes
			// it only with the link.
			var filePath = (string)imageView.GetTag(Resource.Id.image_filepath);
			if (!String.IsNullOrEmpty(filePath) && pictureLink == filePath)
			{
				return; //The same bitmap should continue loading.
			}

			// False means a task for this same link is still attached, so no second task is
			// started.
			if (CancelPotentialWork(pictureLink, imageView))
			{
				PictureWorkerTask widgetPictureWorkerTask = new PictureWorkerTask(imageView, pictureLink);
				// The drawable is stored as the view's Tag and is not shown. It only carries a
				// weak reference to the task so that GetBitmapWokerTask can find the task later
				// through Tag.
				PictureAsyncDrawable asyncDrawable = new PictureAsyncDrawable(Application.Context.Resources, widgetPictureWorkerTask);
				imageView.Tag = asyncDrawable;

				// Tag is set before Execute so that a following call for another link can already
				// find and cancel this task.
				widgetPictureWorkerTask.Execute();

				//Store file path to next check. If the two file paths are the same, skip resigning the picture file.
				imageView.SetTag(Resource.Id.image_filepath, pictureLink);
			}
		}
		
		/// <summary>
		/// Returns true when a new load may start. That is the case when no task is attached, or
		/// when the attached task has another link or no path and has just been cancelled. Returns
		/// false only when the attached task has the same link. A failed Cancel is logged and still
		/// counts as cancelled, so the new task starts anyway.
		/// </summary>
		public static bool CancelPotentialWork(string pictureLink, ImageView imageView)
		{
			PictureWorkerTask bitmapWorkerTask = GetBitmapWokerTask(imageView);
			if (bitmapWorkerTask != null)
			{
				var bitmapData = bitmapWorkerTask.PhotoPath;
				if (String.IsNullOrEmpty(bitmapData) || bitmapData != pictureLink)
				{
					try
					{
						bitmapWorkerTask.Cancel(true);
					}
					catch (System.Exception e)
					{
						Android.Util.Log.Debug("VelsavoAndroid", "TrustFlowUserImageUtility: " + e.Message);
					}
				}
				else
				{
					//The same photo is in working
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Recovers the task from the view's Tag. An unset Tag casts to null without logging. A Tag
		/// of another type fails the cast, is logged and counts as none. A null view, or a task the
		/// weak reference no longer holds, also gives null.
		/// </summary>
		private static PictureWorkerTask GetBitmapWokerTask(ImageView imageView)
		{
			if (imageView != null)
			{
				PictureAsyncDrawable drawable;
				try
				{
					drawable = (PictureAsyncDrawable)imageView.Tag;
				}
				catch (Exception e)
				{
					Log.Error("VelsavoAndroid", e.Message);
					drawable = null;
				}

				if (drawable != null)
				{
					return drawable.GetBitmapWorkerTask();
				}
			}
			return null;
		}

		/// <summary>
		/// Links a view to its loading task while holding the task only weakly, so once the task is
		/// collected the view looks as if no task were attached.
		/// </summary>
		public class PictureAsyncDrawable : Java.Lang.Object
		{
			private WeakReference<PictureWorkerTask> pictureWorkerTaskReference;

			public PictureAsyncDrawable(Resources res, PictureWorkerTask pictureWorkerTask)
			{
				this.pictureWorkerTaskReference = new WeakReference<PictureWorkerTask>(pictureWorkerTask);
			}

			public PictureWorkerTask GetBitmapWorkerTask()
			{
				PictureWorkerTask pictureWorkerTask;
				// TryGetTarget leaves pictureWorkerTask null when the target has been collected,
				// so callers must check for null.
				this.pictureWorkerTaskReference.TryGetTarget(out pictureWorkerTask);
				return pictureWorkerTask;
			}
		}

		/// <summary>
		/// Downloads and decodes one picture in the background and shows it on the UI thread. The
		/// decoded bitmap goes from DoInBackground to OnPostExecute through the bitmap field, not
		/// through the returned result.
		/// </summary>
		public class PictureWorkerTask : AsyncTask
		{
			/// <summary>
			/// The view is held twice. OnPostExecute checks this weak reference before showing the
			/// bitmap, while DoInBackground reads the strong field below for the target size.
			/// </summary>
			private WeakReference<ImageView> imageViewReference; //Imageview to display
			private Bitmap bitmap;
			private ImageView imageView;
			/// <summary>
			/// Holds the link given to LoadBitmapFromURL, which LoadBitmapFromFilePath opens as a
			/// URL. CancelPotentialWork compares it against newly requested links.
			/// </summary>
			public string PhotoPath { get; set; } //File path

			public PictureWorkerTask(ImageView imageView, string photoPath)
			{
				this.imageView = imageView;
				imageViewReference = new WeakReference<ImageView>(imageView);
				this.PhotoPath = photoPath;
			}

			/// <summary>
			/// A width or height of zero or less becomes int.MaxValue. CalculateInSampleSize only
			/// doubles while both halves exceed their requests, so an unmeasured width or height
			/// leaves the sample size at 1 and the picture decodes at full size.
			/// </summary>
			protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
			{
				//Convert to Bitmap
				bitmap = LoadBitmapFromFilePath(PhotoPath, imageView.Width > 0 ? imageView.Width : int.MaxValue, imageView.Height > 0 ? imageView.Height : int.MaxValue);
				// OnPostExecute does not read this value.
				return true;
			}

			protected override void OnPostExecute(Java.Lang.Object result)
			{
				ImageView imageView;
				// AsyncTask does not call OnPostExecute for a task cancelled by
				// CancelPotentialWork, so an older picture cannot overwrite a newer one. Nothing
				// is shown if decoding failed or the view has been collected. Otherwise the bitmap
				// and PhotoPath go to ScallingUtilities.RotateBitmap, and its result is shown.
				if (imageViewReference != null && bitmap != null && imageViewReference.TryGetTarget(out imageView))
				{
					imageView.SetImageBitmap(ScallingUtilities.RotateBitmap(bitmap, this.PhotoPath));
				}
			}

			/// <summary>
			/// Fetches the picture twice over HTTP. The first pass, with InJustDecodeBounds, only
			/// fills OutWidth and OutHeight in options. That stream is then used up, so the second
			/// pass opens a new connection and decodes the pixels with the computed sample size in
			/// RGB 565, two bytes per pixel. An exception in either pass leaves bitmap null and
			/// clears conn so Disconnect is skipped. The result is also written to the bitmap
			/// field, and it is null when the second pass fails.
			/// </summary>
			public Bitmap LoadBitmapFromFilePath(string photoPath, int requestWidth, int requestHeight)
			{
				//First round, with inJustDecodeBounds=true to check dimensions
				BitmapFactory.Options options = new BitmapFactory.Options();
				options.InJustDecodeBounds = true;

				Java.Net.HttpURLConnection conn = null;
				try
				{
					conn = (Java.Net.HttpURLConnection)new Java.Net.URL(photoPath).OpenConnection();
					conn.DoInput = true;
					conn.Connect();
					bitmap = BitmapFactory.DecodeStream(conn.InputStream, null, options);
				}
				catch (Exception ex)
				{
					bitmap = null;
					conn = null;
				}
				finally
				{
					if (conn != null)
						conn.Disconnect();
				}

				//Calculate inSampleSize
				options.InSampleSize = CalculateInSampleSize(options, requestWidth, requestHeight);

				//Decode bitmap with inSampleSize set
				options.InPreferredConfig = Bitmap.Config.Rgb565;
				// This must be false again, or the second pass would also return only the bounds.
				options.InJustDecodeBounds = false;

				try
				{
					conn = (Java.Net.HttpURLConnection)new Java.Net.URL(photoPath).OpenConnection();
					conn.DoInput = true;
					conn.Connect();
					bitmap = BitmapFactory.DecodeStream(conn.InputStream, null, options);
				}
				catch (Exception ex)
				{
					bitmap = null;
					conn = null;
				}
				finally
				{
					if (conn != null)
						conn.Disconnect();
				}

				return bitmap;
			}

			/// <summary>
			/// Returns a power of two that keeps the decoded picture no smaller than requested.
			/// Example: a picture 4000 wide and 3000 high, with a request of 500 by 400, has halves
			/// 2000 and 1500. At 1 both exceed, giving 2; at 2 we get 1000 and 750, which both
			/// exceed, giving 4; at 4 we get 375, which is not above 400, so 4 is returned. That
			/// decodes about 1000 by 750. The result is 1 when the picture fits the request or when
			/// either request is int.MaxValue.
			/// </summary>
			public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
			{
				//Image height and width
				int height = options.OutHeight;
				int width = options.OutWidth;
				int inSampleSize = 1;

				if (height > reqHeight || width > reqWidth)
				{
					int halfHeight = height / 2;
					int halfWidth = width / 2;

					while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
					{
						inSampleSize *= 2;
					}
				}

				return inSampleSize;
			}
			
		}

		//Use this class to change the user's profile picture.
		public class LoadImageURLTask : AsyncTask
		{
			private string imageLink;
			private ImageView imageView;
			private Bitmap bitmap;

			public LoadImageURLTask(string imageLink, ImageView imageView)
			{
				this.imageLink = imageLink;
				this.imageView = imageView;
			}

			/// <summary>
			/// Decodes the whole picture at full size with no sampling; any failure leaves bitmap
			/// null.
			/// </summary>
			protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
			{
				Java.Net.HttpURLConnection conn = null;

				try
				{
					conn = (Java.Net.HttpURLConnection)new Java.Net.URL(imageLink).OpenConnection();
					conn.DoInput = true;
					conn.Connect();
					bitmap = BitmapFactory.DecodeStream(conn.InputStream);
				}
				catch (Exception ex)
				{
					bitmap = null;
					conn = null;
				}
				finally
				{
					if (conn != null)
						conn.Disconnect();
				}
				return true;
			}

			/// <summary>
			/// The bitmap, possibly null, is passed on as it is. The finally block disposes its C#
			/// wrapper once the view has been given it, also when setting failed.
			/// </summary>
			protected override void OnPostExecute(Java.Lang.Object result)
			{
				try
				{
					imageView.SetImageBitmap(bitmap);
				}
				catch (Exception e)
				{
					imageView = null;
				}
				finally
				{
					if (bitmap != null)
						bitmap.Dispose();
				}
			}
		}

		/// <summary>
		/// Only the default case touches Visibility, and only to hide the view. A view hidden by
		/// one call therefore stays hidden after a later call with a matched tier. Each of the four
		/// tiers in ten color groups has its own drawable. Exceptions are only written to the
		/// console.
		/// </summary>
		public static void SetPowerLevel(ImageView imgPowerUserLevel, int powerUserLevel)
		{
			try
			{
				// An undefined number makes GetName return null; such values are cast directly, so
				// they, like defined values with no case below, hide the view.
				string powerLevelName = Enum.GetName(typeof(PowerUserColor), powerUserLevel);

				PowerUserColor powerUserColor = powerLevelName == null ? (PowerUserColor)powerUserLevel : (PowerUserColor)Enum.Parse(typeof(PowerUserColor), powerLevelName);

				switch (powerUserColor)
				{
					case PowerUserColor.Tier1Orange:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_orange1);
						break;
					case PowerUserColor.Tier2Orange:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_orange2);
						break;
					case PowerUserColor.Tier3Orange:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_orange3);
						break;
					case PowerUserColor.Tier4Orange:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_orange4);
						break;


					case PowerUserColor.Tier1Green:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_green1);
						break;
					case PowerUserColor.Tier2Green:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_green2);
						break;
					case PowerUserColor.Tier3Green:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_green3);
						break;
					case PowerUserColor.Tier4Green:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_green4);
						break;



					case PowerUserColor.Tier1Blue:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_blue1);
						break;
					case PowerUserColor.Tier2Blue:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_blue2);
						break;
					case PowerUserColor.Tier3Blue:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_blue3);
						break;
					case PowerUserColor.Tier4Blue:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_blue4);
						break;



					case PowerUserColor.Tier1Red:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_red1);
						break;
					case PowerUserColor.Tier2Red:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_red2);
						break;
					case PowerUserColor.Tier3Red:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_red3);
						break;
					case PowerUserColor.Tier4Red:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_red4);
						break;


						
					case PowerUserColor.Tier1Purple:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_purple1);
						break;
					case PowerUserColor.Tier2Purple:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_purple2);
						break;
					case PowerUserColor.Tier3Purple:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_purple3);
						break;
					case PowerUserColor.Tier4Purple:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_purple4);
						break;

						
					case PowerUserColor.Tier1Teal:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_teal1);
						break;
					case PowerUserColor.Tier2Teal:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_teal2);
						break;
					case PowerUserColor.Tier3Teal:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_teal3);
						break;
					case PowerUserColor.Tier4Teal:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_teal4);
						break;

					case PowerUserColor.Tier1Bronze:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_bronze1);
						break;
					case PowerUserColor.Tier2Bronze:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_bronze2);
						break;
					case PowerUserColor.Tier3Bronze:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_bronze3);
						break;
					case PowerUserColor.Tier4Bronze:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_bronze4);
						break;
					case PowerUserColor.Tier1Silver:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_silver1);
						break;
					case PowerUserColor.Tier2Silver:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_silver2);
						break;
					case PowerUserColor.Tier3Silver:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_silver3);
						break;
					case PowerUserColor.Tier4Silver:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_silver4);
						break;
					case PowerUserColor.Tier1Gold:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_gold1);
						break;
					case PowerUserColor.Tier2Gold:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_gold2);
						break;
					case PowerUserColor.Tier3Gold:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_gold3);
						break;
					case PowerUserColor.Tier4Gold:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_gold4);
						break;

						
					case PowerUserColor.Tier1Platinum:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_platinum1);
						break;
					case PowerUserColor.Tier2Platinum:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_platinum2);
						break;
					case PowerUserColor.Tier3Platinum:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_platinum3);
						break;
					case PowerUserColor.Tier4Platinum:
						imgPowerUserLevel.SetImageResource(Resource.Drawable.powertier_platinum4);
						break;

						
					// Gone also removes the view from layout, so neighbouring views take its
					// space.
					default:
						imgPowerUserLevel.Visibility = Android.Views.ViewStates.Gone;
						break;

				}
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}
	}
}
