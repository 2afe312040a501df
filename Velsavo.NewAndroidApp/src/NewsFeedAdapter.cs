/*
 * Supplies the rows of the news feed ListView from one list of Story objects. Row 0 is a filter
 * row, and every later row is a post or a sponsored listing. GetView inflates a row or reuses a
 * recycled one, keeps its child views in a StoryViewHolder stored on the view's Tag, and then
 * passes it to ONGBinding, dataBindingforProviding or dataBinding according to view type and
 * storyType. Click handlers are attached once per inflated view and read the row position or user
 * number back from view tags at click time. They then start other activities or call web services
 * for likes, bids, purchases and comments. Filter clicks save the choice on the server, and
 * UpdateStories then reloads the first page, rebuilds row 0 and redraws.
 */
using System;
using System.Collections.Generic;
using System.Net;

using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Preferences;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Media;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Database;
using Android.Provider;
using Android.Net;

using Xamarin;

using Java.IO;
using Java.Net;

using Newtonsoft.Json;


using System.Text.RegularExpressions;

namespace Velsavo.NewAndroidApp {
    /// <summary>
    /// Adapter for the news feed list. Row 0 is always the filter row and holds no post: its Story
    /// only carries UserFilterResult and ONGResult. Every other row is a post or a sponsored
    /// listing, depending on its storyType.
    /// </summary>
    public class NewsFeedAdapter : BaseAdapter<Story> {

        private static readonly string NOTE_PRE = "Note: Your feed is set to \"";
        private static readonly string NOTE_POST = "\". Invite some friends or change who you're viewing posts from.";
        private static readonly string PROFILEBASE_URL = "http://profile.velsavo.example/Profile/NewCustomProfile.aspx?u=";
        /// <summary>
        /// The hosting activity. It inflates every row, resolves strings and colours, and starts
        /// each activity launched from a click.
        /// </summary>
        private Activity context;

        /// <summary>
        /// Log tag used when UpdateStories logs a WebException message.
        /// </summary>
        private readonly string TAG = "NewsFeedAdapter";
        /// <summary>
        /// The hosting list. Its Width sizes the full-width photos in both binding methods, and its
        /// first child is read once to size the watch progress bar.
        /// </summary>
        private ListView NewsFeedListView;
        /// <summary>
        /// Row layouts are told apart by view type. TYPE_ONG keeps its default of 0, so the values
        /// in use are 0 and 1, which fits ViewTypeCount = 2.
        /// </summary>
        private int TYPE_STORY = 1;

        /// <summary>
        /// Backing list for every row, so story indexes and row positions are the same numbers.
        /// UpdateStories can assign a new list here, and after that the list passed to the
        /// constructor is no longer the one shown.
        /// </summary>
        public List<Story> stories;
        /// <summary>
        /// Left at 0, this serves both as the filter row's view type and as the position of that
        /// row. GetItemViewType depends on both meanings.
        /// </summary>
        private int TYPE_ONG;
        private int currentIndex;
        /// <summary>
        /// Pixel width of the watch progress bar. It is computed once, the first time a story row
        /// is inflated, and it stays nonzero after that, so the bar is not resized again.
        /// </summary>
        public int width;
        private bool refresh;

        /// <summary>
        /// Static and shared. Each GetView call overwrites it, so it only points at the row being
        /// bound at that moment. Click handlers never read it: they take the row position from the
        /// clicked view's Tag.
        /// </summary>
        static StoryViewHolder holder;

        /// <summary>
        /// The adapter keeps the caller's list itself, not a copy. The second assignment replaces
        /// the empty list built just above it. Changes made through UpdateDataSet are therefore
        /// seen by the caller too.
        /// </summary>
        public NewsFeedAdapter(ListView NewsFeedListView, Activity context, List<Story> stories) {
            this.context = context;
            this.stories = new List<Story>(stories.Count);
            this.stories = stories;
            // Kept so that later code can read the list's Width and its first child.
            this.NewsFeedListView = NewsFeedListView;
           
        }

        /// <summary>
        /// Appends a page of stories to the end of the list and redraws. Row 0 stays the filter
        /// row, because nothing is inserted at the front.
        /// </summary>
        public void UpdateDataSet(List<Story> newStories) {
            // AddRange keeps the order of newStories, so the page must arrive already in display
            // order. An empty page only causes a redraw.
            this.stories.AddRange(newStories);
            // NotifyDataSetChanged makes the ListView read Count again and rebind its visible
            // rows, which calls GetView for each of them.
            this.NotifyDataSetChanged();
        }

        public override Story this[int index] {
            get {
                // List indexing throws ArgumentOutOfRangeException for a position outside
                // 0..Count-1.
                return this.stories[index];
            }
        }

        public override int ViewTypeCount {
            get {
                // One layout for the filter row and one for story rows, so GetItemViewType must
                // only ever return 0 or 1.
                return 2;
            }
        }

        /// <summary>
        /// Drops the static holder reference so it does not outlive the list it was bound to.
        /// </summary>
        public static void Cleanup() {
            // Instances keep their own holders on their views, so only this shared reference is
            // cleared.
            holder = null;
        }

        /// <summary>
        /// Only position TYPE_ONG (0) gets the filter-row layout. Every other position gets the
        /// story layout, so ListView never recycles one layout as the other.
        /// </summary>
        public override int GetItemViewType(int position) {
            // The negated comparison means position != 0, so rows 1 and up all report TYPE_STORY.
            if (! (position == TYPE_ONG))
                return TYPE_STORY;
            else
                return TYPE_ONG;
        }

        public override int Count {
            get {
                // The filter row is counted, so a feed of 20 stories plus its filter row reports
                // 21.
                return stories.Count;
            }
        }

        public override long GetItemId(int position) {
            // The position serves as the id, so an item's id changes whenever rows before it are
            // inserted or removed.
            return position;
        }

        public bool refreshNews() {
            // Returns the refresh field as it is. Nothing in this class assigns it, so it keeps
            // its default of false.
            return refresh;
        }

        /// <summary>
        /// Builds or recycles a row. Click handlers are attached only when a view is first
        /// inflated. Per-row data, such as the position or user number, goes into Tags on every
        /// bind, so a recycled view acts on the story it currently shows.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) {
            // A new holder is made on every call. For a recycled view it is replaced below by the
            // holder stored on that view, so this instance is only filled when a view is inflated.
            holder = new StoryViewHolder();
            // ListView only asks for positions below Count, so the row's story is always present.
            Story story = stories[position];
            int viewType = GetItemViewType(position);
            // A non-null convertView always comes from a row of the same view type, because
            // GetItemViewType keeps the filter layout and the story layout apart.
            View view = convertView;

            if (view == null) {
                if (viewType == TYPE_ONG) {
                    // attachToRoot is false because ListView adds the returned view itself. The
                    // parent is passed so that the layout's own XML layout parameters are applied.
                    view = context.LayoutInflater.Inflate(Resource.Layout.newsfeed_ong, parent, false);
                    holder.txtIndicationMsg = view.FindViewById<TextView>(Resource.Id.txtIndicationMsg);
                    holder.txtIndicationTitle = view.FindViewById<TextView>(Resource.Id.txtIndicationTitle);
                    holder.filter_fans = view.FindViewById<TextView>(Resource.Id.filter_fans);
                    holder.filter_friends = view.FindViewById<TextView>(Resource.Id.filter_friends);
                    holder.filter_influencers = view.FindViewById<TextView>(Resource.Id.filter_influencers);
                    // The filter handlers are wired once per inflated filter-row view. They read
                    // stories[0] when clicked, not when wired.
                    HandleFeedsFilterClickAction(holder);
                } else {
                    // This only runs when the first story row is inflated. By then row 0 is laid
                    // out as child 0, so its watch bar has a real Width. Example: a bar 400 px
                    // wide with watchPercentage 35 gives 400 * 35 / 100 = 140 px, at a fixed
                    // height of 10.
                    if (width == 0) {
                        // Reads the first visible child of the list. The null check that follows
                        // covers a child with no watchProgressBar.
                        TextView watchBar = NewsFeedListView.GetChildAt(0).FindViewById<TextView>(Resource.Id.watchProgressBar);
                        if (stories[0].ONGResult != null && watchBar != null) {
                            // Integer arithmetic multiplies before dividing, so a 333 px bar at 35
                            // percent gives 11655 / 100 = 116 px. If watchPercentage or the bar
                            // width is 0, width stays 0 and this block runs again on the next
                            // story-row inflation.
                            width = watchBar.Width * stories[0].ONGResult.watchPercentage / 100;
                            // RelativeLayout.LayoutParams takes pixels, so the height is exactly
                            // 10 px on every screen density.
                            RelativeLayout.LayoutParams watchLayout = new RelativeLayout.LayoutParams(width, 10);
                            watchBar.LayoutParameters = watchLayout;
                        }
                    }

                    // Every non-zero position uses this single layout. Binding later chooses
                    // whether the post part or the listing part is shown.
                    view = context.LayoutInflater.Inflate(Resource.Layout.newsfeed_story, parent, false);

                    // UserImage holds the inner post author's avatar views. FirstUserImage below
                    // holds the outer author's avatar views.
                    holder.UserImage = new UserInfoViewHolder();
                    holder.UserImage.imageButton = view.FindViewById<RelativeLayout>(Resource.Id.userimage);
                    // Child ids such as titleBadge and ringProgressView appear under both avatar
                    // containers. Each lookup starts from its own container so that it finds the
                    // right copy.
                    holder.UserImage.userImage = holder.UserImage.imageButton.FindViewById<ImageView>(Resource.Id.imgUser);
                    holder.UserImage.titleBadge = holder.UserImage.imageButton.FindViewById<ImageView>(Resource.Id.titleBadge);
                    holder.UserImage.powerUserLevel = holder.UserImage.imageButton.FindViewById<ImageView>(Resource.Id.powerUserLevel);
                    holder.UserImage.imgUserProfile = holder.UserImage.imageButton.FindViewById<ImageView>(Resource.Id.imgUserProfile);
                    holder.UserImage.imgPowerUserLevel = holder.UserImage.imageButton.FindViewById<ImageView>(Resource.Id.imgPowerUserLevel);
                    holder.UserImage.trustBuiltProgressBar = holder.UserImage.imageButton.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar);
                    holder.UserImage.ringProgressView = holder.UserImage.imageButton.FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgressView);

