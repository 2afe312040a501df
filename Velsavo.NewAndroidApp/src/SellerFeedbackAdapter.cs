/*
 * Adapts a list of SellerFeedback items into rows of the feedback list layout. GetView inflates a
 * row only when no recycled view is offered. It caches the row's child views in a
 * SellerFeedbackViewHolder stored on the row's Tag, then fills in the rating icon, user name,
 * date, product name and comment for the requested position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in a view's Tag.
    /// </summary>
    public class SellerFeedbackViewHolder : Java.Lang.Object
    {
        public ImageView FeedbackCategoryImageView { get; set; }
        public TextView FeedbackerName { get; set; }
        public TextView FeedbackTimeTextView { get; set; }
        public TextView FeedbackProductNameTextView { get; set; }
        public TextView FeedbackContentTextView { get; set; }
    }

    public class SellerFeedbackAdapter : BaseAdapter
    {
        private Activity context;
        private ListView BiddingListView;
        private List<SellerFeedback> feedbacks;

        public SellerFeedbackAdapter(ListView FeedbackListView, Activity context, List<SellerFeedback> feedbacks) : base() {
			this.context = context;
			this.BiddingListView = BiddingListView;
			this.feedbacks = new List<SellerFeedback>(feedbacks.Count);
			// The adapter keeps the caller's list itself, not a copy, so items the activity adds
			// change Count once the adapter is notified.
			this.feedbacks = feedbacks;
		}

		// inherited from class BaseAdapter  
		public override int Count { get { return feedbacks.Count; } }
		// inherited from class BaseAdapter
		public override Java.Lang.Object GetItem(int position) { return null; }
		// inherited from class BaseAdapter
		public override long GetItemId(int position) { return 0; }


		// inherited from class BaseAdapter  
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;

            SellerFeedback feedback_i = feedbacks[position];

			// Child views are looked up only for newly inflated rows; recycled rows already carry
			// their holder in Tag.
			if (view == null)
			{
				// Passing parent with attachToRoot set to false lets the row's layout parameters
				// come from the list without attaching the row to it here.
				view = context.LayoutInflater.Inflate(Resource.Layout.SellerFeedbackList_Element, parent, false);
                
                var FeedbackCategoryImageView = view.FindViewById<ImageView>(Resource.Id.ReviewRatingImageView);
                var FeedbackerName = view.FindViewById<TextView>(Resource.Id.ReviewUserNameTextView);
                var FeedbackTimeTextView = view.FindViewById<TextView>(Resource.Id.ReviewTimeTextView);
                var FeedbackProductNameTextView = view.FindViewById<TextView>(Resource.Id.ReviewTitleTetxView);
                var FeedbackContentTextView = view.FindViewById<TextView>(Resource.Id.ReviewContentTextView);

                view.Tag = new SellerFeedbackViewHolder(){ FeedbackCategoryImageView = FeedbackCategoryImageView, 
                                                            FeedbackerName = FeedbackerName,
                                                            FeedbackTimeTextView = FeedbackTimeTextView,
                                                            FeedbackProductNameTextView = FeedbackProductNameTextView,
                                                            FeedbackContentTextView = FeedbackContentTextView
                };
            }

            var holder = (SellerFeedbackViewHolder)view.Tag;

            // Each of the three ratings picks its own icon; any other value leaves the image as it
            // is.
            if (feedback_i.RatingCategory == ProvidePurchaseReputationRating.Negative ){
                holder.FeedbackCategoryImageView.SetImageResource(Resource.Drawable.rating003);
            }else if (feedback_i.RatingCategory == ProvidePurchaseReputationRating.Neutral ){
                holder.FeedbackCategoryImageView.SetImageResource(Resource.Drawable.rating002);
            }else if(feedback_i.RatingCategory == ProvidePurchaseReputationRating.Positive ){
                holder.FeedbackCategoryImageView.SetImageResource(Resource.Drawable.rating001);
            }

            holder.FeedbackerName.Text = feedback_i.UserName;
            // The date is formatted with the current culture as abbreviated month, two-digit day
            // and two-digit year.
            holder.FeedbackTimeTextView.Text = feedback_i.PostTime.ToString("MMM dd, yy");
            holder.FeedbackProductNameTextView.Text = feedback_i.ProductName;
            holder.FeedbackContentTextView.Text = feedback_i.FeedbackComment;

			return view;
		}
	}
}
