/*
 * Lets the user edit an item's headline and description and returns both to the calling activity.
 * The action bar is replaced with a custom view holding Save and Close buttons. Both fields are
 * prefilled from the starting intent, and live character counters turn red near each limit. Save
 * requires both fields, adds a copy of the name shortened to 20 characters for button display, and
 * finishes with Result.Ok; Close finishes with Result.Canceled.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using System.Net.Http;

namespace Velsavo.NewAndroidApp
{
    [Activity(
        Label = "Sell",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProductListingItemInfoPage : Activity
    {
        /// <summary>
        /// The counter texts repeat 80 and 1000 as literals, so changing a limit here means
        /// changing the matching format string too.
        /// </summary>
        private static readonly int ITEM_NAME_MAX_LENGTH_FOR_BUTTON = 20;
        private static readonly int HEADLINE_LIMIT = 80;
        private static readonly int DESCRIPTION_LIMIT = 1000;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            ActionBar.SetDisplayShowCustomEnabled(true);
            ActionBar.SetDisplayShowHomeEnabled(false);
            ActionBar.SetDisplayShowTitleEnabled(false);

            LayoutInflater inflator = (LayoutInflater)ApplicationContext.GetSystemService("layout_inflater");
            // Inflated without a parent, so the layout parameters are supplied explicitly to make
            // the view fill the action bar.
            View v = inflator.Inflate(Resource.Layout.CollectInfoActionBar, null);
            var lp = new ActionBar.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ActionBar.SetCustomView(v, lp);

            SetContentView(Resource.Layout.AltProductDetailsPage);

            EditText editItemHeadline = FindViewById<EditText>(Resource.Id.ET_ItemHeadline);

            TextView txtItemHeadlineCharacterCounter = FindViewById<TextView>(Resource.Id.ET_ItemHeadline_CharacterCounter);
            editItemHeadline.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                // The counter turns red within 10 characters of the limit: at 70 of 80 headline
                // characters, or 990 of 1000 description characters.
                if (editItemHeadline.Text.Length >= (HEADLINE_LIMIT - 10))
                {
                    txtItemHeadlineCharacterCounter.SetTextColor(Color.Red);
                }
                else
                {
                    txtItemHeadlineCharacterCounter.SetTextColor(Color.ParseColor("#3B5998"));

                }

                txtItemHeadlineCharacterCounter.Text =  String.Format("{0}/80", editItemHeadline.Text.Length);
            };

            EditText editItemDescription = FindViewById<EditText>(Resource.Id.ET_ItemDescription);

            TextView txtItemDescriptionCharacterCounter = FindViewById<TextView>(Resource.Id.ET_ItemDescription_CharacterCounter);
            editItemDescription.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if (editItemDescription.Text.Length >= (DESCRIPTION_LIMIT - 10))
                {
                    txtItemDescriptionCharacterCounter.SetTextColor(Color.Red);
                }
                else
                {
                    txtItemDescriptionCharacterCounter.SetTextColor(Color.ParseColor("#3B5998"));
                }

                txtItemDescriptionCharacterCounter.Text = String.Format("{0}/1000", editItemDescription.Text.Length);
            };

            // Set after the handlers are attached, so prefilled text also updates both counters. A
            // missing extra becomes an empty string.
            editItemHeadline.Text = this.Intent.GetStringExtra("ItemName") ?? "";
            editItemDescription.Text = this.Intent.GetStringExtra("ItemDescription") ?? "";

            // Save and Close live in the custom action bar view, so they are looked up on v rather
            // than on the activity.
            Button btnSave = v.FindViewById<Button>(Resource.Id.btn);
            btnSave.Text = "Save";
            btnSave.Click += delegate
            {
                // If either field is empty, a toast is shown and the activity stays open without
                // saving.
                if (string.IsNullOrEmpty(editItemHeadline.Text) || string.IsNullOrEmpty(editItemDescription.Text)) {
                    Toast.MakeText(this, "Please fill out both item name and description", ToastLength.Short).Show();
                    return;
                }

                string shortenedItemName;

                // Names of 20 characters or fewer pass through unchanged; longer names go through
                // Utilities.Truncate with a limit of 20.
                if (editItemHeadline.Text.Length > ITEM_NAME_MAX_LENGTH_FOR_BUTTON)
                {
                    shortenedItemName = Utilities.Truncate(editItemHeadline.Text, ITEM_NAME_MAX_LENGTH_FOR_BUTTON);
                }
                else
                {
                    shortenedItemName = editItemHeadline.Text;
                }

                // TrucItemName carries the shortened name; ItemName and ItemDescription carry the
                // full texts.
                var resultIntent = new Intent()
                    .PutExtra("TrucItemName", shortenedItemName)
                    .PutExtra("ItemName", editItemHeadline.Text)
                    .PutExtra("ItemDescription", editItemDescription.Text);

                SetResult(Result.Ok, resultIntent);

                Finish();
            };

            // Set up close button click event

            Button btnClose = v.FindViewById<Button>(Resource.Id.btnClose);

            btnClose.Click += delegate
            {
                SetResult(Result.Canceled);

                Finish();
            };
        }
    }
}
