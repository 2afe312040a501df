/*
 * Shows Category rows in a list, each with a subscription checkbox, the group name, a member count
 * and an optional delete icon. The adapter keeps its own copies of the categories and of an
 * optional list of group ids that are currently ticked. Checkbox clicks edit that id list, and
 * callers read it back through getBelongsTo. Row views are recycled through CategoryViewHolder.
 * Click handlers are attached once per inflated view and find their row through the position
 * stored in each control's Tag on every bind. Deleting asks the server through UserInfoGetter
 * first, and it is refused with a dialog for any group still in the id list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Graphics;


namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// Custom adapter for categories, displays a list of Category objects.
	/// </summary>
	public class FriendCategoryAdapter : BaseAdapter<Category>
    {
		/// <summary>
		/// Public and mutable; after changing it from outside, call NotifyDataSetChanged so the
		/// list redraws.
		/// </summary>
		public List<Category> categories;
		private Activity context;

        /// <summary>
        /// Null when the two-argument constructor is used; then no box stays ticked and deletion is
        /// never blocked by membership.
        /// </summary>
        private List<long> belongTo = null;
        private bool deleteIconShown = false;
        public FriendCategoryAdapter(Activity context, List<Category> cs, List<long> belongTo)
            : base()
        {
            if (belongTo != null)
            {
                // Copied so that checkbox edits change only the adapter's list, never the
                // caller's; getBelongsTo returns this copy.
                this.belongTo = new List<long>(belongTo.Count);
                this.belongTo.AddRange(belongTo);
            }
            this.categories = new List<Category>(cs.Count);
            this.categories.AddRange(cs);
            this.context = context;
        }
        public FriendCategoryAdapter(Activity context, List<Category> cs)
            : base()
        {
            this.categories = new List<Category>(cs.Count);
            this.categories.AddRange(cs);
            this.context = context;
        }
        public override Category this[int index]
        {
            get { return categories[index]; }
        }

      /// <summary>
      /// The id is just the row position, so ids shift whenever a row is inserted or removed.
      /// </summary>
      public override long GetItemId(int position)
        {
          return position;
        }
        public override int Count
        {
          get { return categories.Count; }
        }

        public List<long> getBelongsTo()
        {
            return belongTo;
        }
        public void setDeleteIconShown(bool flag)
        {
            deleteIconShown = flag;
        }

        /// <summary>
        /// Adds a zero-member category locally only; the list does not redraw until
        /// NotifyDataSetChanged is called.
        /// </summary>
        public void addNewCategory(long groupId, string name)
        {
            Category category = new Category();
            category.MemberCount = 0;
            category.UserGroupID = groupId;
            category.GroupName = name;
            categories.Add(category);
        }

      public override View GetView(int position, View convertView, ViewGroup parent)
      {
            View view = convertView;
            CategoryViewHolder holder = null;
            Category c = categories[position];


            // Handlers are attached only when a view is first inflated; recycled views keep them.
            // For that reason the handlers read the row from Tag instead of capturing position.
            if (view == null)
            {
                holder = new CategoryViewHolder();
                view = context.LayoutInflater.Inflate(Resource.Layout.category_event_item, parent, false);
          
                holder.checkbox = view.FindViewById<CheckBox>(Resource.Id.subscribeCheckbox);
                holder.categoryText = view.FindViewById<TextView>(Resource.Id.category);
                holder.deleteImage = view.FindViewById<ImageView>(Resource.Id.deleteCategory);
                holder.categoryCount = view.FindViewById<TextView>(Resource.Id.memberCnt);
                holder.deleteImage.Click += async (seer, ed) =>
                {
                    ImageView deleteImage = seer as ImageView;
                    // Tag holds the position written during the latest bind of this recycled view.
                    int index = (int)deleteImage.Tag;
                    Category category = categories[index];
                    // A group whose id is in the membership list cannot be deleted; the user only
                    // sees a warning dialog.
                    if(belongTo != null && belongTo.Contains(category.UserGroupID))
                    {
                        context.RunOnUiThread(() =>
                        {
                            AlertDialog.Builder builder = new AlertDialog.Builder(context);
                            AlertDialog alert = builder.Create();
                            alert.SetTitle(context.GetString(Resource.String.terms_use_alert_title));
                            alert.SetMessage(context.GetString(Resource.String.friend_edit_category_existance_warning));
                            alert.SetCancelable(false);
                            alert.SetButton(context.GetString(Resource.String.terms_use_alert_ok_buttom_name), (dialog, args) =>
                            {
                                alert.Cancel();
                                return;
                            });
                            alert.Show();
                        });
                    
                    }
                    else
                    {
                        UserInfoGetter getter = new UserInfoGetter();
                        RemoveCategoryHandlerResult result = await getter.RemoveCategory(category.UserGroupID, MainActivity.authentication);
                        // Other removals may have finished during the await, so look the row up again.
                        index = categories.IndexOf(category);
                        // The category is no longer in the list, for example because another click
                        // already removed it, so nothing is left to do.
                        if (index < 0)
                        {
                            return;
                        }
                        if(!result.success)
                        { //put it back and display message to user that request failed
                            categories.Insert(index, category);
                            context.RunOnUiThread(() =>
                            {
                                AlertDialog.Builder builder = new AlertDialog.Builder(context);
                                AlertDialog alert = builder.Create();
                                alert.SetTitle(context.GetString(Resource.String.terms_use_alert_title));
                                alert.SetMessage(result.errorText);
                                alert.SetCancelable(false);
                                alert.SetButton(context.GetString(Resource.String.terms_use_alert_ok_buttom_name), (dialog, args) =>
                                {
                                    alert.Cancel();
                                    return;
                                });
                                alert.Show();
                            });
                        }
                        // On success this drops the row. On failure it removes the entry just
                        // inserted at the same index, so the list ends as it was before the click.
                        // Either way the list then redraws.
                        categories.RemoveAt(index);
                        this.NotifyDataSetChanged();
                    }
                   
                };
                holder.checkbox.Click += delegate(object sender, EventArgs e)
                {
                    CheckBox checkbox = sender as CheckBox;
                    int index = (int)checkbox.Tag;
                    Category category = categories[index];
                    if (belongTo == null)
                    {
                        // No membership list is kept, so the redraw shows the row unticked again.
                        this.NotifyDataSetChanged();
                        return;
                    }
                    // At Click time Checked already holds the new state, so ticking adds the group
                    // id and unticking removes one occurrence.
                    if (checkbox.Checked)
                    {
                        belongTo.Add(category.UserGroupID);
                    }
                    else
                    {
                        belongTo.Remove(category.UserGroupID);
                    }
                   
                    this.NotifyDataSetChanged();
                };
                view.Tag = holder;
            }
            else
            {
                holder = (CategoryViewHolder)view.Tag;
            }
            // Positions are rewritten on every bind so the shared handlers act on the row this
            // view now shows.
            holder.checkbox.Tag = position;
            holder.deleteImage.Tag = position;
            holder.categoryText.Text = c.GroupName;
            holder.categoryCount.Text = c.MemberCount.ToString();

            // Both states are set explicitly so a recycled view never keeps the previous row's
            // tick.
            if(belongTo != null && belongTo.Contains(c.UserGroupID))
            {
                holder.checkbox.Checked = true;
            }
            else
            {
                holder.checkbox.Checked = false;
            }
            if(deleteIconShown)
            {
                if(c.MemberCount == 0) //dont allow deletion of class with any subscription. 
                    holder.deleteImage.Visibility = ViewStates.Visible;
                else
                    holder.deleteImage.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.deleteImage.Visibility = ViewStates.Gone; //most of times delete button is not shown.
            }
            return view;
      }
    }

    /// <summary>
    /// Holder that contains references to View components
    /// that represent a Category's data
    /// </summary>
    public class CategoryViewHolder : Java.Lang.Object
    {
        /// <summary>
        /// Filled once per inflated row and reused on every later bind of that view.
        /// </summary>
        public TextView categoryText;
        public TextView categoryCount;
        public CheckBox checkbox;
        public ImageView deleteImage;
    }
}
