/*
 * Shows the comment thread of a feed story or a photo, fills in each commenter's profile details,
 * lets the user post a comment and loads more pages while scrolling. OnCreate reads the intent
 * extras and fetches the first page of 50 comments through NewsFeedUpdater. It resolves commenters
 * through UserInfoGetter and hands the list to CommentAdapter. getMoreComments repeats that
 * fetch-and-resolve path, either appending the next page when the scroll handler asks (guarded by
 * the getting flag) or rebuilding the whole list after a successful post. CommentAdapter renders
 * each Comment with a relative post time, and bnLoader loads a circular picture in the background
 * with a gender-based default.
 */
namespace Velsavo.NewAndroidApp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    /// <summary>
    /// Shows the comments for stories and photo attachments in the feed. This also allows the user
    /// to add new comments.
    /// </summary>
    [Activity(Label = "Comments", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CommentActivity : Activity
    {
        private ListView CommentListView;
        /// <summary>
        /// Comments on screen. The adapter holds this same list object, so getMoreComments either
        /// appends to it in place or swaps it for a new list with a new adapter.
        /// </summary>
        private List<Comment> comments;
        private CommentAdapter adapter;
        /// <summary>
        /// True while a scroll-triggered page load is running, so the many Scroll events of one
        /// fling start only one request.
        /// </summary>
        private bool getting;

        /// <summary>
        /// Overwritten by every page fetched, including a replace reload, so each append asks for
        /// the page after the last one received.
        /// </summary>
        public string newerCommentURL; //Request URL used to get newer posts
        public string olderCommentURL; //Request URL used to get older posts
        private string commentListURL;

        /// <summary>
        /// Counts taken from the intent. Only the like count drives text here, and both counts are
        /// handed unchanged to every CommentAdapter built.
        /// </summary>
        private int numOfLike;
        private int numOfComment;
        /// <summary>
        /// Story code paths test for 1 and treat any other value as a photo, but the photo-only
        /// extras below are read only when the value is 0.
        /// </summary>
        private int commentObject; // 1 for story 0 for photo
        private long attachmentID; //Attachment ID;
        private int photoID; //PhotoID
        /// <summary>
        /// Liker user numbers as strings, set only for photos. The list goes to the adapter and is
        /// forwarded to LikeListActivity when the like count is tapped.
        /// </summary>
        private List<string> LikerList;

        /// <summary>
        /// Overrides the back button. Fires to Finish the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            this.Finish();
        }

        /// <summary>
        /// The entry method of the class. Populates the view with data from the 
        /// TrustFlowServer and initiates all onClick action.
        /// </summary>
        /// <param name="savedInstanceState"> Standard Android parameter.</param>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Initialize the action bar.
            this.SetContentView(Resource.Layout.Comments_Main);
            this.Title = string.Empty;
            this.ActionBar.SetCustomView(Resource.Layout.Action_Bar);
            this.ActionBar.SetDisplayShowCustomEnabled(true);
            Button BackButton = this.FindViewById<Button>(Resource.Id.BackButton);
            BackButton.SetText(Resource.String.Back);

            // Use extra to organize the information passed into the intent.
            this.numOfLike = int.Parse(this.Intent.GetStringExtra("NumOfLike"));
            // These counts and CommentObject arrive as strings and go through int.Parse, which
            // throws on a missing or non-numeric extra, so the sender must supply every one.
            this.numOfComment = int.Parse(this.Intent.GetStringExtra("NumOfComment"));
            string CommentURL = this.Intent.GetStringExtra("CommentURL");
            this.commentListURL = this.Intent.GetStringExtra("CommentListURL");
            string canComment = this.Intent.GetStringExtra("CanComment");
            string likeListURL = this.Intent.GetStringExtra("LikeListURL");
            this.commentObject = int.Parse(this.Intent.GetStringExtra("CommentObject"));
            if (this.commentObject == 0)
            {
                // Photo-only extras. ToList copies the liker list, attachmentID selects the
                // photo's comment list when fetching, and photoID is used when posting a comment.
                this.LikerList = this.Intent.GetStringArrayListExtra("PhotoLikerList").ToList();
                this.attachmentID = long.Parse(this.Intent.GetStringExtra("AttachmentID"));
                this.photoID = int.Parse(this.Intent.GetStringExtra("PhotoID"));
            }

            // The back button is wired before any network call, so it still works if loading later
            // fails and OnCreate returns early.
            BackButton.Click += (sender, e) =>
                {
                    this.Finish();
                };

            // Display the number of likes of this story
            TextView ContentTextView = this.FindViewById<TextView>(Resource.Id.ContentTextView);
            if (this.numOfLike > 0)
            {
                ContentTextView.Visibility = ViewStates.Visible;
                // With 1 like only the singular string is shown. With 3 likes the text is "3 "
                // followed by the plural string.
                if (this.numOfLike == 1)
                {
                    ContentTextView.Text = this.GetString(Resource.String.PersonLikedThisStory);
                }
                else
                {
                    ContentTextView.Text = this.numOfLike + " " + this.GetString(Resource.String.PeopleLikedThisStory);
                }
            }
            else
            {
                // With no likes the text is removed from the layout, and the click handler below
                // also ignores taps in that case.
                ContentTextView.Visibility = ViewStates.Gone;
            }

            // Initialize the bottom bar.
            this.CommentListView = this.FindViewById<ListView>(Resource.Id.CommentListView);
            Button PostButton = this.FindViewById<Button>(Resource.Id.PostButton);
            EditText InputArea = this.FindViewById<EditText>(Resource.Id.InputArea);

            // Both branches do the same work with different result types: fill this.comments from
            // the first page and record the paging URLs.
            if (this.commentObject == 1)
            {
                NewsFeedUpdater nwf = new NewsFeedUpdater();
                
                FanFeedCommentListHandlerResult commentlist;
                try
                {
                    // A WebException here ends OnCreate before the adapter, the scroll, like and
                    // post handlers are set, leaving an empty screen where only the back button
                    // works.
                    commentlist = await nwf.getStoryCommentList(this.commentListURL, 50, MainActivity.authentication);
                }
                catch (WebException)
                {
                    return;
                }

                var Commentlist = new List<FanFeedCommentSummary>(commentlist.comments);
                this.newerCommentURL = commentlist.newerCommentURL;
                this.olderCommentURL = commentlist.olderCommentURL;
                this.comments = new List<Comment>(Commentlist.Count);

                for (int i = 0; i < Commentlist.Count; ++i)
                {
                    this.comments.Add(new Comment());
                    this.comments[i].UserNumber = Commentlist[i].author;
                    // Story comment IDs are cast to int, while photo comment IDs are assigned
                    // directly.
                    this.comments[i].CommentID = (int)Commentlist[i].commentID;
                    this.comments[i].CommentText = Commentlist[i].commentText;
                    this.comments[i].PostTime = Commentlist[i].commentDate;
                }

                // When the server marks the page as sorted toward older items, the page is
                // reversed before display. Pages marked otherwise keep the server's order.
                if (commentlist.commentSortDirectionValue == Velsavo.NewAndroidApp.ListSortDirection.Older)
                {
                    this.comments.Reverse();
                }
            }
            else
            {
                NewsFeedUpdater nwf = new NewsFeedUpdater();
                
                PhotoCommentListHandlerResult commentlist;
                try
                {
                    // Photos are fetched by attachment ID rather than by a URL from the intent.
                    commentlist = await nwf.getCommentList(this.attachmentID, 50,  MainActivity.authentication);
                }
                catch (WebException)
                {
                    return;
                }

                var Commentlist = new List<PhotoCommentSummary>(commentlist.comments);
                this.newerCommentURL = commentlist.newerCommentURL;
                this.olderCommentURL = commentlist.olderCommentURL;
                this.comments = new List<Comment>(Commentlist.Count);

                for (int i = 0; i < Commentlist.Count; ++i)
                {
                    this.comments.Add(new Comment());
                    this.comments[i].UserNumber = Commentlist[i].author;
                    this.comments[i].CommentID = Commentlist[i].commentID;
                    this.comments[i].CommentText = Commentlist[i].commentText;
                    this.comments[i].PostTime = Commentlist[i].commentDate;
                }

                if (commentlist.commentSortDirectionValue == Velsavo.NewAndroidApp.ListSortDirection.Older)
                {
                    this.comments.Reverse();
                }
            }

            // Prepare for the UserInfoGetter
            List<string> ListOfUserNumbers = new List<string>(this.comments.Count);
            // One string per comment, so a user with several comments on the page appears several
            // times in the request.
            for (int i = 0; i < this.comments.Count; ++i)
            {
                ListOfUserNumbers.Add(this.comments[i].UserNumber.ToString());
            }

            // Acquire comment owners information.
            if (this.comments.Count > 0)
            {
                // An empty thread skips the lookup, leaving comments empty and the adapter with no
                // rows.
                UserInfoGetter UIG = new UserInfoGetter();

                UserInfoHandlerResult UserInfoList;
                try
                {
                    UserInfoList = await UIG.GetUserInfo(ListOfUserNumbers, MainActivity.authentication);
                }
                catch (WebException)
                {
                    return;
                }

                // Each comment's UserNumber is the key into the returned users, so the response
                // must contain every requested commenter.
                for (int i = 0; i < this.comments.Count; ++i)
                {
                    this.comments[i].UserName = UserInfoList.users[this.comments[i].UserNumber].name;
                    this.comments[i].UserImage = UserInfoList.users[this.comments[i].UserNumber].profilePhotos[80];
                    this.comments[i].gender = UserInfoList.users[this.comments[i].UserNumber].gender;
                    this.comments[i].PowerLevel = UserInfoList.users[this.comments[i].UserNumber].powerLevel;
                    this.comments[i].FirstName = UserInfoList.users[this.comments[i].UserNumber].firstName;
                    this.comments[i].LastName = UserInfoList.users[this.comments[i].UserNumber].lastName;
                }
            }

            // Populate the main view.
            if (this.commentObject == 1)
            {
                // Stories pass no liker list and forStory true, and photos pass LikerList. The
                // adapter keeps a reference to this.comments, which is why an append later needs
                // only NotifyDataSetChanged.
                this.adapter = new CommentAdapter(this, this.comments, this.numOfLike, this.numOfComment, null, true);
            }
            else
            {
                this.adapter = new CommentAdapter(this, this.comments, this.numOfLike, this.numOfComment, this.LikerList, false);
            }

            this.CommentListView.Adapter = this.adapter;

            // Example: with 50 rows, once the last visible row index reaches 48 (Count - 2), the
            // next page is requested.
            this.CommentListView.Scroll += async(sender, e) =>
                {
                    // When the view is near by the end of the list (2 away) try to get more.
                    if (this.CommentListView.LastVisiblePosition >= (this.CommentListView.Count - 2))
                    {
                        if (!this.getting)
                        {
                            // The getting flag makes sure this will not be fired multiple times.
                            this.getting = true;
                            // Passing false appends the page after newerCommentURL.
                            // getMoreComments clears getting on every exit path, including
                            // failures and empty pages.
                            await this.getMoreComments(false);
                        }
                    }
                };

            // Use ContentTextView to redirect to the ViewLikePage.
            ContentTextView.Click += (sender, e) =>
                {
                    // Stories open LikeListActivity with Object "1" and the like list URL. Photos
                    // open it with Object "0" and the liker list instead.
                    if (this.numOfLike > 0)
                    {
                        Intent i = new Intent(this, typeof(LikeListActivity));
                        if (this.commentObject == 1)
                        {
                            i.PutExtra("Object", "1");
                            i.PutExtra("LikeListURL", likeListURL);
                        }
                        else
                        {
                            i.PutExtra("Object", "0");
                            i.PutStringArrayListExtra("PhotoLikerList", this.LikerList);
                        }

                        this.StartActivity(i);
                    }
                };

            // Use canComment to determine if the InputArea and the PostButton should be shown.
            if (canComment == "False")
            {
                // Only the exact string "False" hides the input. Any other value, including a
                // missing extra, shows it.
                InputArea.Visibility = ViewStates.Gone;
                PostButton.Visibility = ViewStates.Gone;
            }
            else
            {
                InputArea.Visibility = ViewStates.Visible;
                PostButton.Visibility = ViewStates.Visible;
            }

            // Make the PostButton responsible for the new comments.
            PostButton.Click += async(sender, e) =>
                {
                    // Posting needs non-empty text and canComment exactly "True". If the extra is
                    // neither "True" nor "False", the input is shown but tapping Post does
                    // nothing.
                    if (!string.IsNullOrEmpty(InputArea.Text) && canComment == "True")
                    {
                        StatusUpdater su = new StatusUpdater();
                        bool success = false;
                        if (this.commentObject == 1)
                        {
                            FanFeedStoryCommentHandlerResult result;
                            try
                            {
                                // On a WebException the post is abandoned without a message, and
                                // the typed text stays in the input.
                                result = await su.CommentOnAStory(CommentURL, InputArea.Text, MainActivity.authentication);
                            }
                            catch (WebException)
                            {
                                return;
                            }

                            // A null result or success false counts as failure. The text stays and
                            // no reload happens.
                            if (result != null && result.success)
                            {
                                success = true;
                                // Keeps the shared current story's comment count in step, but only
                                // when a current story is set.
                                if (TrustFlowUserInfoDownloader.CurrentStory != null)
                                {
                                    ++TrustFlowUserInfoDownloader.CurrentStory.NumOfComment;
                                }
                            }
                        }
                        else
                        {
                            PhotoCommentHandlerResult result;
                            try
                            {
                                result = await su.CommentOnAPhoto(this.photoID, InputArea.Text, MainActivity.authentication);
                            }
                            catch (WebException)
                            {
                                return;
                            }

                            if (result != null && result.success)
                            {
                                success = true;
                                // Photo comments bump MainActivity's shared counter instead of a
                                // story count.
                                MainActivity.currentCommentNum++;
                            }
                        }

                        if (success)
                        {
                            // These static counters and the profile flag live on other classes and
                            // change only after a confirmed post.
                            ++TrustFlowUserInfoDownloader.ShareActionsTaken;
                            ++TrustFlowProfilePageActivity.NumOfActions;
                            TrustFlowProfilePageActivity.ProfilePageNeedUpdate = true;
                            // Clearing the input first makes a further tap a no-op, because the
                            // click handler ignores empty text.
                            InputArea.Text = string.Empty;
                            // Replace mode fetches the first page again and rebuilds the adapter,
                            // so the list reflects the server after the post.
                            await this.getMoreComments(true);
                        }
                    }
                };
        }

        /// <summary>
        /// Gets more comments from the server either by replacing the entire view 
        /// or add the list to the end of the current comment list.
        /// </summary>
        /// <param name="replace"> Whether the intent is to replace the old list with new or append. 
        /// True to replace, False to append.</param>
        /// <returns>N/A.</returns>
        public async Task getMoreComments(bool replace)
        {
            // Each branch turns one page into newerComments. The shared tail then resolves user
            // info and either appends or replaces, and every exit clears getting.
            NewsFeedUpdater nwf = new NewsFeedUpdater();
            List<Comment> newerComments;
            
            if (this.commentObject == 1)
            {
                FanFeedCommentListHandlerResult commentlist;
                try
                {
                    // replace restarts from the first 50 comments of the story. Otherwise the
                    // saved newer-page URL is followed.
                    if (replace)
                    {
                        commentlist = await nwf.getStoryCommentList(this.commentListURL, 50, MainActivity.authentication);
                    }
                    else
                    {
                        commentlist = await nwf.getMoreStoryComments(this.newerCommentURL, MainActivity.authentication);
                    }
                }
                catch (WebException)
                {
                    this.getting = false;
                    return;
                }

                var list = new List<FanFeedCommentSummary>(commentlist.comments);
                newerComments = new List<Comment>(list.Count);
                // The newer URL is saved before the empty check, so even an empty page moves the
                // cursor that the next scroll will use.
                this.newerCommentURL = commentlist.newerCommentURL;
                // An empty page ends the call without touching the list or adapter. With replace,
                // the old list stays on screen.
                if (list == null || list.Count == 0)
                {
                    this.getting = false;
                    return;
                }
                // Example: a page of 3 story comments becomes 3 Comment objects at indexes 0 to 2,
                // which are reversed if the page is marked as sorted toward older items.
                for (int i = 0; i < list.Count; ++i)
                {
                    newerComments.Add(new Comment());
                    newerComments[i].UserNumber = list[i].author;
                    newerComments[i].CommentID = (int)list[i].commentID;
                    newerComments[i].CommentText = list[i].commentText;
                    newerComments[i].PostTime = list[i].commentDate;
                }

                if (commentlist.commentSortDirectionValue == Velsavo.NewAndroidApp.ListSortDirection.Older)
                {
                    newerComments.Reverse();
                }
            }
            else
            {
                PhotoCommentListHandlerResult commentlist;
                try
                {
                    if (replace)
                    {
                        // A photo reload asks for the first 50 comments, as the first load does.
                        commentlist = await nwf.getCommentList(this.attachmentID, 50, MainActivity.authentication);
                    }
                    else
                    {
                        // Photo appends also follow newerCommentURL, through the photo paging
                        // call.
                        commentlist = await nwf.getMoreComments(this.newerCommentURL, MainActivity.authentication);
                    }
                }
                catch (WebException)
                {
                    this.getting = false;
                    return;
                }


                var list = new List<PhotoCommentSummary>(commentlist.comments);
                newerComments = new List<Comment>(list.Count);
                this.newerCommentURL = commentlist.newerCommentURL;
                if (list == null || list.Count == 0)
                {
                    this.getting = false;
                    return;
                }
                for (int i = 0; i < list.Count; ++i)
                {
                    newerComments.Add(new Comment());
                    newerComments[i].UserNumber = list[i].author;
                    newerComments[i].CommentID = list[i].commentID;
                    newerComments[i].CommentText = list[i].commentText;
                    newerComments[i].PostTime = list[i].commentDate;
                }

                if (commentlist.commentSortDirectionValue == Velsavo.NewAndroidApp.ListSortDirection.Older)
                {
                    newerComments.Reverse();
                }
            }

            // Prepare for the UserInfoGetter.
            List<string> ListOfUserNumbers = new List<string>();
            // Only this page's commenters are looked up, one string per comment, with duplicates
            // included.
            for (int i = 0; i < newerComments.Count; ++i)
            {
                ListOfUserNumbers.Add(newerComments[i].UserNumber.ToString());
            }

            UserInfoGetter UIG = new UserInfoGetter();


            // Get user info for new Comments.
            UserInfoHandlerResult UserInfoList;
            try
            {
                UserInfoList = await UIG.GetUserInfo(ListOfUserNumbers, MainActivity.authentication);
            }
            catch (WebException)
            {
                this.getting = false;
                return;
            }
            // A failed request gives a result without users.
            if (UserInfoList.users == null)
            {
                this.getting = false;
                return;
            }

            // Each entry is looked up by UserNumber, so every commenter on the page must be
            // present in users.
            for (int i = 0; i < newerComments.Count; ++i)
            {
                newerComments[i].UserName = UserInfoList.users[newerComments[i].UserNumber].name;
                newerComments[i].UserImage = UserInfoList.users[newerComments[i].UserNumber].profilePhotos[80];
                newerComments[i].gender = UserInfoList.users[newerComments[i].UserNumber].gender;
                newerComments[i].PowerLevel = UserInfoList.users[newerComments[i].UserNumber].powerLevel;
                newerComments[i].FirstName = UserInfoList.users[newerComments[i].UserNumber].firstName;
                newerComments[i].LastName = UserInfoList.users[newerComments[i].UserNumber].lastName;
            }

            if (!replace)
            {
                // comments is the list the adapter already holds, so adding to it and notifying
                // refreshes the rows without a new adapter.
                this.comments.AddRange(newerComments);
                this.adapter.NotifyDataSetChanged();
            }
            else
            {
                // The new list object is not seen by the old adapter, so a new adapter is built
                // with the same story or photo arguments as OnCreate and set on the view.
                this.comments = newerComments;

                if (this.commentObject == 1)
                {
                    this.adapter = new CommentAdapter(this, this.comments, this.numOfLike, this.numOfComment, null, true);
                }
                else
                {
                    this.adapter = new CommentAdapter(this, this.comments, this.numOfLike, this.numOfComment, this.LikerList, false);
                }

                this.CommentListView.Adapter = this.adapter;
            }

            // Reached only after a non-empty page whose users all resolved. This releases the
            // scroll guard.
            this.getting = false;
        }
    }
    /// <summary>
    /// Adapter that displays a list of comments.
    /// </summary>
    public class CommentAdapter : BaseAdapter
    {
        /// <summary>
        /// The activity provides the inflater, the strings and the context used for profile
        /// redirects.
        /// </summary>
        private Activity context;
        /// <summary>
        /// The list is shared with CommentActivity.comments, not copied. Count and GetView read it
        /// live.
        /// </summary>
        private List<Comment> list;
        private int NumOfLike;
        private int NumOfComment;
        private List<string> LikerList;

        /// <summary>
        /// Initializes a new instance of the <see cref="Velsavo.NewAndroidApp.CommentAdapter"/> class.
        /// </summary>
        /// <param name="context">The context of the activity.</param>
        /// <param name="list">A list of comments to display.</param>
        /// <param name="NumOfLike">Number of likes.</param>
        /// <param name="NumOfComment">Number of comments.</param>
        /// <param name="LikerList">List of likers for photo.</param>
        /// <param name="forStory">Whether the class is initialized for a story.</param>
        public CommentAdapter(Activity context, List<Comment> list, int NumOfLike, int NumOfComment, List<string> LikerList, bool forStory)
        {
            this.context = context;
            this.list = list;
            this.NumOfLike = NumOfLike;
            this.NumOfComment = NumOfComment;
            // For stories LikerList stays null whatever is passed.
            if (!forStory)
            {
                this.LikerList = LikerList;
            }
        }

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        public override int Count
        {
            get
            {
                return this.list.Count;
            }
        }

        /// <summary>
        /// Gets an item in the list. Standard method with no extra function.
        /// </summary>
        /// <returns>The item.</returns>
        /// <param name="position">Position.</param>
        public override Java.Lang.Object GetItem(int position)
        {
            // Rows are bound by position alone in GetView. No item object or stable ID is exposed
            // to the ListView.
            return null;
        }

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        /// <returns>The item identifier.</returns>
        /// <param name="position">Position of Item.</param>
        public override long GetItemId(int position)
        {
            return 0;
        }


        /// <summary>
        /// Populates the view with given information.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position of Item.</param>
        /// <param name="convertView">Standard parameter.</param>
        /// <param name="parent">Standard parameter.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Uses convertView to recycle views.
            View newView = convertView;
            // A recycled convertView is reused. Only when there is none is the row inflated, and
            // that same null test later decides whether the click handler is attached.
            if (newView == null)
            {
                newView = this.context.LayoutInflater.Inflate(Resource.Layout.Comments_Item, parent, false);
            }

            // Load all the necessary information
            Comment comment = new Comment();
            comment = this.list[position];

            UserInfoViewHolder holder = new UserInfoViewHolder()
            {
                imgUserProfile = newView.FindViewById<ImageView>(Resource.Id.imgUserProfile),

                imgPowerUserLevel = newView.FindViewById<ImageView>(Resource.Id.powerLevelDisplay),

                ringProgressView = newView.FindViewById<ColorfulRingProgressView>(Resource.Id.ringProgressView),

                trustBuiltProgressBar = newView.FindViewById<RoundCornerProgressBar>(Resource.Id.trustBuiltProgressBar),

                imageButton = newView.FindViewById<RelativeLayout>(Resource.Id.ImageButton)                    
            };
            // The picture, badge and level images sit inside the ImageButton layout, so they are
            // looked up from it rather than from the row.
            holder.userImage = holder.imageButton.FindViewById<ImageView>(Resource.Id.userImage);
            holder.titleBadge = holder.imageButton.FindViewById<ImageView>(Resource.Id.titleBadge);
            holder.powerUserLevel = holder.imageButton.FindViewById<ImageView>(Resource.Id.powerUserLevel);


            TextView usernameTextView = newView.FindViewById<TextView>(Resource.Id.usernameTextView);
            TextView commentTextView = newView.FindViewById<TextView>(Resource.Id.commentTextView);
            TextView timeTextView = newView.FindViewById<TextView>(Resource.Id.timeTextView);

            usernameTextView.Text = comment.UserName;
            commentTextView.Text = comment.CommentText;

            // Picture and power level are drawn by shared utility methods from the values copied
            // into the Comment.
            TrustFlowUserImageUtility.SetUserImage(holder.imgUserProfile, comment.UserImage, comment.gender);
            TrustFlowUserImageUtility.SetPowerLevel(holder.imgPowerUserLevel, comment.PowerLevel);

            // Use the image button to redirect the user to the profile page of the commenter. The
            // handler is added once per row view and reads the commenter bound last.
            holder.imageButton.Tag = comment.UserNumber;
            if (convertView == null)
            {
                holder.imageButton.Click += async (sender, e) =>
                {
                    // The tag set above holds the user number and is unboxed back to int at click
                    // time.
                    int Usernumber = (int)((View)sender).Tag;
                    await TrustFlowUtility.RedirectToUserProfilePage(this.context, Usernumber);
                };
            }

            // The difference is taken against UtcNow without converting kinds, so PostTime must be
            // UTC for the text to be right. A future time gives a negative span.
            TimeSpan span = DateTime.UtcNow - comment.PostTime;

            // Put the post time into text.
            if (span.TotalMinutes < 1)
            {
                // Under one minute, including negative spans, shows JustNow.
                timeTextView.SetText(Resource.String.JustNow);
            }
            else if (span.TotalMinutes >= 1 && span.TotalHours < 1)
            {
                // Example: 1.5 minutes shows AMinuteAgo, and 45.8 minutes truncates to "45 " plus
                // MinutesAgo.
                if (span.TotalMinutes < 2)
                {
                    timeTextView.SetText(Resource.String.AMinuteAgo);
                }
                else
                {
                    timeTextView.Text = (int)span.TotalMinutes + " " + this.context.GetString(Resource.String.MinutesAgo);
                }
            }
            else if (span.TotalHours >= 1 && span.TotalHours < 24)
            {
                // Example: 90 minutes is 1.5 hours and shows AnHourAgo, and 5.9 hours truncates to
                // "5 ".
                if (span.TotalHours < 2)
                {
                    timeTextView.SetText(Resource.String.AnHourAgo);
                }
                else
                {
                    timeTextView.Text = (int)span.TotalHours + " " + this.context.GetString(Resource.String.HoursAgo);
                }
            }
            else if (span.TotalDays >= 1 && span.TotalDays < 7)
            {
                // Example: 36 hours is 1.5 days and shows ADayAgo, and 6.2 days gives "6 ".
                if (span.TotalDays < 2)
                {
                    timeTextView.SetText(Resource.String.ADayAgo);
                }
                else
                {
                    timeTextView.Text = (int)span.TotalDays + " " + this.context.GetString(Resource.String.DaysAgo);
                }
            }
            else if (span.TotalDays >= 7 && span.TotalDays < 30)
            {
                // Example: 10 days shows AWeekAgo, and 20 days gives (int)20 / 7 = 2 weeks.
                if (span.TotalDays < 14)
                {
                    timeTextView.SetText(Resource.String.AWeekAgo);
                }
                else
                {
                    timeTextView.Text = ((int)span.TotalDays / 7) + " " + this.context.GetString(Resource.String.WeeksAgo);
                }
            }
            else if (span.TotalDays >= 30 && span.TotalDays < 365)
            {
                // Example: 45 days shows AMonthAgo, and 100 days gives 100 / 30 = 3 months.
                if (span.TotalDays < 60)
                {
                    timeTextView.SetText(Resource.String.AMonthAgo);
                }
                else
                {
                    // Months count as 30 days, so 364 days reads as 12 months.
                    timeTextView.Text = ((int)span.TotalDays / 30) + " " + this.context.GetString(Resource.String.MonthsAgo);
                }
            }
            else if (span.TotalDays >= 365)
            {
                // Example: 400 days shows AYearAgo, and 800 days gives 800 / 365 = 2 years.
                if (span.TotalDays < 730)
                {
                    timeTextView.SetText(Resource.String.AYearAgo);
                }
                else
                {
                    timeTextView.Text = ((int)span.TotalDays / 365) + " " + this.context.GetString(Resource.String.YearsAgo);
                }
            }

            return newView;

        }
    }

    /// <summary>
    /// Loads a circular bitmap for an ImageButton off the UI thread, then shows it scaled to the
    /// button or sets a default picture chosen by gender.
    /// </summary>
    public class bnLoader : AsyncTask
    {
        public ImageButton v;
        private string path;
        private string gender;
        private Android.Graphics.Bitmap bm;
        public bnLoader(ImageButton v, string path, string gender)
        {
            this.v = v;
            this.path = path;
            this.gender = gender;
        }
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Runs on a background thread. The bitmap is kept in a field for OnPostExecute, and
            // the returned value is not read there.
            bm = ImageAssetManager.GetCircle(path);
            return true;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            // Runs on the UI thread after the load. The bitmap is scaled to the button's current
            // Width and Height, so the button should already be laid out.
            if (bm != null && v != null)
            {
                v.SetImageBitmap(Android.Graphics.Bitmap.CreateScaledBitmap(bm, v.Width, v.Height, true));
            }
            else
            {
                // The fallback compares gender with the exact strings "Female" and "Male". Any
                // other value, including null, gets the neutral picture.
                if (gender == "Female")
                {
                    v.SetImageResource(Resource.Drawable.female_default_pic);
                }
                else if (gender == "Male")
                {
                    v.SetImageResource(Resource.Drawable.male_default_pic);
                }
                else
                {
                    v.SetImageResource(Resource.Drawable.neutral_default_pic);
                }
            }
        }
    }
}
