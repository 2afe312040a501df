/*
 * Fills a list of users who liked something: each row shows the user's photo, power level, trust
 * ring and trust bar, the name, and friend and fan buttons that are hidden on the viewer's own
 * row. Click handlers are attached once, when a row view is first inflated. They find their like
 * through the position that GetView writes into each button's Tag on every bind, so a recycled row
 * acts on the like it currently shows. The fan button calls the server and, on success, flips
 * followedByVisitor on the Like, so later binds keep showing the new state. Tapping the info bar
 * fetches the user's ID and opens the profile web view.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
    public class LikeListAdapter : BaseAdapter
    {
        /// <summary>
        /// The adapter reads this list by position and neither copies nor refreshes it.
        /// </summary>
        private List<Like> list;
        private Activity context;
        public LikeListAdapter(Activity context, List<Like> list)
        {
            this.context = context;
            this.list = list;
        }

        public override int Count
        {
            get { return list.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return 0;
        }
        /// <summary>
        /// Inflates a row and its handlers only when no recycled view is offered; otherwise the
        /// holder comes back from the view's Tag. Binding and Tag positions are refreshed in both
        /// cases.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LikerViewHolder holder = null;
            Like like = list[position];
            if (convertView == null)
            {
                holder = new LikerViewHolder();
                convertView = context.LayoutInflater.Inflate(Resource.Layout.item_userinfo, parent, false);
                holder.imageButton = convertView.FindViewById<RelativeLayout>(Resource.Id.likerInfoBar);
                holder.imgUserProfile = convertView.FindViewById<ImageView>(Resource.Id.imgUserProfile);
                holder.imgPowerUserLevel = convertView.FindViewById<ImageView>(Resource.Id.imgPowerUserLevel);
                holder.ringProgressView = convertView.FindViewById<ColorfulRingProgressView>(Resource.Id.feedsRingProgressView);
                holder.trustBuiltProgressBar = convertView.FindViewById<RoundCornerProgressBar>(Resource.Id.feedsTrustBarProgressBar);
                holder.userNameTextView = convertView.FindViewById<TextView>(Resource.Id.userName);
                holder.FriendButton = convertView.FindViewById<ImageButton>(Resource.Id.FriendButton);
                holder.FanButton = convertView.FindViewById<ImageButton>(Resource.Id.FanButton);
                holder.ButtonSection = convertView.FindViewById<LinearLayout>(Resource.Id.ActionButtonSection);

                // The position comes from the sender's Tag and not from a captured variable,
                // because the same handler serves whichever like the recycled row shows later.
                holder.imageButton.Click += async delegate (object sender, EventArgs e)
                {
                    int likerPosition = (int)((RelativeLayout)sender).Tag;
                    var liker = list[likerPosition];
                    // A ProfileBaseURL stored in the default shared preferences replaces the
                    // built-in base; the user ID is appended to it.
                    var baseURL = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(context).GetString("ProfileBaseURL", PROFILEBASE_URL);
                    var userNumbers = new List<string>();
                    userNumbers.Add(liker.UserNumber.ToString());
                    var result = await new UserInfoGetter().GetUserInfo(userNumbers, MainActivity.authentication);
                    // GetUserInfo reports a failed request as a result without users; the tap then
                    // does nothing.
                    if (result.users == null)
                    {
                        return;
                    }
                    // The users result is keyed by user number, so the liker's own number finds
                    // its entry.
                    var userID = result.users[liker.UserNumber].userID;
                    var mobileProfileURL = baseURL + userID;
                   // NewTask and ClearTask open the liker's profile fresh, as StoryDetailAdapter does.
                   context.StartActivity(new Intent(context, typeof(MobileProfileWebViewActivity)).PutExtra("URL", mobileProfileURL).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                };

                holder.FriendButton.Click += delegate (object sender, EventArgs e)
                {
                    int likerPosition = (int)((ImageButton)sender).Tag;
                    var liker = list[likerPosition];

                    Intent friendCategoryIntent = new Intent(context, typeof(FriendCategoryActivity));
                    friendCategoryIntent.PutExtra("USERID", liker.UserNumber.ToString());
                    // The user number is passed as a string under USERID, along with the ACTION
                    // value 1.
                    friendCategoryIntent.PutExtra("ACTION", 1);
                    context.StartActivity(friendCategoryIntent);
                };

                // Toggles fan state: a followed liker is un-fanned and any other is fanned. A
                // network error leaves the flag and the icon unchanged.
                holder.FanButton.Click += async delegate (object sender, EventArgs e)
                {
                    int likerPosition = (int)((ImageButton)sender).Tag;
                    var liker = list[likerPosition];
                    var userInfoGetter = new UserInfoGetter();
                    if (liker.Relationship.followedByVisitor)
                    {
                        FollowUserHandlerResult result;
                        try
                        {
                            result = await userInfoGetter.fanAction(liker.UserNumber, FanActionType.UNFAN, MainActivity.authentication);
                        }
                        catch (System.Net.WebException)
                        {
                            return;
                        }

                        if (result.success)
                        {
                            liker.Relationship.followedByVisitor = false;
                            // holder belongs to this row view for its whole life, so the icon
                            // changes on the row that was tapped.
                            holder.FanButton.SetImageResource(Resource.Drawable.not_fan);
                        }

                    }
                    else
                    {
                        FollowUserHandlerResult result;
                        try
                        {
                            result = await userInfoGetter.fanAction(liker.UserNumber, FanActionType.FAN, MainActivity.authentication);
                        }
                        catch (System.Net.WebException)
                        {
                            return;
                        }
                        if (result.success)
                        {
                            liker.Relationship.followedByVisitor = true;
                            holder.FanButton.SetImageResource(Resource.Drawable.fan);
                        }
                    }
                };
                // The holder is stored in the view's Tag so a recycled view skips the FindViewById
                // calls.
                convertView.Tag = holder;
            }
            else
            {
                holder = (LikerViewHolder)convertView.Tag;
            }
            BindLikerInfoData(holder, like);
            // Written on every bind, after handlers were attached, so each tap reads the current
            // position.
            holder.FriendButton.Tag = position;
            holder.imageButton.Tag = position;
            holder.FanButton.Tag = position;
            return convertView;
        }
        /// <summary>
        /// Fallback profile base, used when no ProfileBaseURL preference is stored.
        /// </summary>
        private static readonly string PROFILEBASE_URL = "http://profile.example/Profile/NewCustomProfile.aspx?u=";
        /// <summary>
        /// Adds the name, the two action buttons and their section to the shared user row views.
        /// </summary>
        public class LikerViewHolder : UserInfoViewHolder
        {
            public TextView userNameTextView { get; set; }
            public ImageButton FriendButton { get; set; }
            public ImageButton FanButton { get; set; }
            public LinearLayout ButtonSection { get; set; }
        }


        /// <summary>
        /// Copies one like's values into the row's views, showing or hiding each part by its value.
        /// </summary>
        private void BindLikerInfoData(LikerViewHolder holder, Like like)
        {
            // A zero percentage hides the ring with Invisible, so the row keeps its layout.
            if (like.TrustLoopPercentage == 0)
            {
                holder.ringProgressView.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.ringProgressView.Visibility = ViewStates.Visible;
                holder.ringProgressView.SetPercent(like.TrustLoopPercentage);
            }

            if (like.TrustBarPercentage == 0)
            {
                holder.trustBuiltProgressBar.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.trustBuiltProgressBar.Visibility = ViewStates.Visible;
                holder.trustBuiltProgressBar.SetProgress(like.TrustBarPercentage);
            }

            // The ImageView's Tag holds the URL last loaded into it; an unchanged URL skips a
            // reload when the row is rebound.
            string currentUserImageUrl = (string)(holder.imgUserProfile.Tag);
            string newUserImageUrl = like.UserImage;
            if (string.IsNullOrEmpty(currentUserImageUrl) || !currentUserImageUrl.Equals(newUserImageUrl))
            {
                // The earlier load is cancelled first, so a slower image for the row's previous
                // like does not replace the new one.
                if (holder.changeDefinedUserImageTask != null)
                {
                    holder.changeDefinedUserImageTask.Cancel(true);
                }
                holder.changeDefinedUserImageTask = new ChangeDefinedUserImageTask(newUserImageUrl, holder.imgUserProfile);
                holder.changeDefinedUserImageTask.Execute();
                holder.imgUserProfile.Tag = newUserImageUrl;
            }


            TrustFlowUserImageUtility.SetPowerLevel(holder.imgPowerUserLevel, like.PowerLevel);

            holder.userNameTextView.Text = like.UserName;

            ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
            // The viewer's own user number, 0 when none is stored; a like with that number has no
            // action buttons.
            int myUserNumber = sharedPreferences.GetInt("UserNumber", 0);
            if (like.UserNumber == myUserNumber)
            {
                holder.ButtonSection.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.ButtonSection.Visibility = ViewStates.Visible;

                if (like.Relationship.friendshipStatusValue == FriendshipStatus.NoAgreement)
                {
                    holder.FriendButton.SetImageResource(Resource.Drawable.not_friend);
                }
                else if (like.Relationship.friendshipStatusValue == FriendshipStatus.MutualAgreement)
                {
                    holder.FriendButton.SetImageResource(Resource.Drawable.friend);
                }
                else if (like.Relationship.friendshipStatusValue == FriendshipStatus.TargetAgreement)
                {
                    holder.FriendButton.SetImageResource(Resource.Drawable.friend_waiting_accept);
                }
                else
                {
                    holder.FriendButton.SetImageResource(Resource.Drawable.friend_waiting_request);
                }

                if (like.Relationship.followedByVisitor)
                {
                    holder.FanButton.SetImageResource(Resource.Drawable.fan);
                }
                else
                {
                    holder.FanButton.SetImageResource(Resource.Drawable.not_fan);
                }
            }

        }

    }
}
