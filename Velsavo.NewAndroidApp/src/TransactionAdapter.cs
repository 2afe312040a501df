/*
 * Lists bank transaction history rows sorted by their SortOrder, showing amount, description and
 * date, with the amount tinted by sign. A question icon appears on rows that carry an explanation.
 * Tapping it opens a video player for three known descriptions, or otherwise a web view on the
 * explanation. Child views are cached in a TransactionViewHolder stored in the row's Tag. The
 * icon's Tag carries the row position, so one handler per inflated view can find the current item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.App;
using Android.Widget;
using Velsavo.NewAndroidApp;
using Android.Views;
using Android.Graphics;
using Android.Content;

namespace Velsavo.NewAndroidApp
{
    public class TransactionAdapter : BaseAdapter
    {
        List<MobileBankTransactionHistoryRow> list;
        Activity context;
        public TransactionAdapter (Activity context, BankTransactionHistoryHandlerResult input) {
            this.context = context;
            // Sorts ascending by SortOrder into a new list, so the adapter keeps its own order
            // independent of the input collection.
            this.list = input.TransactionHistory.OrderBy (o => o.SortOrder).ToList ();
        }
        public override int Count {
            get {
                return list.Count;
            }
        }

        public override Java.Lang.Object GetItem (int position)
        {
            return null;
        }

        public override long GetItemId (int position)
        {
            return 0;
        }

        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            var item = list[position];
            TransactionViewHolder v;
            if (convertView == null) {
                v = new TransactionViewHolder ();
                convertView = context.LayoutInflater.Inflate (Resource.Layout.TransactionResultCell, parent, false);
                v.TransactionDateTextView = convertView.FindViewById<TextView> (Resource.Id.timeTextView);
                v.TransactionAmountTextView = convertView.FindViewById<TextView> (Resource.Id.amountTextView);
                v.TransactionDescriptionTextView = convertView.FindViewById<TextView> (Resource.Id.typeTextView);
                v.imgQuestion = convertView.FindViewById<ImageView> (Resource.Id.type);

                // The handler is attached only when a view is first inflated. It reads the row
                // index from the icon's Tag at tap time rather than capturing position, so a
                // recycled view opens the item it currently shows.
                v.imgQuestion.Click += (sender, e) => {
                    var i = (int)(sender as ImageView).Tag;
                    var o = list[i];
                    Intent intent;
                    // Descriptions are matched by exact, case-sensitive text. Three known ones
                    // play a video, and anything else opens the explanation as the page URL.
                    if (o.MobileDisplayDescription == "Earnings from Ad Campaigns") {
                        var linkString = "http://www.portal.example/VideoCenter/VideoPlaylist.aspx?Topic=2&Video=75";
                        intent =  new Intent(context, typeof(VideoPlayerActivity));
                        intent.PutExtra("VideoURL", linkString);
                    } else if (o.MobileDisplayDescription == "Boost Portfolio: Managed Ad Campaign") {
                        var linkString = "http://www.portal.example/VideoCenter/VideoPlaylist.aspx?Topic=2&Video=76";
                        intent =  new Intent(context, typeof(VideoPlayerActivity));
                        intent.PutExtra("VideoURL", linkString);
                    } else if (o.MobileDisplayDescription == "Successful Power User Level Upgrade to First Degree Green Power User") {
                        var linkString = "http://www.portal.example/VideoCenter/VideoPlaylist.aspx?Topic=2&Video=69";
                        intent =  new Intent(context, typeof(VideoPlayerActivity));
                        intent.PutExtra("VideoURL", linkString);
                    } else {
                        intent = new Intent(context, typeof(GeneralWebViewActivity))
                            .PutExtra("URL", o.MobileDisplayExplanation);
                    }
                    context.StartActivity (intent);
                };
                convertView.Tag = v;
            }else { 
                v = (TransactionViewHolder)convertView.Tag;
            }
            v.TransactionAmountTextView.Text = "$" + item.MobileDisplayAmount;
            v.TransactionDescriptionTextView.Text = item.MobileDisplayDescription;
            v.TransactionDateTextView.Text = item.MobileDisplayCreateDate;
            // Invisible rather than Gone keeps the icon's space, so the row layout does not shift
            // between rows with and without an explanation.
            if (!String.IsNullOrEmpty (item.MobileDisplayExplanation)) {
                v.imgQuestion.Visibility = ViewStates.Visible;
            } else {
                v.imgQuestion.Visibility = ViewStates.Invisible;
            }
            if(item.IsPositive){
                v.TransactionAmountTextView.SetTextColor(Color.Rgb(20,153,63));
            }else{
                v.TransactionAmountTextView.SetTextColor(Color.Rgb(109,109,109));
            }
            // Set on every bind, after the click handler may already exist, so the handler's
            // lookup follows view reuse.
            v.imgQuestion.Tag = position;

            return convertView;
        }
    }
    /// <summary>
    /// Extends Java.Lang.Object so an instance can be stored in a View's Tag.
    /// </summary>
    public class TransactionViewHolder : Java.Lang.Object
    {
        public TextView TransactionDateTextView { get; set; }
        public TextView TransactionDescriptionTextView { get; set; }
        public TextView TransactionAmountTextView { get; set; }
        public ImageView imgQuestion { get; set; }
    }

}
