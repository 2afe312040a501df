/*
 * Shows the bidding history for one marketplace listing. It fetches the listing by the encoded ID
 * from the intent and copies each bid into a Story. It then fetches user details for all bidders
 * in one request and fills each Story from it before handing the list to a BiddingHistoryAdapter.
 * A WebException on either request leaves the list view without an adapter.
 */
using System;
using Android.Content;
using System.Net;
using Android.App;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
using System.Linq.Expressions;
using Android.Util;
using Android.Provider;
using Android.Graphics;
using Android.Views;



namespace Velsavo.NewAndroidApp
{
	[Activity (Label = "BiddingHistoryActivity")]			
	public class BiddingHistoryActivity : Activity
	{ 
		/// <summary>
		/// One Story per bid, in the order the bids arrived, filled in two passes: bid data first
		/// and user data second.
		/// </summary>
		private List<Story> stories = null;
		private  bool getting = false;
		private AuctionBidMobile[] bids;
		private ListView BiddingListView;
		private BiddingHistoryAdapter adapter;

		protected async override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.BiddingHistory);
			this.Title = "";
			ActionBar.SetCustomView(Resource.Layout.CustomActionBar);
			ActionBar.SetDisplayShowCustomEnabled(true);
			var backButton = FindViewById<Button>(Resource.Id.btnBack);
			backButton.SetText(Resource.String.back1);
			backButton.Click += (sender, e) => {
				this.Finish ();
			};

			var listingIDString = Intent.GetStringExtra("EncodedListingID"); //Optional parameter

			var getHandler = new MarketPlace ();
			MarketPlaceItemHandlerResult result = null;
			try {
				result = await getHandler.getItemInfo (listingIDString, MainActivity.authentication);
			} catch (WebException) {
				result = null;
			}
			if (result != null) {
				bids = result.uniqueBids;
				stories = new List<Story> (bids.Length);
				// User numbers as strings, one per bid in the same order, sent together in a
				// single user lookup.
				var IDs = new List<string> ();
				for (int i = 0; i < bids.Length; i++) {
					var tempstory = new Story ();
					tempstory.UserNumber = bids [i].UserNo;
					tempstory.BidAmount = bids [i].AuctionBidAmount;
					tempstory.PostTime = bids [i].CreateDate;
					tempstory.auctionID = bids [i].AuctionID;
					IDs.Add (bids [i].UserNo.ToString ());
					stories.Add (tempstory);
				}	


				var UserFinder = new UserInfoGetter ();
				UserInfoHandlerResult UserInfoList = null;
				try {
					UserInfoList = await UserFinder.GetUserInfo (IDs, MainActivity.authentication);
				} catch (WebException) {
					return;
				}

				for (int i = 0; i < stories.Count; i++) {
					var tempstory = stories [i];
					// The users collection is indexed by each story's user number, so every bidder
					// must be present in the result. The photo is the entry at 80 of that user's
					// profilePhotos.
					tempstory.UserName = UserInfoList.users [tempstory.UserNumber].name;
					tempstory.UserImage = UserInfoList.users [tempstory.UserNumber].profilePhotos [80];
					tempstory.gender = UserInfoList.users [tempstory.UserNumber].gender;
					tempstory.PowerLevel = UserInfoList.users [tempstory.UserNumber].powerLevel;
					tempstory.FirstName = UserInfoList.users [tempstory.UserNumber].firstName;
					tempstory.LastName = UserInfoList.users [tempstory.UserNumber].lastName;
					tempstory.UserInformation = UserInfoList.users [tempstory.UserNumber];
				}

				// The adapter is attached only after both requests succeed, so rows never render
				// without user data.
				BiddingListView = FindViewById<ListView> (Resource.Id.BidsListView);
				adapter = new BiddingHistoryAdapter (BiddingListView, this, stories);
				BiddingListView.Adapter = adapter;

			}
		}
	}
}
