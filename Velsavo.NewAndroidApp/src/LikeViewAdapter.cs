namespace Velsavo.NewAndroidApp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.OS;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    /// <summary>
    /// Content class for a like on a story. The class stores all required information for a LikeView.
    /// </summary>
    public class Like
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Velsavo.NewAndroidApp.Like"/> class.
        /// </summary>
        public Like()
        {
        }

        /// <summary>
        /// Gets or sets the like identifier.
        /// </summary>
        /// <value>The like identifier.</value>
        public int LikeID { get; set; }

        /// <summary>
        /// Gets or sets the user number.
        /// </summary>
        /// <value>The user number.</value>
        public int UserNumber { get; set; }

        /// <summary>
        /// Gets or sets the user image.
        /// </summary>
        /// <value>The user image.</value>
        public string UserImage { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the power level of the user.
        /// </summary>
        /// <value>The power level.</value>
        public short PowerLevel { get; set; }

        /// <summary>
        /// Gets or sets the gender of the user.
        /// </summary>
        /// <value>The gender.</value>
        public string gender { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get; set; }        

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the trust loop percentage of the user. This is used to generate loops in the profile image.
        /// </summary>
        /// <value>The trust loop percentage.</value>
        public float TrustLoopPercentage { get; set; }

        /// <summary>
        /// Gets or sets the trust bar percentage of the user. This is used to generate the percentage bar 
        /// at the bottom of the image.
        /// </summary>
        /// <value>The trust bar percentage.</value>
        public float TrustBarPercentage { get; set; }

        /// <summary>
        /// Gets or sets the relationship between the user and the server.
        /// </summary>
        /// <value>The relationship.</value>
        public RelationshipStatus Relationship { get; set; }
    }

    /// <summary>
    /// Activity showing the like list for a story.
    /// </summary>
    [Activity(Label = "LikeListActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LikeListActivity : Activity
    {
        /// <summary>
        /// The getting flag limits the scroll handler to one page request at a time. getMoreLikes
        /// clears it after likes are added or when a request fails.
        /// </summary>
        private ListView LikeListView;
        private List<Like> LikeList;
        private LikeListAdapter adapter;
        private bool getting;
        private string likeListURL;
        private string newerURL;
        private string olderURL;
        private List<string> LikerList;

        /// <summary>
        /// Overrides the back button. Finishes the activity when pressed.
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
        /// <param name="bundle">Standard Android parameter.</param>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Initialize the action bar.
            this.SetContentView(Resource.Layout.LikeList_Main);
            this.Title = string.Empty;
            this.ActionBar.SetCustomView(Resource.Layout.Action_Bar);
            this.ActionBar.SetDisplayShowCustomEnabled(true);
            Button BackButton = this.FindViewById<Button>(Resource.Id.BackButton);
            BackButton.SetText(Resource.String.Loops);
            BackButton.Click += (sender, e) =>
                {
                    this.Finish();
                };

            //Use a extra to find out wherether this list come from a story or a photo.
            int ListObject = int.Parse(this.Intent.GetStringExtra("Object"));
            if (ListObject == 1)
            {
                this.likeListURL = this.Intent.GetStringExtra("LikeListURL");

                NewsFeedUpdater nwf = new NewsFeedUpdater();
                FanFeedStoryLikeListHandlerResult result;
                try
                {
                    result = await nwf.getStoryLikeList(this.likeListURL, 50, MainActivity.authentication);
                }
                catch (WebException)
                {
                    return;
                }

                // Both paging URLs are kept. Scrolling uses olderURL, and getMoreLikes(true) uses
                // newerURL.
                this.newerURL = result.newerLikeURL;
                this.olderURL = result.olderLikeURL;

                this.LikeList = new List<Like>();
                DataOrganize(result, this.LikeList);
            }
            else
            {
                // Photo likers come entirely from the intent, so no paging URL exists. That is why
                // the scroll handler is attached only for stories.
                this.LikerList = this.Intent.GetStringArrayListExtra("PhotoLikerList").ToList();
                this.LikeList = new List<Like>();
                DataOrganizeFoPhoto(this.LikerList, this.LikeList);
            }

            this.LikeListView = this.FindViewById<ListView>(Resource.Id.LikeListView);

            // The same user number list drives both the info request and the relationship request.
            // Both results are indexed by these numbers.
            List<string> UserNumberList = UserNumberOrganize(this.LikeList);

            UserInfoGetter userInfoGetter = new UserInfoGetter();

            UserInfoHandlerResult UserInfoList;
            try
            {
                UserInfoList = await userInfoGetter.GetUserInfo(UserNumberList, MainActivity.authentication);
            }
            catch (WebException)
            {
                // A failure in either request returns before an adapter is set, leaving the list
                // empty.
                return;
            }

            RelationshipStatusHandlerResult relation;
            try
            {
                relation = await userInfoGetter.getRelationship(UserNumberList, MainActivity.authentication);
            }
            catch (WebException)
            {
                return;
            }

            UserInfoOrganize(this.LikeList, UserInfoList, relation);

            this.adapter = new LikeListAdapter(this, this.LikeList);
            this.LikeListView.Adapter = this.adapter;
            //Handle the Scroll event.
            if (ListObject == 1)
            {
                // With 20 rows, a fetch of older likes starts once LastVisiblePosition reaches 18.
                this.LikeListView.Scroll += async (sender, e) =>
                {
                    // When the view is near by the end of list, Try to get more.
                    if (this.LikeListView.LastVisiblePosition >= (this.LikeListView.Count - 2))
                    {
                        if (!this.getting)
                        {
                            // The getting flag makes sure this will not be fired multiple times.
                            this.getting = true;
                            await this.getMoreLikes(false);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Processes data from the photo information to a Like class.
        /// </summary>
        /// <param name="LikerIDList">Liker identifier list.</param>
        /// <param name="likelist">Likelist.</param>
        public void DataOrganizeFoPhoto(List<string> LikerIDList, List<Like> likelist)
        {
            for (int i = 0; i < LikerIDList.Count; ++i)
            {
                Like l = new Like();
                // Each liker ID is parsed as an int. A non-numeric ID throws and stops the screen
                // from loading.
                l.UserNumber = int.Parse(LikerIDList[i]);
                likelist.Add(l);
            }
        }

        /// <summary>
        /// Processes data from the FanFeedStoryLikeListHandlerResult to a Like class.
        /// </summary>
        /// <param name="input">Input.</param>
        /// <param name="likelist">Likelist.</param>
        public void DataOrganize(FanFeedStoryLikeListHandlerResult input, List<Like> likelist)
        {
            var list = new List<FanFeedLikeSummary>(input.likes);
            for (int i = 0; i < list.Count; ++i)
            {
                Like l = new Like();
                l.UserNumber = list[i].liker;
                likelist.Add(l);
            }

            // Story likes are reversed when the server reports the Newer direction. Comments are
            // reversed on Older instead.
            if (input.likeSortDirectionValue == Velsavo.NewAndroidApp.ListSortDirection.Newer)
            {
                likelist.Reverse();
            }
        }

        /// <summary>
        /// Returns a list of user numbers from a likelist.
        /// </summary>
        /// <returns>The number organize.</returns>
        /// <param name="likelist">Likelist.</param>
        public List<string> UserNumberOrganize(List<Like> likelist)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < likelist.Count; ++i)
            {
                list.Add(likelist[i].UserNumber.ToString());
            }

            return list;
        }

        /// <summary>
        /// Input information to a likelist.
        /// </summary>
        /// <param name="likelist">Likelist.</param>
        /// <param name="UserInfoList">User info list.</param>
        /// <param name="relation">Relation.</param>
        public void UserInfoOrganize(List<Like> likelist, UserInfoHandlerResult UserInfoList, RelationshipStatusHandlerResult relation)
        {
            for (int i = 0; i < likelist.Count; ++i)
            {
                Like current = likelist[i];
                // Indexing by user number throws KeyNotFoundException if the server left a user
                // out of either response.
                UserInfo info = UserInfoList.users[current.UserNumber];

                current.UserName = info.name;
                // The profile photo is taken from key 80, the same key the comment list uses.
                current.UserImage = info.profilePhotos[80];
                current.gender = info.gender;
                current.PowerLevel = info.powerLevel;
                current.FirstName = info.firstName;
                current.LastName = info.lastName;
                current.TrustBarPercentage = (float)info.TrustBarPercentage;
                current.TrustLoopPercentage = (float)info.TrustLoopPercentage;
                current.Relationship = relation.statuses[current.UserNumber];
            }
        }

        /// <summary>
        /// Gets more likes from the server and adds them to the start or the end of the current like list.
        /// </summary>
        /// <param name="newer">Whether to get newer likes and insert them at the start. 
        /// False gets older likes and appends them.</param>
        /// <returns>N/A.</returns>
        public async System.Threading.Tasks.Task getMoreLikes(bool newer)
        {
            // Fetches one page in the given direction, fills in user details and relationships,
            // and then updates the list. Any WebException returns without changing the list.
            NewsFeedUpdater nfu = new NewsFeedUpdater();
            FanFeedStoryLikeListHandlerResult result;
            try
            {
                if (newer)
                {
                    result = await nfu.getMoreStoryLikes(this.newerURL, MainActivity.authentication);
                    // Only the URL for the direction used is advanced. The other URL keeps the
                    // value from the earlier response.
                    this.newerURL = result.newerLikeURL;
                }
                else
                {
                    result = await nfu.getMoreStoryLikes(this.olderURL, MainActivity.authentication);
                    this.olderURL = result.olderLikeURL;
                }
            }
            catch (WebException)
            {
                this.getting = false;
                return;
            }

            // An empty or missing page ends the call without changing the list.
            if (result.likes == null || result.likes.Length == 0)
            {
                return;
            }

            List<Like> moreLikes = new List<Like>();

            DataOrganize(result, moreLikes);

            List<string> UserNumberList = UserNumberOrganize(moreLikes);
            UserInfoGetter userInfoGetter = new UserInfoGetter();

            UserInfoHandlerResult UserInfoList;
            try
            {
                UserInfoList = await userInfoGetter.GetUserInfo(UserNumberList, MainActivity.authentication);
            }
            catch (WebException)
            {
                this.getting = false;
                return;
            }
            // GetUserInfo reports a failed request as a result without users.
            if (UserInfoList.users == null)
            {
                this.getting = false;
                return;
            }

            RelationshipStatusHandlerResult relation;
            try
            {
                relation = await userInfoGetter.getRelationship(UserNumberList, MainActivity.authentication);
            }
            catch (WebException)
            {
                this.getting = false;
                return;
            }

            UserInfoOrganize(moreLikes, UserInfoList, relation);

            if (newer)
            {
                // Newer likes go to the top and older likes to the bottom. Each page is first put
                // in display order by DataOrganize.
                this.LikeList.InsertRange(0, moreLikes);
            }
            else
            {
                this.LikeList.AddRange(moreLikes);
            }

            this.adapter.NotifyDataSetChanged();
            this.getting = false;
        }
    }
}