                    holder.FirstUserImage = new UserInfoViewHolder();
                    // The outer author's container. Its children are found with the same ids as
                    // above, but searched inside this container.
                    holder.FirstUserImage.imageButton = view.FindViewById<RelativeLayout>(Resource.Id.outterUserImage);
                    holder.FirstUserImage.userImage = holder.FirstUserImage.imageButton.FindViewById<ImageView>(Resource.Id.imgOutterUser);
                    holder.FirstUserImage.titleBadge = holder.FirstUserImage.imageButton.FindViewById<ImageView>(Resource.Id.titleBadge);
                    holder.FirstUserImage.powerUserLevel = holder.FirstUserImage.imageButton.FindViewById<ImageView>(Resource.Id.powerUserLevel);
                    holder.FirstUserImage.imgUserProfile = holder.FirstUserImage.imageButton.FindViewById<ImageView>(Resource.Id.imgUserProfile);
                    holder.FirstUserImage.imgPowerUserLevel = holder.FirstUserImage.imageButton.FindViewById<ImageView>(Resource.Id.imgPowerUserLevel);
                    holder.FirstUserImage.trustBuiltProgressBar = holder.FirstUserImage.imageButton.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar);
                    holder.FirstUserImage.ringProgressView = holder.FirstUserImage.imageButton.FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgressView);

                    // Name and OutterName also work as click targets that open a profile, using
                    // the user number stored in their Tag.
                    holder.Name = view.FindViewById<TextView>(Resource.Id.Name);
                    holder.OutterName = view.FindViewById<TextView>(Resource.Id.outterUserName);
                    holder.OutterPostTime = view.FindViewById<TextView>(Resource.Id.OutterPostTime);
                    holder.PostTime = view.FindViewById<TextView>(Resource.Id.PostTime);
                    holder.StatusPost = view.FindViewById<TextView>(Resource.Id.StatusPost);
                    holder.OutterPostText = view.FindViewById<TextView>(Resource.Id.OutterPostText);
                    holder.ProductName = view.FindViewById<TextView>(Resource.Id.ProductName);
                    holder.LikeNum = view.FindViewById<TextView>(Resource.Id.LikeNum);
                    // ProductDescription and Content below both point at the same description
                    // view.
                    holder.ProductDescription = view.FindViewById<TextView>(Resource.Id.description);
                    // viewmore is hidden on each listing bind and is never shown in this class.
                    holder.viewmore = view.FindViewById<Button>(Resource.Id.viewmore);
                    holder.ShippingDescription = view.FindViewById<TextView>(Resource.Id.ShippingDescription);
                    holder.SponsorTime = view.FindViewById<TextView>(Resource.Id.SponsorTime);
                    holder.ProductPrice = view.FindViewById<TextView>(Resource.Id.ProductPrice);
                    holder.PayNow = view.FindViewById<TextView>(Resource.Id.PayNow);
                    // PayNow and PayNowLayout are looked up here, but no binding method in this
                    // class sets them.
                    holder.PayNowLayout = view.FindViewById<LinearLayout>(Resource.Id.PayNowLayout);
                    holder.PurchaseButton = view.FindViewById<Button>(Resource.Id.PurchaseButton);
                    holder.AuctionTime = view.FindViewById<TextView>(Resource.Id.AuctionTime);
                    holder.CommentNum = view.FindViewById<TextView>(Resource.Id.CommentNum);
                    holder.viewlikeandcomment = view.FindViewById<View>(Resource.Id.viewlikeandcomment);
                    holder.CommentButton = view.FindViewById<LinearLayout>(Resource.Id.comment_button);
                    holder.LikeButton = view.FindViewById<LinearLayout>(Resource.Id.like_button);
                    holder.ShareButton = view.FindViewById<LinearLayout>(Resource.Id.share_button);
                    holder.Content = view.FindViewById<TextView>(Resource.Id.description);
                    // The inner card. It receives the position tag and the tap handler that opens
                    // a photo, video, detail screen or listing.
                    holder.inner = view.FindViewById<LinearLayout>(Resource.Id.inner);

                    // Single photo slot used only by listing rows.
                    holder.ProvideMultiphoto0101 = view.FindViewById<LinearLayout>(Resource.Id.ProvideMultiphoto0101);
                    holder.ProvidePhoto0101 = view.FindViewById<ImageView>(Resource.Id.ProvidePhoto0101);

                    // A grid for N photos has ids that start with 0N, and its image views follow
                    // it. dataBinding shows at most one grid per row.
                    holder.Multiphoto0101 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0101);
                    holder.Photo010101 = view.FindViewById<ImageView>(Resource.Id.Photo010101);
                    holder.Multiphoto0201 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0201);
                    holder.Photo020101 = view.FindViewById<ImageView>(Resource.Id.Photo020101);
                    holder.Photo020102 = view.FindViewById<ImageView>(Resource.Id.Photo020102);
                    holder.Multiphoto0202 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0202);
                    holder.Photo020201 = view.FindViewById<ImageView>(Resource.Id.Photo020201);
                    holder.Photo020202 = view.FindViewById<ImageView>(Resource.Id.Photo020202);
                    holder.Multiphoto0203 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0203);
                    holder.Photo020301 = view.FindViewById<ImageView>(Resource.Id.Photo020301);
                    holder.Photo020302 = view.FindViewById<ImageView>(Resource.Id.Photo020302);
                    holder.Multiphoto0301 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0301);
                    holder.Photo030101 = view.FindViewById<ImageView>(Resource.Id.Photo030101);
                    holder.Photo030102 = view.FindViewById<ImageView>(Resource.Id.Photo030102);
                    holder.Photo030103 = view.FindViewById<ImageView>(Resource.Id.Photo030103);
                    holder.Multiphoto0302 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0302);
                    holder.Photo030201 = view.FindViewById<ImageView>(Resource.Id.Photo030201);
                    holder.Photo030202 = view.FindViewById<ImageView>(Resource.Id.Photo030202);
                    holder.Photo030203 = view.FindViewById<ImageView>(Resource.Id.Photo030203);
                    holder.Multiphoto0303 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0303);
                    holder.Photo030301 = view.FindViewById<ImageView>(Resource.Id.Photo030301);
                    holder.Photo030302 = view.FindViewById<ImageView>(Resource.Id.Photo030302);
                    holder.Photo030303 = view.FindViewById<ImageView>(Resource.Id.Photo030303);
                    holder.Multiphoto0401 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0401);
                    holder.Photo040101 = view.FindViewById<ImageView>(Resource.Id.Photo040101);
                    holder.Photo040102 = view.FindViewById<ImageView>(Resource.Id.Photo040102);
                    holder.Photo040103 = view.FindViewById<ImageView>(Resource.Id.Photo040103);
                    holder.Photo040104 = view.FindViewById<ImageView>(Resource.Id.Photo040104);
                    holder.Multiphoto0402 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0402);
                    holder.Photo040201 = view.FindViewById<ImageView>(Resource.Id.Photo040201);
                    holder.Photo040202 = view.FindViewById<ImageView>(Resource.Id.Photo040202);
                    holder.Photo040203 = view.FindViewById<ImageView>(Resource.Id.Photo040203);
                    holder.Photo040204 = view.FindViewById<ImageView>(Resource.Id.Photo040204);
                    holder.Multiphoto0403 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0403);
                    holder.Photo040301 = view.FindViewById<ImageView>(Resource.Id.Photo040301);
                    holder.Photo040302 = view.FindViewById<ImageView>(Resource.Id.Photo040302);
                    holder.Photo040303 = view.FindViewById<ImageView>(Resource.Id.Photo040303);
                    holder.Photo040304 = view.FindViewById<ImageView>(Resource.Id.Photo040304);
                    holder.Multiphoto0501 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0501);
                    holder.Photo050101 = view.FindViewById<ImageView>(Resource.Id.Photo050101);
                    holder.Photo050102 = view.FindViewById<ImageView>(Resource.Id.Photo050102);
                    holder.Photo050103 = view.FindViewById<ImageView>(Resource.Id.Photo050103);
                    holder.Photo050104 = view.FindViewById<ImageView>(Resource.Id.Photo050104);
                    holder.Photo050105 = view.FindViewById<ImageView>(Resource.Id.Photo050105);
                    holder.Multiphoto0502 = view.FindViewById<LinearLayout>(Resource.Id.Multiphoto0502);
                    holder.Photo050201 = view.FindViewById<ImageView>(Resource.Id.Photo050201);
                    holder.Photo050202 = view.FindViewById<ImageView>(Resource.Id.Photo050202);
                    holder.Photo050203 = view.FindViewById<ImageView>(Resource.Id.Photo050203);
                    holder.Photo050204 = view.FindViewById<ImageView>(Resource.Id.Photo050204);
                    holder.Photo050205 = view.FindViewById<ImageView>(Resource.Id.Photo050205);

                    // buttonArea's bottom border drawable changes depending on whether similar
                    // stories exist.
                    holder.buttonArea = view.FindViewById<LinearLayout>(Resource.Id.buttonArea);
                    // The similar-stories label is only visible when the story has at least one
                    // similar story.
                    holder.similiarStories = view.FindViewById<TextView>(Resource.Id.similarStories);

                    // Stores the clicked story in a static slot for SimilarStoriesActivity, which
                    // is started for result with request code 100.
                    holder.similiarStories.Click += (sender, e) => {
                        Intent similarIntent = new Intent(context, typeof(SimilarStoriesActivity));
                        similarIntent.PutExtra("Source", "NewsFeed");
                        // Tag holds the position from the most recent bind. The story is looked up
                        // in stories at click time, so after UpdateStories replaces the list this
                        // index points into the new list.
                        int index = (int)(sender as TextView).Tag;
                        TrustFlowUserInfoDownloader.CurrentStory = stories[index];
                        // Request code 100 is also used by the friends filter button when it
                        // starts FriendCategoryActivity.
                        context.StartActivityForResult(similarIntent, 100);
                    };

                    // Checks the daily limit before any network call. If the limit lookup itself
                    // fails (Success false), the like still goes ahead.
                    holder.LikeButton.Click += async (sender, e) => {
                        // Likes use the Share action's limit, as comment and repost do. Bids check
                        // the Bid limit.
                        DailyLimitHandlerResult limit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Share);
                        if (limit.Success && limit.ActionReachLimit) {
                            // Here the limit screen is started directly. Comment, repost and bid
                            // instead pass the limit result to RedirectToDailyLimitActivity.
                            context.StartActivity(new Intent(context, typeof(ShowDailyLimitActivity)));
                            return;
                        }
                        LinearLayout button = sender as LinearLayout;
                        // The position comes from the Tag set during the last bind, not from when
                        // this handler was attached.
                        int index = (int)button.Tag;
                        // A new StoryLiker is made for each tap.
                        StoryLiker storyliker = new StoryLiker();
                        try {
                            // Likes and unlikes use the same call, just with different URLs. The
                            // local count and flag change only after the await returns without
                            // throwing. On an exception the story is left as it was and a warning
                            // is reported.
                            if (stories[index].VisitorStatus.liked) {
                                await storyliker.LikeAStory(stories[index].VisitorStatus.unlikeURL, MainActivity.authentication);
                                stories[index].NumOfLike--;
                                stories[index].VisitorStatus.liked = false;
                                // Rebinding the visible rows updates the like icon, the label
                                // colour and the like count together.
                                this.NotifyDataSetChanged();
                            } else {
                                await storyliker.LikeAStory(stories[index].VisitorStatus.likeURL, MainActivity.authentication);
                                stories[index].NumOfLike++;
                                stories[index].VisitorStatus.liked = true;
                                this.NotifyDataSetChanged();
                            }
                        } catch (Exception ex) {
                            Dictionary<string, string> Attributes = new Dictionary<string, string>
                            {
                                { "NewsFeedAdapter", "LikeAStory" }
                            };
                            // Reported as a Warning. The attribute records that the failing call
                            // was LikeAStory in this adapter.
                            Insights.Report(ex, Attributes, Insights.Severity.Warning);
                        }
                    };

                    holder.FirstUserImage.imageButton.Click += async (sender, e) => {
                        // The user number is stored under the log_out key, so it does not collide
                        // with the view's plain Tag. It is set during binding.
                        int userNumber = (int)(sender as RelativeLayout).GetTag(Resource.Id.log_out);
                        // The redirect is awaited, and nothing in the handler runs after it.
                        await TrustFlowUtility.RedirectToUserProfilePage(context, userNumber);
                    };

                    holder.OutterName.Click += async (sender, e) => {
                        // OutterName's plain Tag holds the outer user number. It is set only when
                        // the story has an outer author (see the -1 check in GetView).
                        int userNumber = (int)(sender as TextView).Tag;
                        await TrustFlowUtility.RedirectToUserProfilePage(context, userNumber);
                    };

                    // Tapping the inner card opens content according to the story kind. A post
                    // with a video opens the video URL. A post with several attachments opens the
                    // detail screen. A single attachment opens zoom, with URL, width and height
                    // joined by '&'. A post with no attachments does nothing. Listings open the
                    // marketplace item screen.
                    holder.inner.Click += (sender, e) => {
                        int index = (int)(sender as LinearLayout).Tag;
                        Story clickedStory = stories[index];

                        // Posts and listings are handled by two separate if blocks. Each tests
                        // storyType against its own pair of enums with Enum.IsDefined.
                        if (Enum.IsDefined(typeof(OneLayerStory), clickedStory.storyType) || Enum.IsDefined(typeof(TwoLayerStory), clickedStory.storyType)) {
                            // A null or empty videoAddress means the post has no video, so any
                            // attachments decide what opens.
                            if (String.IsNullOrEmpty(clickedStory.videoAddress)) {
                                if (clickedStory.attachments != null) {
                                    if (clickedStory.attachments.Length > 1) {
                                        // StoryDetailActivity receives the story through the
                                        // static CurrentStory slot, not through intent extras.
                                        TrustFlowUserInfoDownloader.CurrentStory = clickedStory;
                                        Intent StoryDetailIntent = new Intent(context, typeof(StoryDetailActivity));
                                        context.StartActivity(StoryDetailIntent);
                                    } else if (clickedStory.attachments.Length == 1) {
                                        Intent ZoomInintent = new Intent(context, typeof(ZoomInActivity));
                                        // For example, thumbnail URL u with width 640 and height
                                        // 480 becomes "u&640&480". It is passed as a one-element
                                        // string array under URL.
                                        string[] picture = { clickedStory.attachments[0].thumbnailURL + "&" + clickedStory.attachments[0].thumbnailWidth + "&" + clickedStory.attachments[0].thumbnailHeight };
                                        ZoomInintent.PutExtra("URL", picture);
                                        context.StartActivity(ZoomInintent);
                                    }
                                }
                            } else {
                                // ActionView with the parsed video URI lets the system choose an
                                // app that can open it.
                                Intent videoIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(clickedStory.videoAddress));
                                context.StartActivity(videoIntent);
                            }
                        }

                        if (Enum.IsDefined(typeof(OneLayerProvide), clickedStory.storyType) || Enum.IsDefined(typeof(TwoLayerProvide), clickedStory.storyType)) {
                            Intent itemIntent = new Intent(context, typeof(MarketplaceItemActivity));
                            // The listing is opened by its encoded id, and fbreferrer is passed
                            // along unchanged.
                            itemIntent.PutExtra("EncodedListingID", clickedStory.provideStoryResult.EncodedListingID);
                            itemIntent.PutExtra("fbreferrer", clickedStory.provideStoryResult.fbreferrer);
                            context.StartActivity(itemIntent);
                        }
                    };

                    holder.UserImage.imageButton.Click += async (sender, e) => {
                        // Same lookup as the outer avatar, but it uses the inner author's number
                        // stored under the log_out key.
                        int userNumber = (int)(sender as RelativeLayout).GetTag(Resource.Id.log_out);
                        await TrustFlowUtility.RedirectToUserProfilePage(context, userNumber);
                    };

                    holder.Name.Click += async (sender, e) => {
                        // Name's plain Tag holds the inner author's user number, set on every
                        // bind.
                        int userNumber = (int)(sender as TextView).Tag;
                        await TrustFlowUtility.RedirectToUserProfilePage(context, userNumber);
                    };

                    // Auctions check the Bid daily limit and then place a bid at NextBid. Plain
                    // listings are bought at ProductPrice without a limit check. The progress
                    // dialog is dismissed only after the server call returns.
                    holder.PurchaseButton.Click += async (sender, e) => {
                        Button PCButton = sender as Button;
                        // Position from the last bind. The story and its listing result are read
                        // at click time.
                        int index = (int)PCButton.Tag;
                        Story clickedStory = stories[index];
                        providingStoryResult result = clickedStory.provideStoryResult;
                        // The dialog is built before the auction branch, so the limit path must
                        // dismiss it too, and it does so before redirecting.
                        ProgressDialog progress = Utilities.BuildProgressDialog(context, Android.App.Application.Context.Resources.GetString(Resource.String.pleasewait));

                        if (result.isAuction) {
                            DailyLimitHandlerResult limit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Bid);
                            if (limit.Success && limit.ActionReachLimit) {
                                progress.Dismiss();
                                // The last argument selects which limit screen to show. It is 3
                                // here for bids and 0 for share, comment and repost.
                                TrustFlowUtility.RedirectToDailyLimitActivity(context, limit, 3);
                                return;
                            }
                            // The bid amount is the listing's NextBid. The auction id and
                            // fbreferrer travel with the encoded listing id.
                            MarketPlaceItemHandlerResult bidResult = await WebDataRequest.BidItem(result.EncodedListingID, result.NextBid.ToString(), result.auctionID, result.fbreferrer);
                            progress.Dismiss();
                            // The button and listing result are passed to the result handler. The
                            // trailing false is the same value the purchase handler gets.
                            TrustFlowUtility.HandleBidActionResult(bidResult, context, PCButton, result, false);
                        } else {
                            // The purchase sends ProductPrice and the listing version, while the
                            // row itself displays ProposedPricePostRebate.
                            MarketPlaceItemHandlerResult purchaseResult = await WebDataRequest.PurchaseItem(result.EncodedListingID, result.ProductPrice, result.ListingVersionID, result.fbreferrer);
                            progress.Dismiss();
                            TrustFlowUtility.HandlePurchaseActionResult(purchaseResult, context, false);
                        }
                    };

                    // Comment screen opened from the comment button. The tap on the comment count
                    // below does the same thing. Both are gated by the Share daily limit.
                    holder.CommentButton.Click += async (sender, e) => {
                        DailyLimitHandlerResult limit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Share);
                        if (limit.Success && limit.ActionReachLimit) {
                            TrustFlowUtility.RedirectToDailyLimitActivity(context, limit, 0);
                            return;
                        }
                        Intent intentComment = new Intent(context, typeof(CommentActivity));
                        // The position is read after the limit await, from the Tag as it is at
                        // that moment.
                        int index = (int)(sender as LinearLayout).Tag;
                        Story clickedStory = stories[index];
                        // CurrentStory is a static slot shared by several screens, so each click
                        // that opens one of them overwrites it.
                        TrustFlowUserInfoDownloader.CurrentStory = clickedStory;

                        intentComment.PutExtra("CommentURL", clickedStory.VisitorStatus.commentURL);
                        intentComment.PutExtra("CommentListURL", clickedStory.commentListURL);
                        // canComment and both counts are sent as strings, so the comment screen
                        // gets, for example, "True" and "12".
                        intentComment.PutExtra("CanComment", clickedStory.VisitorStatus.canComment.ToString());
                        intentComment.PutExtra("LikeListURL", clickedStory.likeListURL);
                        intentComment.PutExtra("NumOfLike", clickedStory.NumOfLike.ToString());
                        intentComment.PutExtra("NumOfComment", clickedStory.NumOfComment.ToString());
                        // "1" is passed as CommentObject, and the like-list screen gets the same
                        // value as Object.
                        intentComment.PutExtra("CommentObject", "1");
                        context.StartActivity(intentComment);
                    };

                    holder.CommentNum.Click += async (sender, e) => {
                        // Same steps and extras as the comment button above. Any change to one of
                        // these two handlers has to be made in the other as well.
                        DailyLimitHandlerResult limit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Share);
                        if (limit.Success && limit.ActionReachLimit) {
                            TrustFlowUtility.RedirectToDailyLimitActivity(context, limit, 0);
                            return;
                        }
                        Intent intentComment = new Intent(context, typeof(CommentActivity));
                        int index = (int)(sender as TextView).Tag;
                        Story clickedStory = stories[index];
                        TrustFlowUserInfoDownloader.CurrentStory = clickedStory;

                        intentComment.PutExtra("CommentURL", clickedStory.VisitorStatus.commentURL);
                        intentComment.PutExtra("CommentListURL", clickedStory.commentListURL);
                        intentComment.PutExtra("CanComment", clickedStory.VisitorStatus.canComment.ToString());
                        intentComment.PutExtra("LikeListURL", clickedStory.likeListURL);
                        intentComment.PutExtra("NumOfLike", clickedStory.NumOfLike.ToString());
                        intentComment.PutExtra("NumOfComment", clickedStory.NumOfComment.ToString());
                        intentComment.PutExtra("CommentObject", "1");
                        context.StartActivity(intentComment);
                    };

                    holder.LikeNum.Click += (sender, e) => {
                        // Unlike the comment paths, opening the like list does not check a daily
                        // limit.
                        Intent likeListIntent = new Intent(context, typeof(LikeListActivity));
                        int index = (int)(sender as TextView).Tag;
                        Story clickedStory = stories[index];

                        // There is no like list to open when there are no likes, so the tap is
                        // ignored.
                        if (clickedStory.NumOfLike > 0) {
                            TrustFlowUserInfoDownloader.CurrentStory = clickedStory;
                            // Object carries the same "1" that the comment screen receives as
                            // CommentObject.
                            likeListIntent.PutExtra("Object", "1");
                            likeListIntent.PutExtra("LikeListURL", clickedStory.likeListURL);
                            context.StartActivity(likeListIntent);
                        }
                    };

                    // For posts with no attachments, the author's profile image stands in as the
                    // repost image, and the user number goes with it. Listings always use their
                    // first photo.
                    holder.ShareButton.Click += async (sender, e) => {
                        DailyLimitHandlerResult limit = await WebDataRequest.GetDailyLimit(RateLimitingActionType.Share);
                        if (limit.Success && limit.ActionReachLimit) {
                            TrustFlowUtility.RedirectToDailyLimitActivity(context, limit, 0);
                            return;
                        }
                        // Position from the last bind, read after the limit await.
                        int index = (int)(sender as LinearLayout).Tag;
                        Story clickedStory = stories[index];

                        Intent intentRepost = new Intent(context, typeof(RepostActivity));

                        if (Enum.IsDefined(typeof(TwoLayerStory), clickedStory.storyType) || Enum.IsDefined(typeof(OneLayerStory), clickedStory.storyType)) {
                            // Post reposts use the generic story string as their category.
                            // Listings below use the product name instead.
                            intentRepost.PutExtra("StoryCategory", context.Resources.GetString(Resource.String.story));
                            intentRepost.PutExtra("StoryUserName", clickedStory.UserName);
                            intentRepost.PutExtra("StoryPostText", clickedStory.PostText);
                            // An empty attachments array is treated the same as null, so the
                            // profile photo is used.
                            if (clickedStory.attachments == null || clickedStory.attachments.Length == 0) {
                                intentRepost.PutExtra("StoryImage", clickedStory.UserImage);
                                intentRepost.PutExtra("isProfilePhoto", true);
                                // StoryUserNumber is sent only in this profile-photo case.
                                intentRepost.PutExtra("StoryUserNumber", clickedStory.UserNumber);
                            } else {
                                // Only the first attachment's thumbnail goes to the repost screen,
                                // however many photos the post has.
                                intentRepost.PutExtra("StoryImage", clickedStory.attachments[0].thumbnailURL);
                                intentRepost.PutExtra("isProfilePhoto", false);
                            }
                        } else {
                            intentRepost.PutExtra("isProfilePhoto", false);
                            // Assumes a listing has at least one photo.
                            intentRepost.PutExtra("StoryImage", clickedStory.provideStoryResult.photos[0].ImageUrl);
                            intentRepost.PutExtra("StoryCategory", clickedStory.provideStoryResult.ProductName);
                            intentRepost.PutExtra("StoryPostText", clickedStory.provideStoryResult.ListingDescription);
                            // For listings, the listing's author name and description replace the
                            // post's user name and text.
                            intentRepost.PutExtra("StoryUserName", clickedStory.provideStoryResult.AuthorName);
                        }
                        // Both kinds take RepostURL from VisitorStatus.
                        intentRepost.PutExtra("RepostURL", clickedStory.VisitorStatus.repostURL);

                        context.StartActivity(intentRepost);
                    };
                }
                // The holder travels with the view so that a recycled view skips all the
                // FindViewById work above.
                view.Tag = holder;
            } else {
                // Reuses the holder made when this view was inflated. The static holder field now
                // points at it.
                holder = (StoryViewHolder)view.Tag;
            }

            if (viewType == TYPE_ONG) {
                // Row 0 is bound from its own Story, whose UserFilterResult has to be set for this
                // call.
                ONGBinding(holder, story);
            } else {
                // -1 marks a story with no outer author. The outer tags keep whatever an earlier
                // bind left in them.
                if (story.OutterUserNumber != -1) {
                    holder.FirstUserImage.imageButton.SetTag(Resource.Id.log_out, story.OutterUserNumber);
                    holder.OutterName.Tag = story.OutterUserNumber;
                }
                // The inner author's number is written on every bind, so the avatar and name
                // always open the shown author.
                holder.UserImage.imageButton.SetTag(Resource.Id.log_out, story.UserNumber);
                holder.Name.Tag = story.UserNumber;
                // Each clickable part gets the current position on every bind. Its handler was
                // attached once, when the view was inflated, and reads this value when clicked.
                holder.ShareButton.Tag = position;
                holder.CommentButton.Tag = position;
                holder.LikeButton.Tag = position;
                holder.CommentNum.Tag = position;
                holder.LikeNum.Tag = position;
                holder.inner.Tag = position;
                holder.PurchaseButton.Tag = position;
                holder.similiarStories.Tag = position;
                // Multiphoto0101 is tagged with the position as well, but no click handler is
                // attached to it in this class.
                holder.Multiphoto0101.Tag = position;

                // Listings and posts share one layout. Only one of storyLayout or provideLayout is
                // shown. Two-layer kinds also show the outer header and inset the inner card by
                // 25/20 px, so it sits inside the repost.
                if (Enum.IsDefined(typeof(OneLayerProvide), story.storyType) || Enum.IsDefined(typeof(TwoLayerProvide), story.storyType)) {
                    view.FindViewById<RelativeLayout>(Resource.Id.storyLayout).Visibility = ViewStates.Gone;
                    view.FindViewById<RelativeLayout>(Resource.Id.provideLayout).Visibility = ViewStates.Visible;
                    if (!Enum.IsDefined(typeof(TwoLayerProvide), story.storyType)) {
                        // Single-layer rows reset the margins and background. A recycled view may
                        // carry the inset from a two-layer row.
                        view.FindViewById<RelativeLayout>(Resource.Id.outterLayout).Visibility = ViewStates.Gone;
                        LinearLayout.LayoutParams innerLayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                        innerLayout.SetMargins(0, 0, 0, 0);
                        holder.inner.LayoutParameters = innerLayout;
                        holder.inner.SetBackgroundResource(Resource.Color.story_background);
                    } else {
                        view.FindViewById<RelativeLayout>(Resource.Id.outterLayout).Visibility = ViewStates.Visible;
                        LinearLayout.LayoutParams innerLayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                        innerLayout.SetMargins(25, 20, 25, 20);
                        // The two-layer listing gets the inner_background colour. No border
                        // drawable is set on this path, unlike the two-layer post path below.
                        holder.inner.SetBackgroundColor(context.Resources.GetColor(Resource.Color.inner_background));
                        holder.inner.LayoutParameters = innerLayout;
                        Paint borderPaint = new ShapeDrawable(new RectShape()).Paint;
                        borderPaint.Color = context.Resources.GetColor(Resource.Color.border_gray);
                        borderPaint.SetStyle(Paint.Style.Stroke);
                        borderPaint.StrokeWidth = 5f;
                    }
                    // Listing content is bound after the layout reset, so visibility and margins
                    // already match this row.
                    dataBindingforProviding(holder, story);
                } else {
                    view.FindViewById<RelativeLayout>(Resource.Id.storyLayout).Visibility = ViewStates.Visible;
                    view.FindViewById<RelativeLayout>(Resource.Id.provideLayout).Visibility = ViewStates.Gone;
                    // Same reset for posts, so a recycled view does not keep the two-layer border
                    // and inset.
                    if (!Enum.IsDefined(typeof(TwoLayerStory), story.storyType)) {
                        view.FindViewById<RelativeLayout>(Resource.Id.outterLayout).Visibility = ViewStates.Gone;
                        LinearLayout.LayoutParams innerLayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                        innerLayout.SetMargins(0, 0, 0, 0);
                        holder.inner.LayoutParameters = innerLayout;
                        // SetBackgroundResource replaces any border drawable a recycled two-layer
                        // row left behind.
                        holder.inner.SetBackgroundResource(Resource.Color.story_background);
                    } else {
                        view.FindViewById<RelativeLayout>(Resource.Id.outterLayout).Visibility = ViewStates.Visible;
                        LinearLayout.LayoutParams innerLayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                        innerLayout.SetMargins(25, 20, 25, 20);
                        holder.inner.LayoutParameters = innerLayout;
                        holder.inner.SetBackgroundColor(context.Resources.GetColor(Resource.Color.inner_background));
                        ShapeDrawable border = new ShapeDrawable(new RectShape());
                        Paint borderPaint = border.Paint;
                        borderPaint.Color = context.Resources.GetColor(Resource.Color.border_gray);
                        borderPaint.SetStyle(Paint.Style.Stroke);
                        borderPaint.StrokeWidth = 5f;
                        // The grey border drawable replaces the background colour that was set
                        // just above.
                        holder.inner.SetBackgroundDrawable(border);
                    }
                    // dataBinding is async void but its body contains no await, so it finishes
                    // before GetView returns the view.
                    dataBinding(holder, story);
                }
            }
            // The same view is returned whether it was inflated or recycled.
            return view;
        }

        #region for update feeds
        /// <summary>
        /// Reloads the first 100 stories from offset 0 and replaces the list reference. On a
        /// WebException the failure is logged, but the success metric is still recorded afterwards
        /// and the old list stays, because result.success is false.
        /// </summary>
        private async void UpdateStories(StoryViewHolder holder) {

            // The spinner cannot be cancelled, so it blocks back presses until the Dismiss at the
            // end of the method.
            ProgressDialog progress = new ProgressDialog(context);
            progress.Indeterminate = true;
            progress.SetProgressStyle(ProgressDialogStyle.Spinner);
            progress.SetMessage("Switching filter...");
            progress.SetCancelable(false);
            progress.Show();

            // Local clock time. Only the difference between start and end matters for the
            // performance metric.
            DateTime startTime = DateTime.Now;

            // Reads UserNumber from the MyApp preferences file, with 0 when the key is missing.
            // That number goes into both performance reports.
            int visitorUserNumber = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetInt("UserNumber", 0);

            // A default result is created first, so result.success can still be read when getFeed
            // throws a WebException.
            FanFeedStoryListHandlerResult result = new FanFeedStoryListHandlerResult();
            try {
                // The remaining arguments are fixed values, and authentication comes from
                // MainActivity's static field.
                result = await new NewsFeedUpdater().getFeed(100, 0, false, 0, MainActivity.authentication);
            } catch (WebException ex) {
                // Only WebException is caught here. Exceptions of other types are not handled in
                // this method.
                Log.Debug(TAG, ex.Message);
                StatsTracker.TrackAppPerformance(visitorUserNumber, StatsTracker.LoadingActivityType.MobileNewsFeedLoadFailure, startTime, DateTime.Now);
            }

            StatsTracker.TrackAppPerformance(visitorUserNumber, StatsTracker.LoadingActivityType.MobileNewsFeedLoadSuccess, startTime, DateTime.Now);

            if (result.success) {
                // Copies the summaries into a new list before they are converted.
                List<FanFeedStorySummary> Currentstories = new List<FanFeedStorySummary>(result.stories);

                Dictionary<long, FanFeedStoryVisitorStatus> storyVisitorStatuses = result.visitorStatuses;

                // ConvertNewsFeedData returns a new list, so this assignment replaces the
                // adapter's list instead of editing it.
                stories = NewsFeedUtilities.ConvertNewsFeedData(Currentstories, storyVisitorStatuses);
				// The list is reversed only when the server sorted it Newer. This happens before
				// the filter row is inserted, so the filter row is never moved.
				if (result.storySortDirectionValue == ListSortDirection.Newer)
					stories.Reverse ();
            
                // Stored in a static field on NewsFeedActivity, so later requests for older
                // stories start from this reload.
                NewsFeedActivity.olderStoryURL = result.olderStoryURL;

                // A fresh Story that carries only the filter and watch data becomes row 0 again.
                Story ong = new Story ();
                ong.UserFilterResult = result.UserFilterResult;
                ong.ONGResult = result.ONGResult;
                stories.Insert (0, ong);

                // Redraws every visible row from the new list, including the rebuilt filter row.
                this.NotifyDataSetChanged();
            }
            // The progress dialog is dismissed on both the success path and the failure path.
            progress.Dismiss();
        }
        /// <summary>
        /// Wires the three filter buttons on the filter row. Friends opens category selection for
        /// result (code 100). Fans and influencers each save a single exclusive choice on the
        /// server and then reload the feed.
        /// </summary>
        private void HandleFeedsFilterClickAction(StoryViewHolder holder){  
            // Handlers are attached once per inflated filter-row view. They reach the filter data
            // through stories[0], not through the holder.
            holder.filter_friends.Click += (sender, e) => {
                Intent intent = new Intent(context, typeof(FriendCategoryActivity));

                // SelectedGroups is sent as an array extra, so the category screen receives a
                // snapshot, not the list itself.
                intent.PutExtra("SELECTED", stories[0].UserFilterResult.SelectedGroups.ToArray());
                // ACTION carries the enum's integer value, which tells FriendCategoryActivity
                // which flow started it.
                intent.PutExtra("ACTION", (int)FragmentAction.GROUP_FICATEGORY_FEEDSFILTER);

                // Same request code, 100, as the similar-stories launch.
                context.StartActivityForResult(intent, 100);
            };
            holder.filter_fans.Click += async (sender, e) => {
				// The local flags change before the server call, so the next bind already
				// highlights the chosen button.
				stories [0].UserFilterResult.FriendsShown = false;
				stories [0].UserFilterResult.FansShown = true;
				stories [0].UserFilterResult.InfluencersShown = false;
				// The server call is awaited before the reload. If it throws, UpdateStories is not
				// reached, but the local flags already show fans as chosen.
				await new UserInfoGetter ().FeedFiltersHandler (false,true,false, stories [0].UserFilterResult.SelectedGroups, MainActivity.authentication);
				// Not awaited, because UpdateStories is async void. Control returns here at its
				// first await.
				UpdateStories (holder);
				// UpdateStories returns at its first await, so this redraw uses the old list with
				// the new flags. The reload replaces the list later.
				NotifyDataSetChanged ();
            };

            holder.filter_influencers.Click += async (sender, e) => {
				// Same steps as the fans button, with influencers chosen.
				stories [0].UserFilterResult.FriendsShown = false;
				stories [0].UserFilterResult.FansShown = false;
				stories [0].UserFilterResult.InfluencersShown = true;
				await new UserInfoGetter ().FeedFiltersHandler (false,false,true, stories [0].UserFilterResult.SelectedGroups, MainActivity.authentication);
				// There is no NotifyDataSetChanged after this call. The highlight changes when
				// UpdateStories redraws on success, or when row 0 is next bound.
				UpdateStories(holder);
            };
        }

            #endregion

        /// <summary>
        /// Loads a circular image off the UI thread. If no bitmap comes back, it falls back to a
        /// default picture chosen by gender: "Female", "Male", or a third default for anything
        /// else.
        /// </summary>
        public class NewfeedImageButtonLoader : AsyncTask {
            /// <summary>
            /// The target view is public, so the caller can read it after starting the task.
            /// </summary>
            public ImageButton v;
            private string path;
            private string gender;
            private Bitmap bm;
            public NewfeedImageButtonLoader(ImageButton v, string path, string gender) {
                this.v = v;
                this.path = path;
                this.gender = gender;
            }
            /// <summary>
            /// Runs on a worker thread. The bitmap is kept in the bm field for OnPostExecute, and
            /// the returned true is never read.
            /// </summary>
            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params) {
                bm = ImageAssetManager.GetCircle(path);
                return true;
            }

            /// <summary>
            /// Runs on the UI thread once DoInBackground finishes, so it can set the image
            /// directly.
            /// </summary>
            protected override void OnPostExecute(Java.Lang.Object result) {
                if (bm != null && v !=null) {
                    v.SetImageBitmap(bm);
                }else {
                    // Gender is compared exactly, so "female" in lower case gets the third default
                    // image.
                    if(gender == "Female")
                        v.SetImageResource(Resource.Drawable.drawable_default_female_05);
                    else if(gender == "Male")
                        v.SetImageResource(Resource.Drawable.drawable_default_male_06);
                    else
                        v.SetImageResource(Resource.Drawable.drawable_default_illuminati_09);
                }

            }
        }

        /// <summary>
        /// Binds the filter row. The friends label switches to the category wording unless every
        /// group is selected. Exactly one button is highlighted, checked in the order friends,
        /// fans, influencers. Influencers is the fallback when neither of the others is shown.
        /// </summary>
        public void ONGBinding(StoryViewHolder holder, Story story) {
            // Equal counts are treated as every group being selected. The group contents are never
            // compared.
            if (story.UserFilterResult.SelectedGroups.Count == story.UserFilterResult.listOfGroup.Count) {
                holder.filter_friends.Text = context.GetString(Resource.String.filterfriends);
            } else {
                holder.filter_friends.Text = context.GetString(Resource.String.filterfriendscategory);
            }

            if (story.UserFilterResult.FriendsShown) {
                // The chosen button gets the press background and white text, and the other two
                // get unpress and dim gray text.
                holder.filter_friends.SetBackgroundResource(Resource.Drawable.press);
                holder.filter_fans.SetBackgroundResource(Resource.Drawable.unpress);
                holder.filter_influencers.SetBackgroundResource(Resource.Drawable.unpress);
                holder.filter_friends.SetTextColor(context.Resources.GetColor(Resource.Color.white));
                holder.filter_fans.SetTextColor(context.Resources.GetColor(Resource.Color.dim_gray));
                holder.filter_influencers.SetTextColor(context.Resources.GetColor(Resource.Color.dim_gray));
            } else if (story.UserFilterResult.FansShown) {
                holder.filter_friends.SetBackgroundResource(Resource.Drawable.unpress);
                holder.filter_fans.SetBackgroundResource(Resource.Drawable.press);
                holder.filter_influencers.SetBackgroundResource(Resource.Drawable.unpress);
                holder.filter_friends.SetTextColor(context.Resources.GetColor(Resource.Color.dim_gray));
                holder.filter_fans.SetTextColor(context.Resources.GetColor(Resource.Color.white));
                holder.filter_influencers.SetTextColor(context.Resources.GetColor(Resource.Color.dim_gray));
            } else {
                holder.filter_friends.SetBackgroundResource(Resource.Drawable.unpress);
                holder.filter_fans.SetBackgroundResource(Resource.Drawable.unpress);
                holder.filter_influencers.SetBackgroundResource(Resource.Drawable.press);
                holder.filter_friends.SetTextColor(context.Resources.GetColor(Resource.Color.dim_gray));
                holder.filter_fans.SetTextColor(context.Resources.GetColor(Resource.Color.dim_gray));
                holder.filter_influencers.SetTextColor(context.Resources.GetColor(Resource.Color.white));
            }
        }

        /// <summary>
        /// Binds a sponsored listing row. The author header, trust rings and relative times match
        /// the post binding. The photo is always the listing's first photo, scaled to the list
        /// width.
        /// </summary>
        public void dataBindingforProviding(StoryViewHolder holder, Story story) {
            // A null list and an empty list are treated the same: the label is hidden and the dark
            // bottom border is used.
            if (story.similarStories != null && story.similarStories.Count != 0) {
                holder.similiarStories.Visibility = ViewStates.Visible;
                // For example, a count of 3 shows "3 " followed by the similarstoriestitle string.
                holder.similiarStories.Text = story.similarStories.Count + " " + context.GetString(Resource.String.similarstoriestitle);
                holder.buttonArea.SetBackgroundResource(Resource.Drawable.grey_border_bottom);
            } else {
                holder.similiarStories.Visibility = ViewStates.Gone;
                holder.buttonArea.SetBackgroundResource(Resource.Drawable.grey_border_bottom_dark);
            }

            if (!String.IsNullOrEmpty(story.OutterUserName)) {
                holder.OutterName.Visibility = ViewStates.Visible;      
                // Only the first action text is shown after the bold name. An empty array shows
                // the name alone.
                if (story.OutterActionText.Length != 0) {
                    // Html.FromHtml turns the b tag into a bold span covering only the name.
                    holder.OutterName.TextFormatted = Html.FromHtml("<b>" + story.OutterUserName + "</b>" + story.OutterActionText[0]);
                } else {
                    holder.OutterName.TextFormatted = Html.FromHtml("<b>" + story.OutterUserName + "</b>");
                }
            }else {
                holder.OutterName.Visibility = ViewStates.Gone;
            }

            if (story.ActionText.Length != 0) {
                // ActionText is read through Length, so it has to be non-null in this method.
                holder.Name.TextFormatted = Html.FromHtml("<b>" + story.UserName + "</b>" + story.ActionText[0]);
            } else {
                holder.Name.TextFormatted = Html.FromHtml("<b>" + story.UserName + "</b>");
            }

            if (Enum.IsDefined(typeof(TwoLayerStory), story.storyType) && story.OutterUserInformation != null) {
                // The four outer-author views are first made Visible. The two percentage checks
                // below may then set the ring or the bar back to Invisible.
                holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Visible;
                holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                holder.FirstUserImage.imgUserProfile.Visibility = ViewStates.Visible;
                holder.FirstUserImage.imgPowerUserLevel.Visibility = ViewStates.Visible;


                // A percentage of 0 hides the ring but keeps its space (Invisible), so the avatar
                // layout does not shift.
                if (story.OutterUserInformation.TrustLoopPercentage != 0) {
                    holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Visible;
                    // The percentage is cast to float for SetPercent. A value such as 42 is passed
                    // as 42.0.
                    holder.FirstUserImage.ringProgressView.SetPercent((float)story.OutterUserInformation.TrustLoopPercentage);
                } else {
                    holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Invisible;
                }

                if (story.OutterUserInformation.TrustBarPercentage != 0) {
                    holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                    holder.FirstUserImage.trustBuiltProgressBar.SetProgress((float)story.OutterUserInformation.TrustBarPercentage);
                } else {
                    holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
                }

                    // The image URL is cached in the view's Tag. The download is restarted only
                    // when the URL changes, and any earlier pending download is cancelled so a
                    // late result cannot overwrite the new image. Key 50 selects one entry of
                    // profilePhotos.
                    string oldUserImage = (string)holder.FirstUserImage.imgUserProfile.Tag;
                    string newUserImage = story.OutterUserInformation.profilePhotos[50];
                    // IsNullOrEmpty catches a view that has never been bound, whose Tag is still
                    // null.
                    if (String.IsNullOrEmpty(oldUserImage) || oldUserImage != newUserImage) {
                        if (holder.FirstUserImage.changeDefinedUserImageTask != null) {
                            // Cancel(true) asks the pending task to stop and allows its thread to
                            // be interrupted if it is already running.
                            holder.FirstUserImage.changeDefinedUserImageTask.Cancel(true);
                        }
						holder.FirstUserImage.changeDefinedUserImageTask = new ChangeDefinedUserImageTask (newUserImage, holder.FirstUserImage.imgUserProfile);	
                        holder.FirstUserImage.changeDefinedUserImageTask.Execute();
                        // The Tag is updated right after the download starts, so the next bind
                        // with the same URL skips it.
                        holder.FirstUserImage.imgUserProfile.Tag = newUserImage;
                    }

                // SetPowerLevel sets the level badge from the outer author's powerLevel.
                TrustFlowUserImageUtility.SetPowerLevel(holder.FirstUserImage.imgPowerUserLevel, story.OutterUserInformation.powerLevel);
            } else {
                // Gone removes the outer-author views from the layout. A zero percentage above
                // only makes its view Invisible.
                holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Gone;
                holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Gone;
                holder.FirstUserImage.imgUserProfile.Visibility = ViewStates.Gone;
                holder.FirstUserImage.imgPowerUserLevel.Visibility = ViewStates.Gone;
            }
            // The inner author gets the same ring, bar, cached-photo and power-level handling as
            // the outer author.
            if (story.UserInformation != null)  {
                if (story.UserInformation.TrustLoopPercentage != 0) {
                    holder.UserImage.ringProgressView.Visibility = ViewStates.Visible;
                    holder.UserImage.ringProgressView.SetPercent((float)story.UserInformation.TrustLoopPercentage);
                } else {
                    holder.UserImage.ringProgressView.Visibility = ViewStates.Invisible;
                }

                if (story.UserInformation.TrustBarPercentage != 0) {
                    holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                    holder.UserImage.trustBuiltProgressBar.SetProgress((float)story.UserInformation.TrustBarPercentage);
                } else {
                    holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
                }

                    string oldUserImage = (string)holder.UserImage.imgUserProfile.Tag;
                    // The same key, 50, picks the inner author's photo.
                    string newUserImage = story.UserInformation.profilePhotos[50];
                    if (String.IsNullOrEmpty(oldUserImage) || oldUserImage != newUserImage) {
                        if (holder.UserImage.changeDefinedUserImageTask != null) {
                            holder.UserImage.changeDefinedUserImageTask.Cancel(true);
                        }
						holder.UserImage.changeDefinedUserImageTask = new ChangeDefinedUserImageTask (newUserImage, holder.UserImage.imgUserProfile);	
                        holder.UserImage.changeDefinedUserImageTask.Execute();
                        holder.UserImage.imgUserProfile.Tag = newUserImage;
                    }

                TrustFlowUserImageUtility.SetPowerLevel(holder.UserImage.imgPowerUserLevel, story.UserInformation.powerLevel);
            } else {
                // Without UserInformation, all four inner avatar views are removed from the
                // layout.
                holder.UserImage.ringProgressView.Visibility = ViewStates.Gone;
                holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Gone;
                holder.UserImage.imgUserProfile.Visibility = ViewStates.Gone;
                holder.UserImage.imgPowerUserLevel.Visibility = ViewStates.Gone;
            }

            if (!String.IsNullOrEmpty(story.OutterPostText)) {
                holder.OutterPostText.Visibility = ViewStates.Visible;
                // The outer author's text is shown as plain text, not run through Html.FromHtml.
                holder.OutterPostText.Text = story.OutterPostText;
            } else {
                holder.OutterPostText.Visibility = ViewStates.Gone;
            }

            if (!String.IsNullOrEmpty(story.PostText)) {
                holder.StatusPost.Visibility = ViewStates.Visible;
                // For posts with a video, the %LINKSTART%, %LINKEND% and %LINEBREAK% markers are
                // removed from the text. Other posts show the text as it is.
                if (story.videoAddress.Equals ("")) {
                    // videoAddress must be non-null here, because Equals is called on it.
                    holder.StatusPost.Text = story.PostText;
                } else {
                    // For example, "See %LINKSTART%this%LINKEND%" becomes "See this".
                    holder.StatusPost.Text = Regex.Replace (story.PostText, "%(LINKSTART|LINKEND|LINEBREAK)%","");
                }
            } else {
                holder.StatusPost.Visibility = ViewStates.Gone;
            }

            // A default DateTime means there is no outer post, so the outer time label is left as
            // it was.
            DateTime MinTime = new DateTime();
            if (!MinTime.Equals(story.OutterPostTime)) {
                // Relative time, using the count of the larger unit. Both times are UTC. Examples:
                // 90 s gives one minute, 5 h 40 m gives 5 hours, 20 days gives 20/7 = 2 weeks, 45
                // days gives one month, 100 days gives 100/30 = 3 months, 800 days gives 2 years.
                // Weeks run from 7 to 29 days, and months from 30 to 364 days.
                TimeSpan OutterElasedTime = DateTime.UtcNow - story.OutterPostTime;
                // A time in the future gives a negative span, which also falls into the just-now
                // case.
                if (OutterElasedTime.TotalMinutes < 1) {
                    holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedjustnow);
                } else if (OutterElasedTime.TotalMinutes >= 1 && OutterElasedTime.TotalHours < 1) {
                    // Exactly one minute up to under two minutes uses the singular string. The int
                    // cast truncates, so 59.9 minutes shows 59.
                    if (OutterElasedTime.TotalMinutes < 2)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneminutesago);
                    else
                        holder.OutterPostTime.Text = (int)OutterElasedTime.TotalMinutes + " " + context.Resources.GetString(Resource.String.newsfeedminutesago);
                } else if (OutterElasedTime.TotalHours >= 1 && OutterElasedTime.TotalHours < 24) {
                    // From 1 to under 24 hours. 23.9 hours shows 23.
                    if (OutterElasedTime.TotalHours < 2)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedonehoursago);
                    else
                        holder.OutterPostTime.Text = (int)OutterElasedTime.TotalHours + " " + context.Resources.GetString(Resource.String.newsfeedhoursago);
                } else if (OutterElasedTime.TotalDays >= 1.0 && OutterElasedTime.TotalDays < 7) {
                    // From 1 to under 7 days. 6.5 days shows 6.
                    if (OutterElasedTime.TotalDays < 2)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedonedaysago);
                    else
                        holder.OutterPostTime.Text = (int)OutterElasedTime.TotalDays + " " + context.Resources.GetString(Resource.String.newsfeeddaysago);
                } else if (OutterElasedTime.TotalDays >= 7 && OutterElasedTime.TotalDays < 30)  // not 4 weeks
                {
                    // From 7 to under 14 days shows one week. 29 days gives 29 / 7 = 4 weeks in
                    // integer division.
                    if (OutterElasedTime.TotalDays < 14)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneweeksago);
                    else
                        holder.OutterPostTime.Text = ((int)OutterElasedTime.TotalDays / 7) + " " + context.Resources.GetString(Resource.String.newsfeedweeksago);
                } // not 12 months
                else if (OutterElasedTime.TotalDays >= 30 && OutterElasedTime.TotalDays < 365)  // roughly one month
                {
                    // From 30 to under 60 days shows one month. 359 days gives 359 / 30 = 11
                    // months.
                    if (OutterElasedTime.TotalDays < 60)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedonemonthsago);
                    else
                        holder.OutterPostTime.Text = ((int)OutterElasedTime.TotalDays / 30) + " " + context.Resources.GetString(Resource.String.newsfeedmonthsago);
                } else if (OutterElasedTime.TotalDays >= 365) {
                    // 729 days still shows one year. 1100 days gives 1100 / 365 = 3 years.
                    if (OutterElasedTime.TotalDays < 730)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneyearsago);
                    else
                        holder.OutterPostTime.Text = ((int)OutterElasedTime.TotalDays / 365) + " " + context.Resources.GetString(Resource.String.newsfeedyearsago);
                }
            }

            // Same buckets as above, applied to the post's own time.
            TimeSpan ElapsTime = DateTime.UtcNow - story.PostTime;
            // PostTime has no default-value check like the outer time. A default PostTime gives a
            // span of many centuries and falls into the years case.
            if (ElapsTime.TotalMinutes < 1) {
                holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedjustnow);
            } else if (ElapsTime.TotalMinutes >= 1 && ElapsTime.TotalHours < 1) {
                if (ElapsTime.TotalMinutes < 2)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneminutesago);
                else
                    holder.PostTime.Text = (int)ElapsTime.TotalMinutes + " " + context.Resources.GetString(Resource.String.newsfeedminutesago);
            } else if (ElapsTime.TotalHours >= 1 && ElapsTime.TotalHours < 24) {
                if (ElapsTime.TotalHours < 2)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedonehoursago);
                else
                    holder.PostTime.Text = (int)ElapsTime.TotalHours + " " + context.Resources.GetString(Resource.String.newsfeedhoursago);
            } else if (ElapsTime.TotalDays >= 1.0 && ElapsTime.TotalDays < 7) {
                if (ElapsTime.TotalDays < 2)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedonedaysago);
                else
                    holder.PostTime.Text = (int)ElapsTime.TotalDays + " " + context.Resources.GetString(Resource.String.newsfeeddaysago);
            } else if (ElapsTime.TotalDays >= 7 && ElapsTime.TotalDays < 30)  // not 4 weeks
            {
                if (ElapsTime.TotalDays < 14)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneweeksago);
                else
                    holder.PostTime.Text = ((int)ElapsTime.TotalDays / 7) + " " + context.Resources.GetString(Resource.String.newsfeedweeksago);
            } // not 12 months
            else if (ElapsTime.TotalDays >= 30 && ElapsTime.TotalDays < 365) // roughly one month
            {
                if (ElapsTime.TotalDays < 60)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedonemonthsago);
                else
                    holder.PostTime.Text = ((int)ElapsTime.TotalDays / 30) + " " + context.Resources.GetString(Resource.String.newsfeedmonthsago);
            } else if (ElapsTime.TotalDays >= 365) {
                if (ElapsTime.TotalDays < 730)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneyearsago);
                else
                    holder.PostTime.Text = ((int)ElapsTime.TotalDays / 365) + " " + context.Resources.GetString(Resource.String.newsfeedyearsago);
            }
            // Listing rows need a non-null provideStoryResult, because several of its fields are
            // read directly below.
            providingStoryResult result = story.provideStoryResult;
            // Only the product name is bolded, and any HTML in it is rendered by FromHtml.
            holder.ProductName.TextFormatted = Html.FromHtml("<b>" + result.ProductName + "</b>");

            holder.ProvideMultiphoto0101.Visibility = ViewStates.Visible;
            // Height keeps the photo's aspect ratio at the full list width. Example: a 600x400
            // photo in a 1080 px list gets a height of 400 / 600 * 1080 = 720 px.
            int height = (int)((float)result.photos[0].Height / (float)result.photos[0].Width * this.NewsFeedListView.Width);
            LinearLayout.LayoutParams tempLayout = new LinearLayout.LayoutParams(this.NewsFeedListView.Width, height);
            // The margins are 10 px on the top and the right.
            tempLayout.SetMargins(0, 10, 10, 0);
            holder.ProvidePhoto0101.LayoutParameters = tempLayout;

            TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.ProvidePhoto0101, result.photos[0].ImageUrl);

            // Description and shipping are hidden first and only shown when text is present,
            // because a recycled view may still carry text from another listing.
            holder.ProductDescription.Visibility = ViewStates.Gone;
            holder.viewmore.Visibility = ViewStates.Gone;
            if (!String.IsNullOrEmpty(result.ListingDescription)) {
                // The description is also kept on the holder, as well as in the view's text.
                holder.description = result.ListingDescription;
                holder.ProductDescription.Visibility = ViewStates.Visible;
                holder.ProductDescription.Text = holder.description;
            }
            holder.ShippingDescription.Visibility = ViewStates.Gone;
            if (!String.IsNullOrEmpty(result.ShippingDetails)) {
                // Shipping text is shown as plain text, without HTML handling.
                holder.ShippingDescription.Text = result.ShippingDetails;
                holder.ShippingDescription.Visibility = ViewStates.Visible;
            }


            // A negative duration shows 0. Under 2 days, the truncated count uses the singular
            // "day". Example: 1.7 days shows "1 day".
            if (result.sponsorDuration.TotalDays < 0) {
                holder.SponsorTime.Text = context.Resources.GetString(Resource.String.Sponsoringfor) + " "
                        + "0" + " " + context.Resources.GetString(Resource.String.day);
            } else if (result.sponsorDuration.TotalDays < 2) {
                holder.SponsorTime.Text = context.Resources.GetString(Resource.String.Sponsoringfor) + " "
                        + ((int)result.sponsorDuration.TotalDays).ToString() + " " + context.Resources.GetString(Resource.String.day);
            } else {
                holder.SponsorTime.Text = context.Resources.GetString(Resource.String.Sponsoringfor) + " "
                        + ((int)result.sponsorDuration.TotalDays).ToString() + " " + context.Resources.GetString(Resource.String.days);
            }
            if (result.isAuction) {
                // "n2" gives two decimals with group separators from the current culture. For
                // example, 1234.5 shows as 1,234.50 in an English locale.
                holder.ProductPrice.Text = context.GetString(Resource.String.currenturl) + result.ProposedPricePostRebate.ToString("n2");
                // Auctions relabel the purchase button as a bid button. The click handler chooses
                // bid or buy from isAuction.
                holder.PurchaseButton.SetText(Resource.String.purchasestorybidbutton);
				StringBuilder AuctionRemainingTime = new StringBuilder();
				// Once any days remain, whole days are shown plus the Hours component. Example: 2
				// d 5 h shows "2 days, 5 hours". Under a day only hours are shown, and under an
				// hour only minutes. Minutes use the singular at 0 and 1.
				if (result.AuctionRemaingTime.TotalDays >= 1)  //diaplay only in days when start days
				{       
					
					// The int cast truncates TotalDays, so 1.9 days shows "1" with the singular
					// day.
					AuctionRemainingTime.Append (((int)result.AuctionRemaingTime.TotalDays).ToString());
					if (result.AuctionRemaingTime.TotalDays < 2)
						AuctionRemainingTime.Append(" " + context.Resources.GetString(Resource.String.day));
					else
						AuctionRemainingTime.Append(" " + context.Resources.GetString(Resource.String.days));
					// Hours is the hour component, 0 to 23, not a total. Exactly 2 days and 0
					// hours shows just "2 days".
					if (result.AuctionRemaingTime.Hours > 0) {
						AuctionRemainingTime.Append(", ").Append(result.AuctionRemaingTime.Hours.ToString());
						if (result.AuctionRemaingTime.Hours == 1) {
							AuctionRemainingTime.Append(" " + context.Resources.GetString(Resource.String.hour));
						} else {
							AuctionRemainingTime.Append(" " + context.Resources.GetString(Resource.String.hours));
						}
					}
				} else if (result.AuctionRemaingTime.Hours > 0) {
					AuctionRemainingTime.Append(result.AuctionRemaingTime.Hours.ToString());
					if (result.AuctionRemaingTime.Hours < 2)
						AuctionRemainingTime.Append(" " + context.Resources.GetString(Resource.String.hour));
					else
						AuctionRemainingTime.Append(" " + context.Resources.GetString(Resource.String.hours));
				} else {
					// Minutes is the minute component. An ended auction gives 0 or a negative
					// value, which the check below shows with the singular minute.
					AuctionRemainingTime.Append(result.AuctionRemaingTime.Minutes.ToString());
					if (result.AuctionRemaingTime.Minutes <= 1)
						AuctionRemainingTime.Append(" " + context.Resources.GetString(Resource.String.minute));
					else
						AuctionRemainingTime.Append(" " + context.Resources.GetString(Resource.String.minutes));
					
				}
				// The final label is Auctionendsin, a space, then the built text, for example "2
				// days, 5 hours".
				holder.AuctionTime.Text = context.Resources.GetString (Resource.String.Auctionendsin) + " " + AuctionRemainingTime.ToString ();
            } else {
                // Buy-now rows show the same post-rebate price, prefixed by the buyitnowbutton
                // string.
                holder.ProductPrice.Text = context.GetString(Resource.String.buyitnowbutton) + result.ProposedPricePostRebate.ToString("n2");
                // Resets the button text, so a recycled auction row does not keep the bid label.
                holder.PurchaseButton.SetText(Resource.String.purchasestorybuttonstring);
            }

            // A count below 1 hides the label. Exactly 1 uses the singular string.
            if (story.NumOfLike < 1) {
                holder.LikeNum.Visibility = ViewStates.Gone;
            } else if (story.NumOfLike == 1){
                holder.LikeNum.Visibility = ViewStates.Visible;
                holder.LikeNum.Text = context.GetString(Resource.String.onelike);
            } else {
                holder.LikeNum.Visibility = ViewStates.Visible;
                // For example, 5 likes shows "5 " followed by the likelist string.
                holder.LikeNum.Text = story.NumOfLike + " " + context.GetString(Resource.String.likelist);
            }

            // Likes hide below 1, but comments hide only at exactly 0.
            if (story.NumOfComment == 0) {
                holder.CommentNum.Visibility = ViewStates.Gone;
            } else if (story.NumOfComment == 1){
                holder.CommentNum.Visibility = ViewStates.Visible;
                holder.CommentNum.Text = context.GetString(Resource.String.onecomment);
            } else {
                holder.CommentNum.Visibility = ViewStates.Visible;
                // For example, 12 comments shows "12 " followed by the comments string.
                holder.CommentNum.Text = story.NumOfComment + " " + context.GetString(Resource.String.comments);
            }

            // Child 0 of the like button is its icon and child 1 is its label. Both are restyled
            // to show the liked or not-liked state.
            if (!story.VisitorStatus.canLike)
                holder.LikeButton.Visibility = ViewStates.Gone;
            else {
                // Made Visible again, because a recycled view may have hidden the button for a
                // story that could not be liked.
                holder.LikeButton.Visibility = ViewStates.Visible;
                if (story.VisitorStatus.liked) {
                    ((ImageView)holder.LikeButton.GetChildAt(0)).SetImageResource(Resource.Drawable.icon_facebook_54);
                    ((TextView)holder.LikeButton.GetChildAt(1)).SetTextColor(Color.Rgb(59,89,152));
                } else {
                    ((ImageView)holder.LikeButton.GetChildAt(0)).SetImageResource(Resource.Drawable.icon_facebook_56);
                    ((TextView)holder.LikeButton.GetChildAt(1)).SetTextColor(Color.Rgb(129, 132, 139));
                }
            }

            // The divider is hidden together with the comment button.
            if (!story.VisitorStatus.canComment) {
                holder.viewlikeandcomment.Visibility = ViewStates.Gone;
                holder.CommentButton.Visibility = ViewStates.Gone;
            } else {
                holder.CommentButton.Visibility = ViewStates.Visible;
                // Both the button and the divider are shown again, undoing a hide left by an
                // earlier bind.
                holder.viewlikeandcomment.Visibility = ViewStates.Visible;
            }

            // The repost button follows canRepost alone. Its handler still checks the Share daily
            // limit when tapped.
            if (!story.VisitorStatus.canRepost)
                holder.ShareButton.Visibility = ViewStates.Gone;
            else
                holder.ShareButton.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Binds a normal post row. Unlike the listing binding, action text is checked for null,
        /// not length, and VisitorStatus may be null. In that case the button visibility left by
        /// the previous bind stays.
        /// </summary>
        public async void dataBinding(StoryViewHolder holder, Story story) {

            // Same similar-stories label and border handling as the listing binding.
            if (story.similarStories != null && story.similarStories.Count != 0) {
                holder.similiarStories.Visibility = ViewStates.Visible;
                holder.similiarStories.Text = story.similarStories.Count + " " + context.GetString(Resource.String.similarstoriestitle);
                holder.buttonArea.SetBackgroundResource(Resource.Drawable.grey_border_bottom);
            } else {
                holder.similiarStories.Visibility = ViewStates.Gone;
                holder.buttonArea.SetBackgroundResource(Resource.Drawable.grey_border_bottom_dark);
            }

            if (!String.IsNullOrEmpty(story.OutterUserName)) {
                holder.OutterName.Visibility = ViewStates.Visible;
                // Only element 0 of the outer action text is appended after the bold name.
                if (story.OutterActionText != null) {
                    holder.OutterName.TextFormatted = Html.FromHtml("<b>" + story.OutterUserName + "</b>" + story.OutterActionText[0]);
                } else {
                    holder.OutterName.TextFormatted = Html.FromHtml("<b>" + story.OutterUserName + "</b>");
                }
            }else {
                holder.OutterName.Visibility = ViewStates.Gone;
            }

            if (story.ActionText != null) {
                // Only element 0 of ActionText is used, and it is appended right after the bold
                // user name.
                holder.Name.TextFormatted = Html.FromHtml("<b>" + story.UserName + "</b>" + story.ActionText[0]);
            } else {
                holder.Name.TextFormatted = Html.FromHtml("<b>" + story.UserName + "</b>");
            }

            // Outer-author avatar handling is the same as in the listing binding: make the views
            // visible, then apply the zero checks.
            if (Enum.IsDefined(typeof(TwoLayerStory), story.storyType) && story.OutterUserInformation != null) {
                holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Visible;
                holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                holder.FirstUserImage.imgUserProfile.Visibility = ViewStates.Visible;
                holder.FirstUserImage.imgPowerUserLevel.Visibility = ViewStates.Visible;
                
                if (story.OutterUserInformation.TrustLoopPercentage != 0) {
                    holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Visible;
                    holder.FirstUserImage.ringProgressView.SetPercent((float)story.OutterUserInformation.TrustLoopPercentage);
                } else {
                    holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Invisible;
                }

                if (story.OutterUserInformation.TrustBarPercentage != 0) {
                    holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                    holder.FirstUserImage.trustBuiltProgressBar.SetProgress((float)story.OutterUserInformation.TrustBarPercentage);
                } else {
                    holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
                }

                    string oldUserImage = (string)holder.FirstUserImage.imgUserProfile.Tag;
                    // Key 50 picks the outer author's photo, the same key used in the listing
                    // binding.
                    string newUserImage = story.OutterUserInformation.profilePhotos[50];
                    if (String.IsNullOrEmpty(oldUserImage) || oldUserImage != newUserImage) {
                        if (holder.FirstUserImage.changeDefinedUserImageTask != null) {
                            holder.FirstUserImage.changeDefinedUserImageTask.Cancel(true);
                        }
						holder.FirstUserImage.changeDefinedUserImageTask = new ChangeDefinedUserImageTask (newUserImage, holder.FirstUserImage.imgUserProfile);	
                        holder.FirstUserImage.changeDefinedUserImageTask.Execute();
                        holder.FirstUserImage.imgUserProfile.Tag = newUserImage;
                    }
                // Power level is set on every bind, even when the photo download is skipped.
                TrustFlowUserImageUtility.SetPowerLevel(holder.FirstUserImage.imgPowerUserLevel, story.OutterUserInformation.powerLevel);
            } else {
                holder.FirstUserImage.ringProgressView.Visibility = ViewStates.Gone;
                holder.FirstUserImage.trustBuiltProgressBar.Visibility = ViewStates.Gone;
                holder.FirstUserImage.imgUserProfile.Visibility = ViewStates.Gone;
                holder.FirstUserImage.imgPowerUserLevel.Visibility = ViewStates.Gone;
            }
            // Same inner-author handling as the listing binding.
            if (story.UserInformation != null) {
                if (story.UserInformation.TrustLoopPercentage != 0) {
                    holder.UserImage.ringProgressView.Visibility = ViewStates.Visible;
                    holder.UserImage.ringProgressView.SetPercent((float)story.UserInformation.TrustLoopPercentage);
                } else {
                    holder.UserImage.ringProgressView.Visibility = ViewStates.Invisible;
                }

                if (story.UserInformation.TrustBarPercentage != 0) {
                    holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                    holder.UserImage.trustBuiltProgressBar.SetProgress((float)story.UserInformation.TrustBarPercentage);
                } else {
                    holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
                }

                    string oldUserImage = (string)holder.UserImage.imgUserProfile.Tag;
                    // The cached URL in the view's Tag decides whether a new download starts.
                    string newUserImage = story.UserInformation.profilePhotos[50];
                    if (String.IsNullOrEmpty(oldUserImage) || oldUserImage != newUserImage) {
                        if (holder.UserImage.changeDefinedUserImageTask != null) {
                            holder.UserImage.changeDefinedUserImageTask.Cancel(true);
                        }
						holder.UserImage.changeDefinedUserImageTask = new ChangeDefinedUserImageTask (newUserImage, holder.UserImage.imgUserProfile);	
                        holder.UserImage.changeDefinedUserImageTask.Execute();
                        holder.UserImage.imgUserProfile.Tag = newUserImage;
                    }
                TrustFlowUserImageUtility.SetPowerLevel(holder.UserImage.imgPowerUserLevel, story.UserInformation.powerLevel);
            } else {
                holder.UserImage.ringProgressView.Visibility = ViewStates.Gone;
                holder.UserImage.trustBuiltProgressBar.Visibility = ViewStates.Gone;
                holder.UserImage.imgUserProfile.Visibility = ViewStates.Gone;
                holder.UserImage.imgPowerUserLevel.Visibility = ViewStates.Gone;
            }

            if (!String.IsNullOrEmpty(story.OutterPostText)) {
                holder.OutterPostText.Visibility = ViewStates.Visible;
                holder.OutterPostText.Text = story.OutterPostText;
            } else {
                holder.OutterPostText.Visibility = ViewStates.Gone;
            }

            if (!String.IsNullOrEmpty(story.PostText)) {
                holder.StatusPost.Visibility = ViewStates.Visible;
                // A post with a video has its link and line-break markers removed, and other posts
                // keep their text as it is.
                if (story.videoAddress.Equals("")) {
                    holder.StatusPost.Text = story.PostText;
                } else {
                    holder.StatusPost.Text = Regex.Replace (story.PostText, "%(LINKSTART|LINKEND|LINEBREAK)%","");
                }
            } else {
                holder.StatusPost.Visibility = ViewStates.Gone;
            }

            DateTime MinTime = new DateTime();
            // A default OutterPostTime leaves the outer label as an earlier bind left it, and the
            // buckets are the same as in the listing binding.
            if (!MinTime.Equals(story.OutterPostTime)) {
                TimeSpan OutterElasedTime = DateTime.UtcNow - story.OutterPostTime;
                if (OutterElasedTime.TotalMinutes < 1) {
                    holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedjustnow);
                } else if (OutterElasedTime.TotalMinutes >= 1 && OutterElasedTime.TotalHours < 1) {
                    if (OutterElasedTime.TotalMinutes < 2)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneminutesago);
                    else
                        holder.OutterPostTime.Text = (int)OutterElasedTime.TotalMinutes + " " + context.Resources.GetString(Resource.String.newsfeedminutesago);
                } else if (OutterElasedTime.TotalHours >= 1 && OutterElasedTime.TotalHours < 24) {
                    if (OutterElasedTime.TotalHours < 2)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedonehoursago);
                    else
                        holder.OutterPostTime.Text = (int)OutterElasedTime.TotalHours + " " + context.Resources.GetString(Resource.String.newsfeedhoursago);
                } else if (OutterElasedTime.TotalDays >= 1.0 && OutterElasedTime.TotalDays < 7) {
                    if (OutterElasedTime.TotalDays < 2)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedonedaysago);
                    else
                        holder.OutterPostTime.Text = (int)OutterElasedTime.TotalDays + " " + context.Resources.GetString(Resource.String.newsfeeddaysago);
                } else if (OutterElasedTime.TotalDays >= 7 && OutterElasedTime.TotalDays < 30)  // not 4 weeks
                {
                    if (OutterElasedTime.TotalDays < 14)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneweeksago);
                    else
                        holder.OutterPostTime.Text = ((int)OutterElasedTime.TotalDays / 7) + " " + context.Resources.GetString(Resource.String.newsfeedweeksago);
                } // not 12 months
                else if (OutterElasedTime.TotalDays >= 30 && OutterElasedTime.TotalDays < 365)  // roughly one month
                {
                    if (OutterElasedTime.TotalDays < 60)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedonemonthsago);
                    else
                        holder.OutterPostTime.Text = ((int)OutterElasedTime.TotalDays / 30) + " " + context.Resources.GetString(Resource.String.newsfeedmonthsago);
                } else if (OutterElasedTime.TotalDays >= 365) {
                    if (OutterElasedTime.TotalDays < 730)
                        holder.OutterPostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneyearsago);
                    else
                        holder.OutterPostTime.Text = ((int)OutterElasedTime.TotalDays / 365) + " " + context.Resources.GetString(Resource.String.newsfeedyearsago);
                }
            }

            // Formats the post's own time with the same buckets as the outer time.
            TimeSpan ElapsTime = DateTime.UtcNow - story.PostTime;
            if (ElapsTime.TotalMinutes < 1) {
                holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedjustnow);
            } else if (ElapsTime.TotalMinutes >= 1 && ElapsTime.TotalHours < 1) {
                if (ElapsTime.TotalMinutes < 2)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneminutesago);
                else
                    holder.PostTime.Text = (int)ElapsTime.TotalMinutes + " " + context.Resources.GetString(Resource.String.newsfeedminutesago);
            } else if (ElapsTime.TotalHours >= 1 && ElapsTime.TotalHours < 24) {
                if (ElapsTime.TotalHours < 2)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedonehoursago);
                else
                    holder.PostTime.Text = (int)ElapsTime.TotalHours + " " + context.Resources.GetString(Resource.String.newsfeedhoursago);
            } else if (ElapsTime.TotalDays >= 1.0 && ElapsTime.TotalDays < 7) {
                if (ElapsTime.TotalDays < 2)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedonedaysago);
                else
                    holder.PostTime.Text = (int)ElapsTime.TotalDays + " " + context.Resources.GetString(Resource.String.newsfeeddaysago);
            } else if (ElapsTime.TotalDays >= 7 && ElapsTime.TotalDays < 30)  // not 4 weeks
            {
                if (ElapsTime.TotalDays < 14)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneweeksago);
                else
                    holder.PostTime.Text = ((int)ElapsTime.TotalDays / 7) + " " + context.Resources.GetString(Resource.String.newsfeedweeksago);
            } // not 12 months
            else if (ElapsTime.TotalDays >= 30 && ElapsTime.TotalDays < 365) // roughly one month
            {
                if (ElapsTime.TotalDays < 60)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedonemonthsago);
                else
                    holder.PostTime.Text = ((int)ElapsTime.TotalDays / 30) + " " + context.Resources.GetString(Resource.String.newsfeedmonthsago);
            } else if (ElapsTime.TotalDays >= 365) {
                if (ElapsTime.TotalDays < 730)
                    holder.PostTime.Text = context.Resources.GetString(Resource.String.newsfeedoneyearsago);
                else
                    holder.PostTime.Text = ((int)ElapsTime.TotalDays / 365) + " " + context.Resources.GetString(Resource.String.newsfeedyearsago);
            }

            // The grid layout depends only on how many photos there are and on their thumbnail
            // dimensions.
            FanFeedStorySummaryAttachment[] attachment = story.attachments;

            // Every photo grid is hidden first, so at most one grid shows on a recycled view.
            holder.Multiphoto0101.Visibility = ViewStates.Gone;
            holder.Multiphoto0201.Visibility = ViewStates.Gone;
            holder.Multiphoto0202.Visibility = ViewStates.Gone;           
            holder.Multiphoto0203.Visibility = ViewStates.Gone;
            holder.Multiphoto0301.Visibility = ViewStates.Gone;
            holder.Multiphoto0302.Visibility = ViewStates.Gone;
            holder.Multiphoto0303.Visibility = ViewStates.Gone;
            holder.Multiphoto0401.Visibility = ViewStates.Gone;
            holder.Multiphoto0402.Visibility = ViewStates.Gone;
            holder.Multiphoto0403.Visibility = ViewStates.Gone;
            holder.Multiphoto0501.Visibility = ViewStates.Gone;
            holder.Multiphoto0502.Visibility = ViewStates.Gone;

            // A null or empty array leaves every grid hidden.
            if (attachment != null && attachment.Length != 0) {

                if (attachment.Length == 1) {

                    holder.Multiphoto0101.Visibility = ViewStates.Visible;
                    // A single photo spans the list width, with its height scaled by the
                    // thumbnail's aspect ratio.
                    int height = (int)((float)attachment[0].thumbnailHeight / (float)attachment[0].thumbnailWidth * this.NewsFeedListView.Width);
                    LinearLayout.LayoutParams tempLayout = new LinearLayout.LayoutParams(this.NewsFeedListView.Width, height);
                    // The same margins as the listing photo: 10 px on the top and the right.
                    tempLayout.SetMargins(0, 10, 10, 0);
                    holder.Photo010101.LayoutParameters = tempLayout;

                    TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo010101, attachment[0].thumbnailURL);
                } else if (attachment.Length == 2) {
                    // With two photos the grid is picked by orientation: 0201 when both are
                    // landscape, 0202 when both are portrait, and 0203 otherwise, including square
                    // photos.
                    if (attachment[0].thumbnailWidth > attachment[0].thumbnailHeight && attachment[1].thumbnailWidth > attachment[1].thumbnailHeight) {
                        // For example, 800x600 and 640x480 are both landscape, so grid 0201 is
                        // shown.
                        holder.Multiphoto0201.Visibility = ViewStates.Visible;
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo020101, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo020102, attachment[1].thumbnailURL);
                    } else if (attachment[0].thumbnailWidth < attachment[0].thumbnailHeight && attachment[1].thumbnailWidth < attachment[1].thumbnailHeight) {
                        holder.Multiphoto0202.Visibility = ViewStates.Visible;
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo020201, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo020202, attachment[1].thumbnailURL);
                    } else {
                        // For example, one 400x300 and one 300x400 photo, or any pair with a
                        // square photo, fall through to 0203.
                        holder.Multiphoto0203.Visibility = ViewStates.Visible;
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo020301, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo020302, attachment[1].thumbnailURL);
                    }
                } else if (attachment.Length == 3) {

                    // With 3 or 4 photos, only the first photo decides the layout. A width/height
                    // ratio between 0.66 and 1.5 counts as near-square and gets grid 01. Otherwise
                    // landscape gets 02 and portrait gets 03. If none of these match, no grid is
                    // shown.
                    if ((float)attachment[0].thumbnailWidth / (float)attachment[0].thumbnailHeight < 1.5F 
					&& (float)attachment [0].thumbnailWidth / (float)attachment [0].thumbnailHeight > 0.66F) {
                        // For example, 800x600 gives 1.33, which is near-square, so grid 0301 is
                        // shown.
                        holder.Multiphoto0301.Visibility = ViewStates.Visible;
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo030101, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo030102, attachment[1].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo030103, attachment[2].thumbnailURL);
                    } else if (attachment[0].thumbnailWidth > attachment[0].thumbnailHeight) {
                        // For example, 1000x500 gives 2.0, which is above 1.5 and landscape, so
                        // grid 0302 is shown.
                        holder.Multiphoto0302.Visibility = ViewStates.Visible;
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo030201, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo030202, attachment[1].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo030203, attachment[2].thumbnailURL);
                    } else if (attachment[0].thumbnailWidth < attachment[0].thumbnailHeight) {
                        // For example, 300x600 gives 0.5, which is portrait, so grid 0303 is
                        // shown.
                        holder.Multiphoto0303.Visibility = ViewStates.Visible;
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo030301, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo030302, attachment[1].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo030303, attachment[2].thumbnailURL);
                    }

                } else if (attachment.Length == 4) {

                    // Same first-photo rule as for three photos, with four image views in each
                    // grid.
                    if ((float)attachment[0].thumbnailWidth / (float)attachment[0].thumbnailHeight < 1.5F
					&& (float)attachment [0].thumbnailWidth / (float)attachment [0].thumbnailHeight > 0.66F) {
                        holder.Multiphoto0401.Visibility = ViewStates.Visible;
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040101, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040102, attachment[1].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040103, attachment[2].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040104, attachment[3].thumbnailURL);
                    } else if (attachment[0].thumbnailWidth > attachment[0].thumbnailHeight) {
                        holder.Multiphoto0402.Visibility = ViewStates.Visible;

                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040201, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040202, attachment[1].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040203, attachment[2].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040204, attachment[3].thumbnailURL);
                    } else if (attachment[0].thumbnailWidth < attachment[0].thumbnailHeight) {
                        holder.Multiphoto0403.Visibility = ViewStates.Visible;
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040301, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040302, attachment[1].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040303, attachment[2].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo040304, attachment[3].thumbnailURL);
                    }
                } else if (attachment.Length > 4)
                {
                    // With more than 4 photos, only the first five are examined and shown. A photo
                    // counts as wide when its width/height is above 1.5. Three or more wide photos
                    // select grid 0501, otherwise 0502. Example: ratios 2.0, 1.8, 1.6, 1.0 and 0.8
                    // give 3, so 0501 is used.
                    int fourbyfoursize = 0;
                    // i runs from 0 to 4, so exactly five photos are read. Length > 4 ensures they
                    // exist, and any photos after the fifth are ignored.
                    for (int i = 0; i <= 4; i++) {
                        if ((float)attachment[i].thumbnailWidth / (float)attachment[i].thumbnailHeight > 1.5) {
                            fourbyfoursize++;
                        }
                    }
                    // More than 2 means three or more of the five photos are wide.
                    if (fourbyfoursize > 2) {
                        holder.Multiphoto0501.Visibility = ViewStates.Visible;
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo050101, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo050102, attachment[1].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo050103, attachment[2].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo050104, attachment[3].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo050105, attachment[4].thumbnailURL);
                    } else {
                        holder.Multiphoto0502.Visibility = ViewStates.Visible;
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo050201, attachment[0].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo050202, attachment[1].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo050203, attachment[2].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo050204, attachment[3].thumbnailURL);
                        TrustFlowProfileItemListAdapter.LoadPictureFromUrl(holder.Photo050205, attachment[4].thumbnailURL);
                    }
                }

            }

            // Same like, comment and repost handling as the listing binding. Here it is skipped
            // when VisitorStatus is null.
            if (story.VisitorStatus != null)  {
                if (!story.VisitorStatus.canLike)
                    holder.LikeButton.Visibility = ViewStates.Gone;
                else {
                    holder.LikeButton.Visibility = ViewStates.Visible;
                    if (story.VisitorStatus.liked) {
                        ((ImageView)holder.LikeButton.GetChildAt(0)).SetImageResource(Resource.Drawable.icon_facebook_54);
                        ((TextView)holder.LikeButton.GetChildAt(1)).SetTextColor(Color.Rgb(59, 89, 152));
                    } else {
                        ((ImageView)holder.LikeButton.GetChildAt(0)).SetImageResource(Resource.Drawable.icon_facebook_56);
                        ((TextView)holder.LikeButton.GetChildAt(1)).SetTextColor(Color.Rgb(129, 132, 139));
                    }
                }

                if (!story.VisitorStatus.canComment) {
                    holder.viewlikeandcomment.Visibility = ViewStates.Gone;
                    holder.CommentButton.Visibility = ViewStates.Gone;
                } else {
                    holder.CommentButton.Visibility = ViewStates.Visible;
                    holder.viewlikeandcomment.Visibility = ViewStates.Visible;
                }

                if (!story.VisitorStatus.canRepost)
                    holder.ShareButton.Visibility = ViewStates.Gone;
                else
                    holder.ShareButton.Visibility = ViewStates.Visible;
            }

            // Like-count label handling is the same as in the listing binding, and it hides below
            // 1.
            if (story.NumOfLike < 1) {
                holder.LikeNum.Visibility = ViewStates.Gone;
            } else if (story.NumOfLike == 1) {
                holder.LikeNum.Visibility = ViewStates.Visible;
                holder.LikeNum.Text = context.GetString(Resource.String.onelike);
            } else {
                holder.LikeNum.Visibility = ViewStates.Visible;
                holder.LikeNum.Text = story.NumOfLike + " " + context.GetString(Resource.String.likelist);
            }

            // The comment count hides only at exactly 0, as in the listing binding.
            if (story.NumOfComment == 0) {
                holder.CommentNum.Visibility = ViewStates.Gone;
            } else if (story.NumOfComment == 1) {
                holder.CommentNum.Visibility = ViewStates.Visible;
                holder.CommentNum.Text = context.GetString(Resource.String.onecomment);
            } else {
                holder.CommentNum.Visibility = ViewStates.Visible;
                holder.CommentNum.Text = story.NumOfComment + " " + context.GetString(Resource.String.comments);
            }
        }
    }

}
