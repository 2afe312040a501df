/*
 * Collects a sell listing from up to four photos, a name and description, a category, pricing and
 * shipping details, and a product-or-service choice. Each section opens its own page with
 * StartActivityForResult, and OnActivityResult copies the returned extras into fields. The gallery
 * request uses the tapped image view's id as its request code instead of a constant. Photo slots
 * are held in photoHolderList in the same order as the four image views. An ImageView's Tag marks
 * whether its slot is empty, and the cover photo is tracked through photoCoverIndex,
 * lastProfilePicture and primaryPictureSet. The confirm button checks that the required fields are
 * filled and passes everything to the confirmation page.
 */
using System;
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;

namespace Velsavo.NewAndroidApp
{
	[Activity(Label = "Sell", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class ProductListingSellProductActivity : Activity
	{
		/// <summary>
		/// Sets the size of photoPathArray and the number of slots built. The switch in
		/// LoadProductListingPhotoLogic handles only indexes 0 to 3, so raising this value needs a
		/// matching new case.
		/// </summary>
		private static readonly int NUM_OF_LISTING_PICS = 4;
		/// <summary>
		/// Gallery results come back under the image view's resource id rather than under one of
		/// these codes, so those view ids must not equal any of these values.
		/// </summary>
		private static readonly int ITEM_NAME_PAGE_REQUEST_CODE = 1005;
		private static readonly int SELECT_CATEGORY_PAGE_REQUEST_CODE = 1006;
		private static readonly int PRODUCT_PRICING_PAGE_REQUEST_CODE = 1007;
		private static readonly int TAKE_PICTURE_REQUEST_CODE = 1008;
		private static readonly String SELLING_PRODUCT = "SELLING A PRODUCT";
		private static readonly String SELLING_SERVICE = "SELLING A SERVICE";

		private static readonly String QUESTION_SELLING_PRODUCT = "Selling a product?";
		private static readonly String QUESTION_SELLING_SERVICE = "Selling a service?";

		/// <summary>
		/// Static and shared, and filled by GetProductListingDefaultValues. It is replaced with an
		/// empty result before each request and stays empty if the request fails.
		/// </summary>
		public static ProductListingDefaultHandlerResult defaultValueResult;
				
		private string itemName = "";
		private string itemDescription = "";
		private string selectedCategory = "";
		private string  pricingType = "";
		private string price;
		private string duration;
		private string durationId;
		private string startBid;
		private string reservePrice;
		private string shippingPrice;
		private string shippingLocation;

		private bool isSellingProduct = true;

		private string targetLocation;
		private string targetLocationType;

		// Storing target location Ids, ex: {"2", "3"} or a single value {"2"}
		private string [] selectedCountryIdArray;
		private string [] selectedRegionIdArray;

		private int selectedRegionTypeId;

		/// <summary>
		/// Id of the image view that a pending gallery or camera result will fill. It is set before
		/// launching, and LoadImage uses it to find the view.
		/// </summary>
		private int currentImageViewId = 0;
		private int selectedCategoryId = 0;
		/// <summary>
		/// Set only where a cover is chosen: made cover, first photo loaded, or promoted on delete.
		/// </summary>
		private int photoCoverIndex = 0;
		/// <summary>
		/// While false, the next photo loaded becomes the cover. It is cleared when deleting the
		/// cover leaves no other photo.
		/// </summary>
		private bool primaryPictureSet = false;
		private ImageView lastProfilePicture;

		/// <summary>
		/// The camera writes its picture to this file URI and returns no path, so the URI is kept
		/// here for OnActivityResult.
		/// </summary>
		private Android.Net.Uri cameraPictureUri;
		private IList<string> selectedCountryList;
		private IList<string> selectedRegionList;
		/// <summary>
		/// Holders are added in slot order image1 to image4, so a holder's list index is its slot
		/// number. photoCoverIndex and photoPathArray both depend on that.
		/// </summary>
		private List<ProductListingPhotoHolder> photoHolderList = new List<ProductListingPhotoHolder> (ProductListingSellProductActivity.NUM_OF_LISTING_PICS);

		private readonly string[] PhotoPermission = new string[] {
			Android.Manifest.Permission.Camera,
			Android.Manifest.Permission.ReadExternalStorage,
			Android.Manifest.Permission.WriteExternalStorage
		};

		private const int RequestPermissionId = 0;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.ProductListingSellProduct);
			// Missing extras fall back to empty lists, so the pricing page always receives a list.
			this.selectedCountryList = this.Intent.GetStringArrayListExtra("SelectedCountryList") ?? new List<string>();
			this.selectedRegionList = this.Intent.GetStringArrayListExtra("SelectedRegionList") ?? new List<string>();

			// Runtime permissions exist only from API 23. All three permissions are requested when
			// either storage writing or the camera is denied.
			if ((int)Build.VERSION.SdkInt >= 23) 
			{
				if(CheckSelfPermission(Manifest.Permission.WriteExternalStorage) == (Permission.Denied) || CheckSelfPermission (Manifest.Permission.Camera) == (Permission.Denied))
				{
					RequestPermissions(PhotoPermission, RequestPermissionId);
				}
			}
			// Builds the four slot holders before any photo handler can run, because LoadImage and
			// the delete option search this list.
			LoadProductListingPhotoLogic ();

			TextView txtNextType = FindViewById<TextView> (Resource.Id.product_listing_sellproduct_nexttype);
			// Flips between product and service. The result decides the CategoryGroup extra sent
			// to both the category page and the confirmation page.
			txtNextType.Click += (sender, e) =>
			{
				if(isSellingProduct)
				{
					FindViewById<TextView> (Resource.Id.product_listing_sellproduct_type).Text = SELLING_SERVICE;
					txtNextType.Text = QUESTION_SELLING_PRODUCT;
					isSellingProduct = false;
				}
				else
				{
					FindViewById<TextView> (Resource.Id.product_listing_sellproduct_type).Text = SELLING_PRODUCT;
					txtNextType.Text = QUESTION_SELLING_SERVICE;
					isSellingProduct = true;
				}
			};
			// Select Name Listener
			LinearLayout itemNameRow = FindViewById<LinearLayout> (Resource.Id.product_listing_sellproduct_itemnamerow);
			// The current name and description are sent along so the page can open prefilled.
			itemNameRow.Click += (sender, e) => 
			StartActivityForResult (new Intent (this, typeof(ProductListingItemInfoPage)).PutExtra ("ItemName", itemName).PutExtra ("ItemDescription", itemDescription), ITEM_NAME_PAGE_REQUEST_CODE);

			// Select Category Listener
			LinearLayout itemCategoryRow = FindViewById<LinearLayout> (Resource.Id.product_listing_sellproduct_categoryrow);
			itemCategoryRow.Click += (sender, e) => 
			StartActivityForResult (new Intent (this, typeof(ProductListingCategorySelectionPage))
				.PutExtra("CategoryGroup", isSellingProduct ? "Product":"Service" )
				.PutExtra ("SelectedCategory", selectedCategory), SELECT_CATEGORY_PAGE_REQUEST_CODE);

			// Select Pricing Listener
			LinearLayout itemPricingRow = FindViewById<LinearLayout> (Resource.Id.product_listing_sellproduct_pricingrow);
			itemPricingRow.Click += (sender, e) =>
			StartActivityForResult(new Intent(this, typeof(ProductListingItemPricingPage))
				.PutExtra("PricingType", pricingType)
				.PutExtra("Duration", duration)
				.PutExtra("DurationId", durationId)
				.PutExtra("StartBid", startBid)
				.PutExtra("ReservePrice", reservePrice)
				.PutExtra("Price", price)
				.PutExtra("ShippingPrice", shippingPrice)
				.PutExtra("SelectedRegionTypeId", selectedRegionTypeId)
				.PutExtra("SelectedCountryIdArray", selectedCountryIdArray)
				.PutExtra("SelectedRegionIdArray", selectedRegionIdArray)
				.PutExtra("TargetLocation", targetLocation)
				.PutExtra("TargetLocationType", targetLocationType)
				.PutStringArrayListExtra("SelectedCountryList", selectedCountryList)
				.PutStringArrayListExtra("SelectedRegionList", selectedRegionList), PRODUCT_PRICING_PAGE_REQUEST_CODE);

			// Confirm Button Listener
			Button btnConfirm = FindViewById<Button> (Resource.Id.product_listing_sellproduct_continue);
			btnConfirm.Click += (sender, e) => 
			{
				// Keeps each path at its slot position and leaves empty slots null. For example,
				// photos in slots 0 and 2 give {path, null, path, null}.
				String[] photoPathArray = new String[NUM_OF_LISTING_PICS];
				int count = 0;
				foreach(ProductListingPhotoHolder s in photoHolderList)
				{
					if(!String.IsNullOrEmpty(s.imgSourcePath))
					{
						// The holders are distinct objects, so IndexOf returns the loop position,
						// which is the slot number.
						photoPathArray[photoHolderList.IndexOf(s)] = s.imgSourcePath;
						count++;
					}
				}

				// The photo check runs before CheckRequirments, so a listing without photos gets a
				// toast rather than the alert dialog.
				if(count == 0)
				{
					Toast.MakeText(this, "You have to upload at least one photo", ToastLength.Short).Show();
					return;
				}

				if(CheckRequirments())
				{					
					this.StartActivity(new Intent(this, typeof(ProductListingConfirmationPage))
					.PutExtra("PricingType", pricingType)
					.PutExtra("ItemName", itemName)
					.PutExtra("ItemDescription", itemDescription)
					.PutExtra("CategoryGroup", isSellingProduct ? "Product":"Service" )
					.PutExtra("SelectedCategory", selectedCategory)
					.PutExtra("SelectedCategoryId", selectedCategoryId)
					.PutExtra("PhotoCoverIndex", photoCoverIndex)
					.PutExtra("Duration", duration)
					.PutExtra("DurationId", durationId)
					.PutExtra("StartBid", startBid)
					.PutExtra("ReservePrice", reservePrice)
					.PutExtra("Price", price)
					.PutExtra("ShippingPrice", shippingPrice)
					.PutExtra("TargetLocation", targetLocation)
					.PutExtra("TargetLocationType", targetLocationType)
					.PutExtra("PhotoPathArray", photoPathArray)
					.PutExtra("SelectedCountryIdArray", selectedCountryIdArray)
					.PutExtra("SelectedRegionIdArray", selectedRegionIdArray)						
					.PutExtra("ShippingLocation", shippingLocation));
				}
			};
			// This call is not awaited, so OnCreate returns while the request is still running.
			GetProductListingDefaultValues ();
		}			

		private void LoadProductListingPhotoLogic()
		{
			for (int i = 0; i < NUM_OF_LISTING_PICS; i++) 
			{
				ProductListingPhotoHolder photoHolder = new ProductListingPhotoHolder ();

				ImageView image = null;
				switch (i) 
				{
				case 0:
					image = FindViewById<ImageView> (Resource.Id.product_listing_sellproduct_image1);
					break;
				case 1:
					image = FindViewById<ImageView> (Resource.Id.product_listing_sellproduct_image2);
					break;
				case 2:						
					image = FindViewById<ImageView> (Resource.Id.product_listing_sellproduct_image3);
					break;
				case 3:
					image = FindViewById<ImageView> (Resource.Id.product_listing_sellproduct_image4);
					break;
				}					
				photoHolder.imgProductPicture = image;
				// The add-photo icon id in Tag marks the slot as empty. LoadImage sets it to 0
				// once a photo is shown, and the options dialog reads it.
				photoHolder.imgProductPicture.Tag = Resource.Drawable.product_listing_sell_a_product_add_photo_icon;
				// photoHolder is declared inside the loop, so each lambda captures its own holder
				// and opens the dialog for its own view.
				photoHolder.imgProductPicture.Click += (sender, e) => ShowPhotoOptionsPopUpDialog (photoHolder.imgProductPicture);		
				photoHolderList.Add (photoHolder);
			}		
		}

		private void ShowPhotoOptionsPopUpDialog(ImageView currentImage)
		{	
			AlertDialog.Builder builder = new AlertDialog.Builder (this);
			View view = LayoutInflater.Inflate (Resource.Layout.PhotoOptionPopUpDialog, null);
			builder.SetView (view);

			// An empty slot offers only the add, take and cancel options. Make-cover and delete
			// are hidden.
			if ((int)currentImage.Tag == Resource.Drawable.product_listing_sell_a_product_add_photo_icon) 
			{
				view.FindViewById <LinearLayout> (Resource.Id.sellproduct_photooption_makeprofilepicture_row).Visibility = (ViewStates.Gone);
				view.FindViewById <LinearLayout> (Resource.Id.sellproduct_photooption_deletepicture_row).Visibility = (ViewStates.Gone);
			}
			else
			{
				view.FindViewById <LinearLayout> (Resource.Id.sellproduct_photooption_makeprofilepicture_row).Visibility = (ViewStates.Visible);
				view.FindViewById <LinearLayout> (Resource.Id.sellproduct_photooption_deletepicture_row).Visibility = (ViewStates.Visible);
			}

			AlertDialog photoOptionsPopUpDialog = builder.Create ();
			photoOptionsPopUpDialog.Show ();

			TextView txtOptionMakeProfilePic = (TextView)view.FindViewById(Resource.Id.sellproduct_photooption_makeprofilepicture);
			txtOptionMakeProfilePic.Click +=  (sender, e) =>
			{
				// Moves the cover border from the previous cover to this view and records this
				// view's slot number. Choosing the current cover does nothing and leaves the
				// dialog open.
				if(currentImage != lastProfilePicture)
				{
					this.photoCoverIndex = this.GetPhotoIndex(currentImage);
					currentImage.Background = ContextCompat.GetDrawable(this, Resource.Drawable.product_listing_photo_cover_drawable);
					lastProfilePicture.Background = null;
					lastProfilePicture = currentImage;
					photoOptionsPopUpDialog.Cancel ();
				}
			};

			TextView txtOptionAddPhoto = (TextView)view.FindViewById(Resource.Id.sellproduct_photooption_addphoto);
			txtOptionAddPhoto.Click +=  (sender, e) =>
			{							
				if((int)currentImage.Tag != Resource.Drawable.product_listing_sell_a_product_add_photo_icon)
				{
					currentImage.Tag = 0;
				}

				// The view's id doubles as the request code, so OnActivityResult matches the
				// gallery result by comparing it with currentImageViewId.
				this.currentImageViewId = currentImage.Id; 
				Intent intent = new Intent ();
				intent.SetType ("image/*");
				intent.SetAction (Intent.ActionGetContent);
				StartActivityForResult (Intent.CreateChooser (intent , "Select photo"), currentImage.Id);

				photoOptionsPopUpDialog.Cancel ();
			};

			TextView txtOptionTakePhoto = (TextView)view.FindViewById(Resource.Id.sellproduct_photooption_takephoto);
			txtOptionTakePhoto.Click +=  (sender, e) =>
			{				
				this.currentImageViewId = currentImage.Id; 
				// The camera result returns under TAKE_PICTURE_REQUEST_CODE, and the picture is
				// read from cameraPictureUri rather than from the result intent.
				cameraPictureUri = CameraUtility.GetOutputMediaFileUri(); 
				StartActivityForResult (new Intent("android.media.action.IMAGE_CAPTURE").PutExtra(MediaStore.ExtraOutput, cameraPictureUri), TAKE_PICTURE_REQUEST_CODE); 

				photoOptionsPopUpDialog.Cancel ();
			};

			TextView txtOptionDeletePhoto = (TextView)view.FindViewById(Resource.Id.sellproduct_photooption_deletepicture);
			txtOptionDeletePhoto.Click +=  (sender, e) =>
			{					

				// A non-null background means the deleted photo is the cover. The first other slot
				// that has a photo then becomes the cover. Each holder passed before it, whether
				// the deleted one or an empty one, clears the cover state first. For example,
				// deleting cover slot 0 with photos in slots 0 and 2 clears the state at slots 0
				// and 1, then makes slot 2 the cover. With no other photo, the state ends cleared,
				// so the next loaded photo becomes the cover.
				if (currentImage.Background != null) 
				{
					foreach (ProductListingPhotoHolder s in photoHolderList) 
					{
						if (!String.IsNullOrEmpty (s.imgSourcePath) && s.imgProductPicture != currentImage) 
						{
							s.imgProductPicture.Background = ContextCompat.GetDrawable(this, Resource.Drawable.product_listing_photo_cover_drawable);
							this.photoCoverIndex = photoHolderList.IndexOf (s);
							lastProfilePicture = s.imgProductPicture;
							primaryPictureSet = true;
							break;
						} 
						else 
						{
							lastProfilePicture = null;
							primaryPictureSet = false;
						}
					}
				}

				// Clearing the path is what makes the confirm button and the cover search treat
				// this slot as empty.
				foreach (ProductListingPhotoHolder photoReset in photoHolderList) 
				{					
					if (photoReset.imgProductPicture == currentImage) 
					{
						photoReset.imgSourcePath = string.Empty;
					}
				}

				// Restores the placeholder and puts the icon id back in Tag, so the dialog shows
				// this slot as empty again.
				currentImage.Background = null;
				currentImage.SetImageDrawable(ContextCompat.GetDrawable(this, Resource.Drawable.product_listing_sell_a_product_add_photo_icon));
				currentImage.Tag = Resource.Drawable.product_listing_sell_a_product_add_photo_icon;
				photoOptionsPopUpDialog.Cancel ();
			};				

			TextView txtOptionCancel = (TextView)view.FindViewById(Resource.Id.sellproduct_photooption_cancel);
			txtOptionCancel.Click +=  (sender, e) =>
			{				
				photoOptionsPopUpDialog.Cancel ();
			};	
		}					
			
		/// <summary>
		/// Runs as an async void started from OnCreate. Any exception is written to the console,
		/// and the static result is left as the empty object made first.
		/// </summary>
		private async void GetProductListingDefaultValues()
		{
			defaultValueResult = new ProductListingDefaultHandlerResult();
			try
			{
				defaultValueResult = await new WebDataRequestHandler().GetProductListingDefaultValues(MainActivity.authentication);
			}
			catch(Exception e)
			{	
				Console.WriteLine(e.Message);
			}
		}	

		/// <summary>
		/// Checks run in order, and the first failure shows an alert and returns false. An auction
		/// also needs a duration, start bid and reserve price, and a fixed price needs a price. Any
		/// other pricing type needs only pricingType and shippingPrice.
		/// </summary>
		private bool CheckRequirments()
		{
			// ITEM NAME/DESCRITPION PREOCCUPATION 
			if (String.IsNullOrEmpty(itemName) || String.IsNullOrEmpty(itemDescription))
			{
				Utilities.ShowAlertDialog (this, "Missing Listing Info", "Please fill in all required fileds.", null);
				return false;
			}
			// CATEGORY PREOCCUPATION 
			if (String.IsNullOrEmpty(selectedCategory))
			{
				Utilities.ShowAlertDialog (this, "Missing Listing Info", "Please fill in all required fileds.", null);
				return false;
			}
			// PRICING TYPE/SHIPPING PREOCCUPATION 
			if (String.IsNullOrEmpty(pricingType) || String.IsNullOrEmpty(shippingPrice))
			{
				Utilities.ShowAlertDialog (this, "Missing Listing Info", "Please fill in all required fileds.", null);
				return false;
			}
			// PRICE PREOCCUPATION 
			if(pricingType == "Auction")
			{
				if (String.IsNullOrEmpty(duration) || String.IsNullOrEmpty(startBid) || String.IsNullOrEmpty(reservePrice))
				{
					Utilities.ShowAlertDialog (this, "Missing Listing Info", "Please fill in all required fileds.", null);
					return false;
				}
			}
			if(pricingType == "FixedPrice")
			{
				if (String.IsNullOrEmpty(price))
				{
					Utilities.ShowAlertDialog (this, "Missing Listing Info", "Please fill in all required fileds.", null);
					return false;
				}
			}
			return true;
		}

		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			// The camera branch does not require data, because the picture is written to
			// cameraPictureUri. The broadcast asks the media scanner to index the new file.
			if (resultCode == Result.Ok && requestCode == TAKE_PICTURE_REQUEST_CODE) 
			{	
				Intent mediaScanIntent = new Intent ("android.intent.action.MEDIA_SCANNER_SCAN_FILE");			
				mediaScanIntent.SetData (cameraPictureUri);
				this.SendBroadcast (mediaScanIntent);

				String imagePathInStorage = mediaScanIntent.DataString;
				if(!String.IsNullOrEmpty(imagePathInStorage))
				{ 
					// The path is cut to start at "storage" to turn the URI string into a file
					// path; without "storage" the URI's own file path is used.
					int storageIndex = imagePathInStorage.IndexOf("storage", StringComparison.Ordinal);
					LoadImage(storageIndex >= 0 ? imagePathInStorage.Substring(storageIndex) : cameraPictureUri.Path);
				}	
			}
			// Gallery and page results need a result intent. The camera case above is handled
			// separately.
			if (resultCode == Result.Ok && data != null) 
			{
				if (requestCode == currentImageViewId) 
				{
					String photoFullPath = "";
					try{
						// Above API 19 the API19 helper resolves the URI. If it throws, a toast is
						// shown and the slot keeps its old content.
						photoFullPath = ((int)Build.VERSION.SdkInt > 19) ? Utilities.GetPhotoPathFromURI_API19 (this, data.Data) : Utilities.GetPhotoPathFromURI (this, data.Data);
					}catch(Exception e)
					{
						System.Console.WriteLine (e.Message);
						Toast.MakeText(this, "Fail to load photo", ToastLength.Short).Show();
						return;
					}
					LoadImage (photoFullPath);
				}															
				if (requestCode == ITEM_NAME_PAGE_REQUEST_CODE) 
				{
					// The row shows the "TrucItemName" extra, while the full name and description
					// are stored separately for validation and the confirmation page.
					FindViewById<TextView> (Resource.Id.product_listing_sellproduct_itemname).Text = data.GetStringExtra ("TrucItemName") ?? "Item Name";
					this.itemName = data.GetStringExtra ("ItemName") ?? "";
					this.itemDescription = data.GetStringExtra ("ItemDescription") ?? "";				
				}

				if (requestCode == SELECT_CATEGORY_PAGE_REQUEST_CODE)
				{					
					this.selectedCategory = data.GetStringExtra ("CategoryName") ?? "";
					this.selectedCategoryId = data.GetIntExtra("CategoryId", 0);
					// The label is cut to 30 characters by Utilities.Truncate. The unshortened
					// name is kept in selectedCategory.
					FindViewById<TextView> (Resource.Id.product_listing_sellproduct_category).Text = Utilities.Truncate (data.GetStringExtra ("CategoryName") ?? "Category", 30);
				}

				if (requestCode == PRODUCT_PRICING_PAGE_REQUEST_CODE)
				{					
					price = data.GetStringExtra("Price") ?? "";
					duration = data.GetStringExtra("Duration") ?? "";
					durationId = data.GetStringExtra("DurationId") ?? "";
					startBid = data.GetStringExtra("StartBid") ?? "";
					reservePrice = data.GetStringExtra("ReservePrice") ?? "";	
					shippingPrice = data.GetStringExtra("ShippingPrice") ?? "";
					// Every pricing field is overwritten on each return, and shippingLocation is
					// rebuilt from the returned country list.
					this.selectedCountryList = data.GetStringArrayListExtra("SelectedCountryList") ?? new List<string>();
					this.selectedRegionList = data.GetStringArrayListExtra("SelectedRegionList") ?? new List<string>();
					selectedRegionTypeId = data.GetIntExtra("SelectedRegionTypeId", 0);
					targetLocation = data.GetStringExtra("TargetLocation") ?? "";
					targetLocationType = data.GetStringExtra("TargetLocationType") ?? "";
					selectedCountryIdArray = data.GetStringArrayExtra("SelectedCountryIdArray") ?? new String[] { };
					selectedRegionIdArray = data.GetStringArrayExtra("SelectedRegionIdArray") ?? new String[] { };
					shippingLocation = Utilities.ListToString(selectedCountryList);
					pricingType = data.GetStringExtra ("PricingType") ?? "";
					// Any type other than "Auction" gets the fixed-price summary. For example,
					// duration "7 days" with start bid "10" shows "7 days auction, Start: $10",
					// cut to 30 characters.
					if(!String.IsNullOrEmpty(pricingType))
					{
						TextView txtPricingType = FindViewById<TextView> (Resource.Id.product_listing_sellproduct_pricing);
						if(pricingType == "Auction")
						{
							txtPricingType.Text = Utilities.Truncate ( duration + " auction, Start: $" + startBid, 30);
						}
						else
						{
							txtPricingType.Text = Utilities.Truncate ( "Fixed price, Price: $" + price, 30);
						}
					}
				}
			}
		}

