/*
 * Shows a settings screen whose single button opens GeneralWebViewActivity on a fixed
 * notification-settings page, passing the address under the "URL" extra.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Velsavo.NewAndroidApp
{
    [Activity(Label = "Settings")]
    public class DisplaySettingsActivity : Activity
    {
        private static readonly string SETTING_PAGE = "http://profile.example/Navigation/ControlNotificationSettings.aspx?source=mobile";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.DisplaySettings);

            Button btnDisplaySetting = FindViewById<Button>(Resource.Id.btnDisplaySettings);
            // Each click starts a new web view activity, and this activity stays below it on the
            // back stack.
            btnDisplaySetting.Click += (object sender, System.EventArgs e) =>
            {
                Intent intent = new Intent(this, typeof(GeneralWebViewActivity));
                intent.PutExtra("URL", SETTING_PAGE);
                this.StartActivity(intent);
            };
        }
    }
}
