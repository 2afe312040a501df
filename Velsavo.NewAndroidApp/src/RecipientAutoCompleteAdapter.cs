/*
 * Turns a list of participants into suggestion rows, each showing name, profile photo, power
 * level, trust ring and trust bar. The list is held by reference, so the position from a row click
 * indexes the same list the caller owns.
 */
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
namespace Velsavo.NewAndroidApp
{
    public class RecipientAutoCompleteAdapter : BaseAdapter<Participent>
    {
        private List<Participent> participants;
        private Android.App.Activity context;
        public RecipientAutoCompleteAdapter(Android.App.Activity context, List<Participent> participants)
        {
            this.context = context;
            this.participants = participants;
        }

        /// <summary>
        /// Position serves as the id, since rows are not tied to stable ids.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override Participent this[int index]
        {
            get { return participants[index]; }
        }

        public override int Count
        {
            get { return participants.Count; }
        }

        /// <summary>
        /// Inflates a row and caches its views in a UserInfoViewHolder only when no recycled view
        /// is given, then binds every field anew, so a reused row shows nothing from its earlier
        /// participant.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            UserInfoViewHolder holder;
            var participant = participants[position];
            View rowView = convertView;
            if (rowView == null)
            {
                rowView = context.LayoutInflater.Inflate(Resource.Layout.row_message_recipientlist_item, null);
                holder = new UserInfoViewHolder();
                holder.userName = rowView.FindViewById<TextView>(Resource.Id.txt_searchNameResult);
                holder.imgUserProfile = rowView.FindViewById<ImageView>(Resource.Id.imgUserProfile);
                holder.imgPowerUserLevel = rowView.FindViewById<ImageView>(Resource.Id.imgPowerUserLevel);
                holder.ringProgressView = rowView.FindViewById<ColorfulRingProgressView>(Resource.Id.feedsRingProgressView);
                holder.trustBuiltProgressBar = rowView.FindViewById<RoundCornerProgressBar>(Resource.Id.feedsTrustBarProgressBar);
                rowView.Tag = holder;
            }
            else
            {
                holder = rowView.Tag as UserInfoViewHolder;
            }
            // Uses the profile photo stored under key 80 together with the gender.
            TrustFlowUserImageUtility.SetUserImage(holder.imgUserProfile, participant.UserInfo.profilePhotos[80], participant.UserInfo.gender);
            TrustFlowUserImageUtility.SetPowerLevel(holder.imgPowerUserLevel, participant.UserInfo.powerLevel);
            holder.ringProgressView.SetPercent((float)participant.UserInfo.TrustLoopPercentage);
            holder.trustBuiltProgressBar.SetProgress((float)participant.UserInfo.TrustBarPercentage);

            holder.userName.Text = participant.UserInfo.name;
            return rowView;

        }
    }
}
