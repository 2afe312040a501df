/*
 * Lists marketplace items for one user in a grid, pages more in while the user scrolls, and opens
 * an item's detail screen on tap. Category and user number come from the intent extras. When a
 * request is unsuccessful, the category falls back in the order promoting, sponsoring, sharing,
 * both on first load and when paging runs out. olderURL carries the next-page address, and getting
 * stops overlapping page loads. The adapter and the activity share one list, and each image cell
 * loads its picture on an AsyncTask.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Android.Graphics;
using Java.Lang;
using Android.Media;
using Java.IO;

namespace Velsavo.NewAndroidApp
{
	[Activity (Label = "MarketplaceListActivity")]			
	public class MarketplaceListActivity : Activity
	{
		MarketplaceListAdapter adapter;
		GridView itemGridView;
		/// <summary>
		/// Address of the next page, or empty when the current category has no more pages.
		/// </summary>
		string olderURL;
		/// <summary>
		/// True while getMoreItems runs, so scroll events don't start a second load.
		/// </summary>
		bool getting = false;
		List<MarketPlaceListingItem> itemList;
		
		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			ActionBar.SetCustomView (Resource.Layout.SearchTopBarWithSearchButton);
			ActionBar.SetDisplayShowCustomEnabled (true);

			Title = "";

			// The cancel button comes from the custom action bar layout set above, which is why it
			// can be found before SetContentView.
			Button cb = FindViewById<Button>(Resource.Id.Cancelbutton);
			cb.Click += delegate {
				this.Finish ();
			};

			var category = Intent.GetStringExtra ("category");
			var UserNumberS = Intent.GetStringExtra ("usernumber");
			// Throws if the "usernumber" extra is missing or not numeric.
			int UserNumber = Int32.Parse (UserNumberS);

			if (category == "promoting") {
				cb.SetText (Resource.String.promotingtitle);
			} else {
				cb.SetText (Resource.String.mytransactionstitle);
			}

			
			SetContentView (Resource.Layout.MarketplaceMainLayout);
			
			var pb = FindViewById<ProgressBar> (Resource.Id.loadingbar);
			MarketPlace mp = new MarketPlace ();

			MarketPlaceHandlerResult result;

			// First load asks for 50 items. Each fallback asks for 20. For example, "promoting"
			// that returns success false is retried as "sponsoring", and if that also fails, as
			// "sharing".
			try
			{
				pb.Visibility = ViewStates.Visible;
				result = await mp.getItemList (50, UserNumber, category, MainActivity.authentication);

				if (result != null)
				{
					if(!result.success && category == "promoting")
					{
						category = "sponsoring";
						try
						{
							result = await mp.getItemList (20, UserNumber, category, MainActivity.authentication);
						}
						catch(System.Net.WebException ex)
						{
							// A network error during a fallback gives a null result, which skips
							// the later fallbacks.
							result = null;
						}
					}
					
				}
					
				if(result != null)
				{
					if(!result.success && category == "sponsoring")
					{
						category = "sharing";
						try
						{
							result = await mp.getItemList (20, UserNumber, category, MainActivity.authentication);
						}
						catch(System.Net.WebException ex)
						{
							result = null;
						}
					}
				}
			
			}
			catch (System.Net.WebException ex)
			{
				result = null;
			}

				
			// A null result leaves the progress bar visible and shows neither the grid nor the
			// no-listing message.
			if (result != null)
			{
				pb.Visibility = ViewStates.Gone;
					if (result.items.Count > 0) {
						olderURL = result.nextAddress;
						itemList = result.items;
						itemGridView = FindViewById<GridView> (Resource.Id.marketproductgrid);
			
					// The adapter gets the same list instance as itemList, so appends made through
					// either reference show after NotifyDataSetChanged.
					adapter = new MarketplaceListAdapter (this, itemList);
					itemGridView.Adapter = adapter;
					itemGridView.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e) {
						MarketPlaceListingItem sI = itemList [e.Position];

						Intent intent = new Intent (this, typeof(MarketplaceItemActivity));
						intent.PutExtra ("EncodedListingID", sI.EncodedListingID);
						intent.PutExtra ("fbreferrer", sI.fbreferrer);
						
						StartActivity (intent);

						return;	
					};
					
					// The scroll handler acts once the last item is visible. With no next page, it
					// moves to the next category in the chain and appends that category's first
					// page. Otherwise it pages through getMoreItems.
					itemGridView.Scroll += async delegate(object sender, AbsListView.ScrollEventArgs e) {
						
						if (itemGridView.LastVisiblePosition >= (itemGridView.Count - 1)) {
							if (string.IsNullOrEmpty (olderURL)) {

								if (category == "promoting") {
										// The category advances even when the request fails, so
										// each category is tried at most once from scrolling.
										category = "sponsoring";

										try {
											result = await mp.getItemList (20, UserNumber, category, MainActivity.authentication);	
										} catch (System.Net.WebException ex) {
											result = null;
										}
										if (result != null && result.success) {
											olderURL = result.nextAddress;
											adapter.itemList.AddRange (result.items);
							
											adapter.NotifyDataSetChanged ();
										}
									
								} else if (category == "sponsoring") {
									category = "sharing";

									try {
										result = await mp.getItemList (20, UserNumber, category, MainActivity.authentication);	
									} catch (System.Net.WebException ex) {
										result = null;
									}
	
									if (result != null && result.success) {
										olderURL = result.nextAddress;
										adapter.itemList.AddRange (result.items);
						
										adapter.NotifyDataSetChanged ();
									}
								}
							} else {
								if (!getting) {
									getting = true;
									await getMoreItems ();
								}
							}
						}
					};
				} else {
					FindViewById<TextView>(Resource.Id.Nolisting).Visibility = ViewStates.Visible;
				}
			}
		}
	
		/// <summary>
		/// Fetches the page at olderURL, stores the following address, and appends any items to the
		/// shared list. getting is reset at the end in every path, so the next scroll can load
		/// again.
		/// </summary>
		public async System.Threading.Tasks.Task getMoreItems()
		{
			if (!string.IsNullOrEmpty (olderURL)) {
				MarketPlace mp = new MarketPlace ();

				MarketPlaceHandlerResult result;

				try {
					result = await mp.getMoreItems (olderURL, MainActivity.authentication);
				} catch (System.Net.WebException ex) {
					result = null;
					getting = false;
				}
				
				if (result != null && result.success) {
					olderURL = result.nextAddress;
					if (result.items.Count > 0) {

						itemList.AddRange (result.items);
				
						adapter.NotifyDataSetChanged ();
					}
				}
			}
			getting = false;
		}
	}

	/// <summary>
	/// Binds MarketPlaceListingItem entries to grid cells. GetItem and GetItemId return
	/// placeholders, so callers read the list by position, as the item click does.
	/// </summary>
	public class MarketplaceListAdapter : BaseAdapter
	{
		public List<MarketPlaceListingItem> itemList;
		
		Activity context;
		
		public MarketplaceListAdapter(Activity context, List<MarketPlaceListingItem> iList)
		{
			this.context = context;
			itemList = iList;
		}

		public override int Count
		{
			get { return itemList.Count;}
		}
		
		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}
		
		public override long GetItemId(int position)
		{
			return 0;	
		}
		
		/// <summary>
		/// Reuses convertView when given. Otherwise it inflates a cell and keeps its views in a
		/// MarketplaceViewHolder stored in the view's Tag.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View v = convertView;
			MarketPlaceListingItem item = itemList [position];

			MarketplaceViewHolder holder;
			if (v == null)
			{
				v = context.LayoutInflater.Inflate (Resource.Layout.MerketPlaceItem, parent, false);
				ImageView pimageview = v.FindViewById<ImageView>(Resource.Id.profile_pic);
				TextView pname = v.FindViewById<TextView>(Resource.Id.product_name);
				TextView pprice = v.FindViewById<TextView>(Resource.Id.product_price);

				holder = new MarketplaceViewHolder {ProductImage = pimageview, ProductName=pname, ProductPrice=pprice};
				v.Tag = holder;
			}
			
			holder = (MarketplaceViewHolder)v.Tag;
			
			// The image view's Tag records the URL it was last given. Only a changed URL resets
			// the placeholder, cancels the earlier loader and starts a new one, so recycled cells
			// do not show a stale picture.
			if ((holder.ProductImage.Tag == null) || (!((string)holder.ProductImage.Tag).Equals (item.PhotoUrl))) {
				holder.ProductImage.SetImageResource (Resource.Drawable.profpicplaceholder);

				if (holder.Viewasynctask != null) {
					// Cancel(false) lets a running task finish, but a cancelled AsyncTask does not
					// reach OnPostExecute, so it won't overwrite the new image.
					holder.Viewasynctask.Cancel (false);
				}

				holder.Viewasynctask = new MarketImageViewLoader (holder.ProductImage, item.PhotoUrl);
				holder.Viewasynctask.Execute ();
				holder.ProductImage.Tag = item.PhotoUrl;
			}
			
			holder.ProductName.Text = item.Name;
			// The "n2" format gives two decimals with group separators, e.g. 1234.5 becomes
			// "$1,234.50" in an English culture.
			holder.ProductPrice.Text = "$" + item.ListPrice.ToString ("n2");
			
			return v;
		}
	}

	/// <summary>
	/// Loads one bitmap through ImageAssetManager on a background thread, then sets it on the image
	/// view on the UI thread.
	/// </summary>
	public class MarketImageViewLoader : AsyncTask
	{
		public  ImageView v;
		private string path;
		private Bitmap bm;

		public MarketImageViewLoader ( ImageView v, string path )
		{
			this.v = v;
			this.path = path;
		}
		
		protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
		{
			bm = ImageAssetManager.Get (path);
			return true;
		}
		
		protected override void OnPostExecute (Java.Lang.Object result)
		{
			// A null bitmap falls back to the placeholder image.
			if (bm != null && v!=null) {
				v.SetImageBitmap (bm);
			}
			else {
				v.SetImageResource (Resource.Drawable.profpicplaceholder);
			}
		}
	}

	/// <summary>
	/// Caches a grid cell's views and the loader currently filling its image.
	/// </summary>
	public class MarketplaceViewHolder : Java.Lang.Object {
		public ImageView ProductImage {
			get; set;
		}

		public TextView ProductName {
			get; set;
		}

		public TextView ProductPrice {
			get; set;
		}
		
		public MarketImageViewLoader Viewasynctask {
			get; set;
		}
	}
}
