/*
 * Feeds a list of shipping-location strings to an Android list or dropdown, inflating one row per
 * entry and writing the string into that row's text view.
 */
using System;
using Android.Widget;
using Android.Views;
using Java.Lang;
using System.Collections.Generic;
using Android.App;
using Velsavo;

namespace Velsavo.NewAndroidApp
{
	public class ProductListingShippingLocationAdapter : BaseAdapter<string>
	{
		private List<string> locations; 
		private Activity context;

		public ProductListingShippingLocationAdapter(Activity context, List<string> locations)
		{
			this.context = context;
			this.locations = locations;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override string this[int index]
		{
			get { return locations[index]; }
		}

		public override int Count
		{
			get { return locations.Count; }
		}

		/// <summary>
		/// Reuses convertView when Android passes one back and takes its TextViewHolder from Tag,
		/// so FindViewById runs only when a row is first inflated. The position must lie within the
		/// list's range.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = locations[position];
			View view = convertView;
			TextViewHolder holder;

			if (view == null) // no view to re-use, create new
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.listing_dropdown_item, null);
				holder = new TextViewHolder();
				holder.TextListItem = view.FindViewById<TextView>(Resource.Id.shippingLocationTextView);
				view.Tag = holder;
			} else
			{
				holder = view.Tag as TextViewHolder;
			}

			holder.TextListItem.Text = item;

			return view;
		}
	}

	/// <summary>
	/// Extends Java.Lang.Object because View.Tag only accepts Java objects, which lets the holder
	/// be stored on the row.
	/// </summary>
	public class TextViewHolder : Java.Lang.Object {
		public TextView TextListItem;
	}
}
