/*
 * Lets the user pick a Facebook page, or their own profile, and submits that choice. OnCreate
 * builds the list with the user's own profile first, under ID "-1", followed by the pages passed
 * in the intent as parcelables, and binds it to FacebookPageSelectionAdapter. Tapping a row
 * updates SelectedPage and the static SelectedIndex, which the adapter reads to highlight that
 * row. Submit sends the selected page ID and closes the screen even if the call throws.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "FacebookPageSelectionActivity")]
    public class FacebookPageSelectionActivity : Activity
    {

        #region UI declaration
        private readonly string TAG = "FacebookPageSelectionActivity";
        private FacebookPage SelectedPage;
        ListView ListViewFBPages;
        FacebookPageSelectionAdapter ListViewFBPagesAdapter;

        #endregion

        /// <summary>
        /// Static so the adapter can read the highlighted position without holding the activity. It
        /// is shared across instances and reset to 0 in each OnCreate.
        /// </summary>
        public static int SelectedIndex;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActionBar.SetDisplayShowCustomEnabled(true);
            ActionBar.SetDisplayShowHomeEnabled(false);
            ActionBar.SetDisplayShowTitleEnabled(false);
            ActionBar.SetCustomView(Resource.Layout.ActionBarBackAndUpgrade);

            SetContentView(Resource.Layout.FacebookPageSelection);

            // A missing extra becomes an empty string, which the adapter treats as having no
            // image.
            string userImageURL = Intent.GetStringExtra("userImageURL") ?? "";
            var facebookPages = Intent.GetParcelableArrayListExtra("facebookPages");
            List<FacebookPage> pages = new List<FacebookPage>();
            // Entry 0 is the user's own profile, with ID "-1", the intent's image URL and an empty
            // name and token. The adapter gives position 0 its own label.
            FacebookPage me = new FacebookPage("-1", "", userImageURL, "");
            pages.Add(me);
            SelectedPage = me;
            SelectedIndex = 0;
            // Without the extra, the list holds only the own-profile row.
            if (facebookPages != null) {
                // Each parcel item is copied into a FacebookPage, and the items keep the order
                // they arrived in after entry 0.
                foreach (ParcelableFacebookPage item in facebookPages)
                {
                    pages.Add(new FacebookPage(item.Id, item.Name, item.ThumbnailURL, item.Token));
                }

            }

            Button btnBack= FindViewById<Button>(Resource.Id.ActionBarBack);
            Button btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
            ListViewFBPages = FindViewById<ListView>(Resource.Id.listViewFacebookPages);
            ListViewFBPagesAdapter = new FacebookPageSelectionAdapter(this, pages);
            ListViewFBPages.Adapter = ListViewFBPagesAdapter;
            ListViewFBPages.ItemClick += listViewFBPagesItemClick;
            btnSubmit.Click += BtnSubmitClick;
            btnBack.Click += (object s, EventArgs e) =>{
                OnBackPressed();
            };
        }

        async void BtnSubmitClick(object sender, EventArgs e)
        {
            try
            {
                // Sends "selected" with the chosen page ID, which is "-1" for the own profile,
                // using MainActivity's shared authentication.
                await new StatusUpdater().getFacebookPostPage("selected", SelectedPage.Id, MainActivity.authentication);
            }
            catch (Exception ex)
            {
                // A failed request is only logged, and Finish still runs afterwards.
                Android.Util.Log.Debug(TAG, ex.Message);
            }
            Finish();
        }

        void listViewFBPagesItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The list hands back a Java object, so Cast unwraps the managed FacebookPage from it.
            // NotifyDataSetChanged then redraws the rows so the highlight follows the new
            // SelectedIndex.
            SelectedPage = ListViewFBPages.GetItemAtPosition(e.Position).Cast<FacebookPage>();
            SelectedIndex = e.Position;
            ListViewFBPagesAdapter.NotifyDataSetChanged();

        }
    }
}
