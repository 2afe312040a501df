/*
 * Shows the listing categories fetched for a category group and returns the one the user ticks to
 * the calling activity. OnCreate resets the static selection from the intent, awaits the server
 * request and then builds the adapter. The adapter's constructor resolves the incoming name to an
 * ID. Row taps only mark a position and force a redraw; GetView writes the chosen name and ID back
 * into the page's static fields. Save reads those fields and returns them as result extras. The
 * Save and Cancel handlers are attached only after loading finishes or fails.
 */
namespace Velsavo.NewAndroidApp
{
	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.OS;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	[Activity(Label = "Sell", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ProductListingCategorySelectionPage : Activity
	{
		static readonly string TAG = "ProductListingCategorySelectionPage";
		/// <summary>
		/// These are static, so the choice outlives the activity and the adapter writes to it. This
		/// name is reset from the intent on every launch, and SelectedCategoryId is reset with it.
		/// </summary>
		public static string SelectedCategoryName;
		public static int SelectedCategoryId;

		protected override async void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			ActionBar.SetDisplayShowCustomEnabled(true);
			ActionBar.SetDisplayShowHomeEnabled(false);
			ActionBar.SetDisplayShowTitleEnabled(false);
			LayoutInflater mInflater = (LayoutInflater)ApplicationContext.GetSystemService(Context.LayoutInflaterService);
			View actionBarView = mInflater.Inflate(Resource.Layout.ActionBarLayout, null);
			ActionBar.LayoutParams layoutParams = new ActionBar.LayoutParams(ActionBar.LayoutParams.MatchParent, ActionBar.LayoutParams.MatchParent);
			ActionBar.SetCustomView(actionBarView, layoutParams);

			// Create your application here
			SetContentView(Resource.Layout.ProductListingCategorySelectionPage);

			SelectedCategoryName = Intent.GetStringExtra("SelectedCategory") ?? "";
			SelectedCategoryId = 0;
			string categoryGroup = Intent.GetStringExtra("CategoryGroup") ?? "";
			// This is awaited before the Save and Cancel handlers below are attached, so those
			// buttons do nothing until the request returns or fails.
			await LoadListingCategory(categoryGroup);

			Button saveBtn = actionBarView.FindViewById<Button>(Resource.Id.menu_save_btn);
			saveBtn.Text = "Save";
			saveBtn.Click += delegate(object c, EventArgs e)
			{
				// Only the name is checked. A name taken from the intent with no tap uses the
				// ID the adapter resolved for it when the list was loaded.
				if (string.IsNullOrEmpty(SelectedCategoryName))
				{
                    Toast.MakeText(this, "Please select one category", ToastLength.Short).Show();
                    return;
				}
				// CategoryId is 0 when the name matched no child category, for example a name from
				// the intent that the fetched list does not contain.
				Intent returnIntent = new Intent();
				returnIntent.PutExtra("CategoryName", SelectedCategoryName);
				returnIntent.PutExtra("CategoryId", SelectedCategoryId);
				SetResult(Result.Ok, returnIntent);
				this.Finish();
			};
			Button cancelBtn = actionBarView.FindViewById<Button>(Resource.Id.menu_cancel_btn);
			cancelBtn.Click += delegate(object c, EventArgs e)
			{
				// No result intent is sent, and the static fields keep whatever selection was
				// made.
				SetResult(Result.Canceled);
				this.Finish();
			};
		}

		async Task LoadListingCategory(string categoryGroup)
		{
			// With no group, no request is made and no adapter is set. A name from the intent can
			// still pass Save, with ID 0.
			if (string.IsNullOrEmpty(categoryGroup))
			{
				return;
			}

			// Only the exact string "Product" switches the adapter to product mode, where every
			// row is drawn as plain parent text.
			var isProduct = categoryGroup == "Product";

			ProgressDialog progress = new ProgressDialog(this);
			progress.Indeterminate = true;
			progress.SetProgressStyle(ProgressDialogStyle.Spinner);
			progress.SetMessage("Load Listing Categories...");
			progress.SetCancelable(false);
			progress.Show();

			// A fresh instance stands in when the request throws, so the success check below still
			// has an object to read.
			ProductListingCategoriesHandlerResult listCategoriesResult = new ProductListingCategoriesHandlerResult();
			try
			{
				listCategoriesResult = await new WebDataRequestHandler().GetListingCategories(categoryGroup, MainActivity.authentication);
			}
			catch (Exception e)
			{
				Log.Debug(TAG, e.Message);
			}
			// The dialog is dismissed on both paths, because the exception is caught and logged
			// above.
			progress.Dismiss();
			if (listCategoriesResult.success)
			{
				ListView lv = FindViewById<ListView>(Resource.Id.categoryList);
				ProductListingCategoryListAdapter adapter = new ProductListingCategoryListAdapter(this, listCategoriesResult.hierarchy, isProduct);
				lv.Adapter = adapter;
				// The tap only records the position. The selection itself is written when GetView
				// redraws that row.
				lv.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
				{
					adapter.CheckItem(e.Position);
				};
			}
			else
			{
				Utilities.ShowAlertDialog(this, "Network Error", "Unable to get listing categories, please try again", null);
			}
		}
	}

	public class ProductListingCategoryListAdapter : BaseAdapter<string>
	{
		readonly List<string> categories;
		readonly Activity context;
		readonly bool isProduct;

		/// <summary>
		/// Once triggered is set it stays true, and from then on check marks follow checkedIndex
		/// instead of the selected name.
		/// </summary>
		int checkedIndex;
		bool triggered;
		Dictionary<int, List<ProvideListingCategory>> categoryDict;

		public ProductListingCategoryListAdapter(Activity context, Dictionary<int, List<ProvideListingCategory>> categoryDict, bool isProduct)
			: base()
		{
			this.context = context;
			this.isProduct = isProduct;
			this.categoryDict = categoryDict;
			this.categories = GetCategoryList();
			// With no rows or no incoming name, SelectedCategoryId keeps the 0 that OnCreate set.
			if (categories.Count > 0 && !string.IsNullOrEmpty(ProductListingCategorySelectionPage.SelectedCategoryName))
			{
				ProductListingCategorySelectionPage.SelectedCategoryId = GetCategoryId(ProductListingCategorySelectionPage.SelectedCategoryName);
			}
		}

		List<string> GetCategoryList()
		{

			// Key 0 holds the top-level categories. With only that key the list is flat. Otherwise
			// each parent is followed by its children, which are found under the parent's
			// CategoryID; a parent with no such key is listed without children.
			if (categoryDict == null || categoryDict.Count == 0)
			{
				return new List<string>();
			}
			List<string> categories = new List<string>();

			// Worked case for the two-level branch: with {0:[A(id 5)], 5:[x, y]} the list becomes
			// ["*A", "x", "y"]. The "*" prefix marks parent rows for GetView.
			if (categoryDict.Count == 1)
			{
				foreach (var item in categoryDict[0])
				{
					categories.Add(item.Name);
				}
			}
			else
			{
				var parents = categoryDict[0];
				int length = parents.Count;
				for (int i = 0; i < length; i++)
				{
					categories.Add("*" + parents[i].Name);
					int id = parents[i].CategoryID;
					List<ProvideListingCategory> children;
					if (!categoryDict.TryGetValue(id, out children))
					{
						continue;
					}
					foreach (var item in children)
					{
						categories.Add(item.Name);
					}
				}
			}
			return categories;
		}

		public void CheckItem(int index)
		{
			checkedIndex = index;
			this.triggered = true;
			this.NotifyDataSetChanged();
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override string this[int index]
		{
			get
			{
				return categories[index];
			}
		}

		public override int Count
		{
			get
			{
				return categories.Count;
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ProductListingListingCategoryViewHolder holder;
			string categoryName = categories[position];
			if (convertView == null)
			{
				convertView = this.context.LayoutInflater.Inflate(Resource.Layout.ProductListingCategoryList, null);
				holder = new ProductListingListingCategoryViewHolder();
				holder.txtParentCategory = convertView.FindViewById<TextView>(Resource.Id.txtParentCategory);
				holder.imgCheckMark = convertView.FindViewById<ImageView>(Resource.Id.imgCheckMark);
				holder.txtChildCategory = convertView.FindViewById<TextView>(Resource.Id.txtChildCategory);
				convertView.Tag = holder;
			}
			else
			{
				holder = convertView.Tag as ProductListingListingCategoryViewHolder;
			}
			// In product mode isParent is never set, so it keeps its default false and every row
			// can be ticked. Any "*" prefix is shown as is.
			if (isProduct)
			{
				holder.txtParentCategory.Visibility = ViewStates.Visible;
				holder.txtParentCategory.Text = categoryName;
			}
			else
			{
				// Any name containing '*' is treated as a parent: its first character is dropped,
				// and it gets no check mark.
				if (categoryName.Contains("*"))
				{
					holder.txtParentCategory.Visibility = ViewStates.Visible;
					holder.txtParentCategory.Text = categoryName.Substring(1);
					holder.imgCheckMark.Visibility = ViewStates.Invisible;
					holder.txtChildCategory.Visibility = ViewStates.Invisible;
					holder.isParent = true;
				}
				else
				{
					holder.txtChildCategory.Visibility = ViewStates.Visible;
					holder.txtChildCategory.Text = categoryName;
					holder.imgCheckMark.Visibility = ViewStates.Visible;
					holder.txtParentCategory.Visibility = ViewStates.Invisible;
					holder.isParent = false;
				}
			}

			var selected = ProductListingCategorySelectionPage.SelectedCategoryName;
			// If the tapped row is a parent, no row matches. All marks are hidden and the static
			// fields keep the previous choice.
			if (triggered)
			{
				if (position == checkedIndex && !holder.isParent)
				{
					ProductListingCategorySelectionPage.SelectedCategoryName = categoryName;
					ProductListingCategorySelectionPage.SelectedCategoryId = GetCategoryId(categoryName);
					holder.imgCheckMark.Visibility = ViewStates.Visible;
				}
				else
				{
					holder.imgCheckMark.Visibility = ViewStates.Invisible;
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(selected))
				{
					if (selected == categoryName)
					{
						holder.imgCheckMark.Visibility = ViewStates.Visible;
					}
					else
					{
						holder.imgCheckMark.Visibility = ViewStates.Invisible;
					}
				}
				else
				{
					holder.imgCheckMark.Visibility = ViewStates.Invisible;
				}

			}
			return convertView;
		}

		/// <summary>
		/// In the two-level case only child entries are searched, so a parent name yields 0. With
		/// duplicate names the first match wins.
		/// </summary>
		int GetCategoryId(string categoryName)
		{
			if (categoryDict.Count == 1)
			{
				foreach (var item in categoryDict[0])
				{
					if (categoryName == item.Name)
					{
						return item.CategoryID;
					}
				}
			}
			else
			{
				var parents = categoryDict[0];
				int length = parents.Count;
				for (int i = 0; i < length; i++)
				{
					int id = parents[i].CategoryID;
					List<ProvideListingCategory> children;
					if (!categoryDict.TryGetValue(id, out children))
					{
						continue;
					}
					foreach (var item in children)
					{
						if (categoryName == item.Name)
						{
							return item.CategoryID;
						}
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// The holder derives from Java.Lang.Object so that it can be stored in View.Tag and reused
		/// with recycled row views.
		/// </summary>
		public class ProductListingListingCategoryViewHolder : Java.Lang.Object
		{
			public TextView txtParentCategory;
			public TextView txtChildCategory;
			public ImageView imgCheckMark;
			public bool isParent;
		}
	}
}
