/*
 * Shows the feedback a seller has received as a list that keeps loading more rows as the user
 * scrolls. OnCreate fetches the first page of seller information. It turns each comment, plus its
 * matching product name, price and listing id, into a SellerFeedback, then fetches the commenters'
 * names and photos in one batch before binding the list. Scrolling near the end calls
 * getMoreFeedbacks, which repeats the same build for the next page address and appends to the list
 * the adapter already holds. The getting flag keeps one page load in flight at a time, and tapping
 * a row opens its listing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System.Net;
using System.Threading.Tasks;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Display model for one feedback row, filled from a comment, from the seller result's
    /// per-comment lists, and from the user info lookup.
    /// </summary>
    public class SellerFeedback
    {
        public SellerFeedback(){}

        public int UserNumber { get; set;}
        public string UserName { get; set; }
        public DateTime PostTime {get; set;}
        public string ProductName { get; set;}
        public string FeedbackComment { get; set;}
        public decimal PaidPrice { get; set;}
        public string EncodedListingID { get; set;}
        public string UserImage { get; set;}
        public ProvidePurchaseReputationRating RatingCategory { get; set;}
    }

    [Activity(Label = "SellerFeedbackActivity")]
    public class SellerFeedbackActivity : Activity
    {
        private String olderURL;
        /// <summary>
        /// Address of the next page; getMoreFeedbacks replaces it after each loaded page and does
        /// nothing while it is null or empty.
        /// </summary>
        private String newerURL;
        /// <summary>
        /// Set when a page load starts and cleared when it ends, so scroll events that arrive
        /// during a load do not start another.
        /// </summary>
        private bool getting = false;
        private SellerFeedbackAdapter adapter;
        ListView FeedbackListView;
        List<SellerFeedback> feedbacks;

        protected async override void OnCreate(Bundle bundle)
        {
			base.OnCreate(bundle);

            ActionBar.SetCustomView(Resource.Layout.FilterActionBar);
            ActionBar.SetDisplayShowCustomEnabled(true);
            this.Title = "";

            Button backbtn =FindViewById<Button> (Resource.Id.backbutton);
            backbtn.Click += delegate {
                this.Finish();
            };

            // This is the same extra key that SellerRatingActivity passes when it opens this
            // screen.
            string OwnerUserNumber = Intent.GetStringExtra("OwnerNumber");

			SetContentView(Resource.Layout.SellerFeedbackList);

            MarketPlace m = new MarketPlace();
            SellerRatingHandlerResult result;
            try
            {
                result = await m.getSellerInfo(OwnerUserNumber, MainActivity.authentication);
            }
            catch (WebException)
            {
                result = null;
            }

            // With no result or no comments, the list is never bound and the screen stays empty.
            if ((result != null)&&(result.comments != null))
            {
                olderURL = result.CommentsPreviousPageAddress;
                newerURL = result.CommentsNextPageAddress;
                feedbacks = new List<SellerFeedback>(result.comments.Count);
                List<string> userIds = new List<string>(result.comments.Count);
				for (int i = 0; i<result.comments.Count; i++)
				{
                    SellerFeedback feedback = new SellerFeedback();
                    ProvidePurchaseFeedback feedback_i = result.comments[i];
                    feedback.PostTime = feedback_i.FeedbackTime;
                    feedback.FeedbackComment = feedback_i.EnteredCommentary;
                    feedback.UserNumber = feedback_i.CommentatorUserNumber;
                    userIds.Add(feedback_i.CommentatorUserNumber.ToString());
                    // The product, price and listing lists are read at the comment's index, so
                    // each must be at least as long as the comments list.
                    feedback.ProductName = result.ProductNameList[i];
                    feedback.PaidPrice = result.PaidPriceList[i];
                    feedback.EncodedListingID = result.EncodedListingIDList[i];
                    feedback.RatingCategory = feedback_i.EnteredReputationRating;
					feedbacks.Add(feedback);
				}

                UserInfoGetter u = new UserInfoGetter();
                UserInfoHandlerResult UserInfoList;
                try
                {
                    UserInfoList = await u.GetUserInfo(userIds, MainActivity.authentication);
                }
                catch (WebException)
                {
                    // Returning here leaves the list unbound, so the feedbacks collected above are
                    // never shown.
                    return;
                }

                for (int j = 0; j < feedbacks.Count; j++)
                {
                    SellerFeedback one = feedbacks[j];
                    // Names and photos are looked up by commenter number, so every commenter on
                    // the page must appear in the returned users.
                    one.UserName = UserInfoList.users[one.UserNumber].name;
                    one.UserImage = UserInfoList.users[one.UserNumber].profilePhotos[80];
                }

                FeedbackListView = FindViewById<ListView>(Resource.Id.SellerRatingList);
                // The adapter keeps a reference to feedbacks, so rows appended to that list later
                // appear after NotifyDataSetChanged.
                adapter = new SellerFeedbackAdapter(FeedbackListView, this, feedbacks);
                FeedbackListView.Adapter = adapter;

                FeedbackListView.Scroll += async (sender, e) =>
				{
                    // This fires once the last visible row is within the final two; with 20 rows,
                    // that means from position 18 on.
                    if (FeedbackListView.LastVisiblePosition >= FeedbackListView.Count -2 && getting == false)
					{
                        getting = true;
                        await getMoreFeedbacks();
					}
				};

                FeedbackListView.ItemClick += (sender, e) => {
					// The position indexes the same list the adapter draws from, so it maps
					// straight to the tapped feedback.
					SellerFeedback item = feedbacks[e.Position];
                    var activity = new Intent(this, typeof(MarketplaceItemActivity));
                    activity.PutExtra("EncodedListingID", item.EncodedListingID);
                    this.StartActivity(activity);
				};
            }
        }
        /// <summary>
        /// Loads the page at newerURL and appends it to the list. When newerURL is null or empty,
        /// the method returns without clearing getting, so later scrolls make no further calls.
        /// </summary>
        public async Task getMoreFeedbacks()
        {
			if (!string.IsNullOrEmpty(newerURL))
			{
				MarketPlace m = new MarketPlace();
				SellerRatingHandlerResult newerResultList;
				try
				{
					newerResultList = await m.getMoreFeedbacks(newerURL, MainActivity.authentication);
				}
				catch (WebException)
				{
					newerResultList = null;
				}

				// An empty page, like a failed request, only clears getting and keeps the old
				// address, so the next scroll asks for that same page again.
				if (newerResultList != null && newerResultList.comments.Count > 0)
				{
                    newerURL = newerResultList.CommentsNextPageAddress;
                    List<SellerFeedback> newerfeedbacks = new List<SellerFeedback>(newerResultList.comments.Count);
                    List<string> userIds = new List<string>(newerResultList.comments.Count);
                    for (int i = 0; i < newerResultList.comments.Count; i++)
                    {
                        SellerFeedback feedback = new SellerFeedback();
                        ProvidePurchaseFeedback feedback_i = newerResultList.comments[i];
                        feedback.PostTime = feedback_i.FeedbackTime;
                        feedback.FeedbackComment = feedback_i.EnteredCommentary;
                        feedback.UserNumber = feedback_i.CommentatorUserNumber;
                        userIds.Add(feedback_i.CommentatorUserNumber.ToString());
                        feedback.ProductName = newerResultList.ProductNameList[i];
                        feedback.PaidPrice = newerResultList.PaidPriceList[i];
                        feedback.EncodedListingID = newerResultList.EncodedListingIDList[i];
                        feedback.RatingCategory = feedback_i.EnteredReputationRating;
                        newerfeedbacks.Add(feedback);
                    }

					UserInfoGetter u = new UserInfoGetter();
					UserInfoHandlerResult UserInfoList;
					try
					{
                        UserInfoList = await u.GetUserInfo(userIds, MainActivity.authentication);
					}
					catch (WebException)
					{
                        getting = false;
						return;
					}

                    for (int j = 0; j < newerfeedbacks.Count; j++)
					{
                        SellerFeedback one = newerfeedbacks[j];
						one.UserName = UserInfoList.users[one.UserNumber].name;
						one.UserImage = UserInfoList.users[one.UserNumber].profilePhotos[80];
					}

                    // Appending to the shared list and then notifying the adapter is what makes
                    // the new rows visible.
                    feedbacks.AddRange(newerfeedbacks);
					adapter.NotifyDataSetChanged();
                    getting = false;
				}
                else
                {
                    getting = false;
                }
            }
        }
    }
}