		private void LoadImage(String photoPath)
		{	
			// currentImageViewId was set when the gallery or camera was launched, so this finds
			// the slot the user tapped.
			ImageView image = FindViewById<ImageView> (currentImageViewId);
			// Rotating the bitmap
			Bitmap bitmap = ScallingUtilities.RotateBitmap(ScallingUtilities.DecodeResouce(photoPath, image.Width, image.Height, ScallingUtilities.ScalingLogic.CROP), photoPath);
			// Scalling to the image view
			Bitmap scalledBitmap = ScallingUtilities.CreateScaledBitmap(bitmap, image.Width, image.Height, ScallingUtilities.ScalingLogic.CROP);
			// The rotated full bitmap is freed only after the scaled copy exists. The view keeps
			// only the scaled one.
			bitmap.Recycle();
			image.SetImageBitmap (scalledBitmap);
			// The first photo loaded while no cover exists gets the cover border and becomes the
			// cover index.
			if (!primaryPictureSet) 
			{					
				image.Background = ContextCompat.GetDrawable(this, Resource.Drawable.product_listing_photo_cover_drawable);
				this.photoCoverIndex = this.GetPhotoIndex(image);
				lastProfilePicture = image;
				primaryPictureSet = true;
			}

			foreach (ProductListingPhotoHolder photoHolder in photoHolderList) 
			{
				if (photoHolder.imgProductPicture == image) 
				{				
					photoHolder.imgSourcePath = photoPath;
				}
			}
			// To judge if this photo is an empty
			image.Tag = 0;
		}

		/// <summary>
		/// Returns the slot number of the view, or 0 when it is not in the list. That is the same
		/// value as slot 0.
		/// </summary>
		private int GetPhotoIndex(ImageView image)
		{
			foreach(ProductListingPhotoHolder holder in photoHolderList)
			{
				if(holder.imgProductPicture == image)
				{
					return photoHolderList.IndexOf(holder);
				}
			}
			return 0;
		}

		/// <summary>
		/// Any denied permission shows a toast, opens MoreActivity and closes this screen, so the
		/// listing cannot continue without all three permissions.
		/// </summary>
		public override void OnRequestPermissionsResult (int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			if (requestCode == RequestPermissionId) {
				foreach (Permission result in grantResults) 
				{
					if (result == (Permission.Denied)) 
					{
						Toast.MakeText (this, "Permission is denied.", ToastLength.Short).Show ();
						this.StartActivity (new Intent (this, typeof(MoreActivity)));
						Finish ();
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Pairs a slot's image view with the file path of its photo. A null or empty path means the
	/// slot has no photo.
	/// </summary>
	public class ProductListingPhotoHolder
	{
		public ImageView imgProductPicture{get;set;}
		public String imgSourcePath{ get;set;}
	}		
}
