using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin;
using Android.Content.PM;
using Android.Text;

namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Shows the daily bidding, listing, posting and sharing goals. Every figure comes from the
    /// launching intent, and nothing is fetched here.
    /// </summary>
    [Activity(Label = "Your Daily Goal", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ShowDailyLimitActivity : Activity
    {
        private ImageView imgPowerUserLevel;
        private TextView txtHitLimit;
        private TextView txtPowerLevelDesc;

        private TextView txtRemainBid;
        private TextView txtRemainList;
        private TextView txtRemainPost;
        private TextView txtRemainShare;

        private TextView txtProgressBid;
        private TextView txtProgressList;
        private TextView txtProgressPost;
        private TextView txtProgressShare;

        private TextView txtHitMoreLimits;

        private TableRow trBid;
        private TableRow trList;
        private TableRow trPost;
        private TableRow trShare;

        private Button btnIncreasePower;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.DailyLimitLayout);

            //Find controls

            imgPowerUserLevel = FindViewById<ImageView>(Resource.Id.imgPowerUserLevel);
            txtHitLimit = FindViewById<TextView>(Resource.Id.txtHitLimit);
            txtPowerLevelDesc = FindViewById<TextView>(Resource.Id.txtPowerLevelDesc);

            txtRemainBid = FindViewById<TextView>(Resource.Id.txtRemainBid);
            txtRemainList = FindViewById<TextView>(Resource.Id.txtRemainList);
            txtRemainPost = FindViewById<TextView>(Resource.Id.txtRemainPost);
            txtRemainShare = FindViewById<TextView>(Resource.Id.txtRemainShare);

            txtProgressBid = FindViewById<TextView>(Resource.Id.txtProgressBid);
            txtProgressList = FindViewById<TextView>(Resource.Id.txtProgressList);
            txtProgressPost = FindViewById<TextView>(Resource.Id.txtProgressPost);
            txtProgressShare = FindViewById<TextView>(Resource.Id.txtProgressShare);

            txtHitMoreLimits = FindViewById<TextView>(Resource.Id.txtHitMoreLimits);

            btnIncreasePower = FindViewById<Button>(Resource.Id.btnIncreasePower);

            trBid = FindViewById<TableRow>(Resource.Id.trBidProgress);
            trList = FindViewById<TableRow>(Resource.Id.trListProgress);
            trPost = FindViewById<TableRow>(Resource.Id.trPostProgress);
            trShare = FindViewById<TableRow>(Resource.Id.trShareProgress);

            //Initial View Binding

            BindDailyLimitData();
        }

        /// <summary>
        /// Defaults are max 1 and taken 0, so a missing extra reads as "1 more" rather than as a
        /// goal already hit.
        /// </summary>
        private void BindDailyLimitData()
        {
            //1. Get sender info

            int bidMaxCount = Intent.GetIntExtra("BidLimitMax", 1);
            int listMaxCount = Intent.GetIntExtra("ListLimitMax", 1);
            int postMaxCount = Intent.GetIntExtra("PostLimitMax", 1);
            int shareMaxCount = Intent.GetIntExtra("ShareLimitMax", 1);

            int bidCount = Intent.GetIntExtra("BidActionsTaken", 0);
            int listCount = Intent.GetIntExtra("ListActionsTaken", 0);
            int postCount = Intent.GetIntExtra("PostActionsTaken", 0);
            int shareCount = Intent.GetIntExtra("ShareActionsTaken", 0);

            //2. Bind UI

            //PowerUserLevel
            var powerUserLevel = Intent.GetShortExtra("PowerUserLevel", 0);
            TrustFlowUserImageUtility.SetPowerLevel(imgPowerUserLevel, powerUserLevel);

            //PowerLevelDesc
            txtPowerLevelDesc.Text = Intent.GetStringExtra("PowerLevelDesc") ?? string.Empty;
            btnIncreasePower.Click += (sender, e) =>
            {                                
                StartActivity(new Intent(this, typeof(GeneralWebViewActivity)).PutExtra("URL", Intent.GetStringExtra("IncreasePowerLink") ?? string.Empty));
            };

            //Remain action amount
            var remainBidAmount = bidMaxCount - bidCount;
            // A remaining count can be negative when more actions were taken than the max. The
            // checks below use <= 0, so a negative count still counts as a hit goal.
            var remainListAmount = listMaxCount - listCount;
            var remainPostAmount = postMaxCount - postCount;
            var remainShareAmount = shareMaxCount - shareCount;

            //Progress bar

            var bidProgress = TrustFlowUserInfoDownloader.GetLimitPercentage(bidCount, bidMaxCount);
            var listProgress = TrustFlowUserInfoDownloader.GetLimitPercentage(listCount, listMaxCount);
            var postProgress = TrustFlowUserInfoDownloader.GetLimitPercentage(postCount, postMaxCount);
            var shareProgress = TrustFlowUserInfoDownloader.GetLimitPercentage(shareCount, shareMaxCount);

            // Each bar is 60 dp times the value from GetLimitPercentage, converted to pixels. For
            // example, a value of 0.5 gives a 30 dp wide bar.
            const int progressBaseWidth = 60;

            var bidLayoutParam = new LinearLayout.LayoutParams((int)(Utilities.DpToPx(progressBaseWidth) * bidProgress), ViewGroup.LayoutParams.MatchParent);
            txtProgressBid.LayoutParameters = bidLayoutParam;
            var listLayoutParam = new LinearLayout.LayoutParams((int)(Utilities.DpToPx(progressBaseWidth) * listProgress), ViewGroup.LayoutParams.MatchParent);
            txtProgressList.LayoutParameters = listLayoutParam;
            var postLayoutParam = new LinearLayout.LayoutParams((int)(Utilities.DpToPx(progressBaseWidth) * postProgress), ViewGroup.LayoutParams.MatchParent);
            txtProgressPost.LayoutParameters = postLayoutParam;
            var shareLayoutParam = new LinearLayout.LayoutParams((int)(Utilities.DpToPx(progressBaseWidth) * shareProgress), ViewGroup.LayoutParams.MatchParent);
            txtProgressShare.LayoutParameters = shareLayoutParam;

            //FullLimit Array
            var fullLimitArray = new List<string>();

            // Bidding is appended but the later goals are inserted at index 0. The list therefore
            // ends up ordered sharing, posting, listing, bidding, and that order decides which
            // goal the headline names.
            if (remainBidAmount <= 0)
            {
                fullLimitArray.Add("bidding");
                // A hit goal's row is hidden, so its remaining text is never set.
                trBid.Visibility = ViewStates.Gone;
            }
            else if (remainBidAmount == 1)
            {
                txtRemainBid.TextFormatted = Html.FromHtml("Place <b>1</b> more bid on products and services");
            }
            else
            {
                txtRemainBid.TextFormatted = Html.FromHtml("Place <b>" + remainBidAmount.ToString() + "</b> more bids on products and servies");
            }

            if (remainListAmount <= 0)
            {
                fullLimitArray.Insert(0, "listing");
                trList.Visibility =  ViewStates.Gone;
            }
            else if (remainListAmount == 1)
            {
                txtRemainList.TextFormatted = Html.FromHtml("List <b>1</b> more product");
            }
            else
            {
                txtRemainList.TextFormatted = Html.FromHtml("List <b>" + remainListAmount.ToString() + "</b> more products");
            }

            if (remainPostAmount <= 0)
            {
                fullLimitArray.Insert(0, "posting");
                trPost.Visibility = ViewStates.Gone;
            }
            else if (remainPostAmount == 1)
            {
                txtRemainPost.TextFormatted = Html.FromHtml("Make <b>1</b> more post");
            }
            else
            {
                txtRemainPost.TextFormatted = Html.FromHtml("Make <b>" + remainPostAmount.ToString() + "</b> more posts");
            }

            if (remainShareAmount <= 0)
            {
                fullLimitArray.Insert(0, "sharing");
                trShare.Visibility = ViewStates.Gone;
            }
            else if (remainShareAmount == 1)
            {
                txtRemainShare.TextFormatted = Html.FromHtml("Share <b>1</b> more post");
            }
            else
            {
                txtRemainShare.TextFormatted = Html.FromHtml("Share <b>" + remainShareAmount.ToString() + "</b> more posts");
            }

            // When no goal is hit, both messages are hidden and nothing more is built.
            if (fullLimitArray.Count == 0)
            {
                txtHitLimit.Visibility = ViewStates.Gone;
                txtHitMoreLimits.Visibility = ViewStates.Gone;
                return;
            }
            else
            {
                txtHitLimit.Visibility = ViewStates.Visible;
            }

            // The headline names only the first hit goal and quotes that goal's max.
            switch (fullLimitArray[0])
            {
                case "bidding":
                    {
                        txtHitLimit.Text = "You've hit your daily bidding goal(" + bidMaxCount + ")";
                        break;
                    }
                case "listing":
                    {
                        txtHitLimit.Text = "You've hit your daily listing goal(" + listMaxCount + ")";
                        break;
                    }
                case "posting":
                    {
                        txtHitLimit.Text = "You've hit your daily posting goal(" + postMaxCount + ")";
                        break;
                    }
                case "sharing":
                    {
                        txtHitLimit.Text = "You've hit your daily sharing goal(" + shareMaxCount + ")";
                        break;
                    }
            }

            // The headline goal is removed so the second message lists only the other hit goals.
            fullLimitArray.RemoveAt(0);

            if (fullLimitArray.Count > 0)
            {
                txtHitMoreLimits.Visibility = ViewStates.Visible;

                //Concat full limit names

                var fullLimitStringBuilder = new StringBuilder("You've also hit your daily ");

                foreach (var eachFullLimit in fullLimitArray)
                {
                    fullLimitStringBuilder.Append(eachFullLimit);

                    // IndexOf finds the first match, which is enough here because each name is
                    // added at most once. A comma goes after every name but the last two, and "
                    // and " goes before the last. For example, [posting, listing, bidding] gives
                    // "posting, listing and bidding".
                    if (fullLimitArray.IndexOf(eachFullLimit) != fullLimitArray.Count - 1)
                    {
                        if (fullLimitArray.IndexOf(eachFullLimit) < fullLimitArray.Count - 2)
                        {
                            fullLimitStringBuilder.Append(", ");
                        }
                        else
                        {
                            fullLimitStringBuilder.Append(" and ");
                        }
                    }
                }

                // Singular when exactly one other goal is hit, for example "You've also hit your
                // daily bidding goal."
                if (fullLimitArray.Count == 1)
                {
                    fullLimitStringBuilder.Append(" goal.");
                }
                else
                {
                    fullLimitStringBuilder.Append(" goals.");
                }

                txtHitMoreLimits.Text = fullLimitStringBuilder.ToString();
            }
            else
            {
                txtHitMoreLimits.Visibility = ViewStates.Gone;
            }
        }
    }
}
