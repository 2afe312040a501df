/*
 * Holds the views of one row so the list adapter can reuse them without repeated lookups; it
 * derives from Java.Lang.Object so it can be stored in a View's Tag.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
	public class TrustFlowUserInfoViewHolder : Java.Lang.Object
	{
		//Trusted People List
		public TextView txtFirstName, txtLastName;
        public TextView txtTrustBuiltDescription;
		public Button btnMessage;
		public RoundCornerProgressBar trustBuiltProgressBar;
		public ColorfulRingProgressView trustLoopProgressBar;
		public ImageView imgTrust,imgUserProfile, imgUserPowerLevel,imgCircleOfTrust;
		/// <summary>
		/// The image download running for imgUserProfile; the adapter cancels it before starting
		/// another one.
		/// </summary>
		public AsyncTask changeDefinedUserImageTask;

		//in Trust Flow Profile page
		public RoundCornerProgressBar profileTrustBuiltProgressBar;
		public ColorfulRingProgressView profileTrustLoopProgressBar;
		public TextView txtName, txtCountry, txtDistance;
		public TextView txtTransactionCount, txtCloseLoop;
	}
}
