/*
 * Receives Google Cloud Messaging pushes and turns each one into a system notification.
 * OnMessageReceived reads a fixed set of string fields from the message bundle, and any missing
 * field becomes an empty string. SendNotification uses the title, message and priority for the
 * notification itself. It copies the other fields into the extras of an intent for
 * PushNotificationWebViewActivity, and that intent fires when the notification is tapped.
 */
using System.Linq;
using System.Text;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Gms.Gcm;
using Android.Util;
using Android.Preferences;
namespace Velsavo.NewAndroidApp
{
    /// <summary>
    /// Not exported, so only the system's GCM receive broadcast, matched by this filter, reaches
    /// the service.
    /// </summary>
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class CloudNotificationListenerService : GcmListenerService
    {
        public override void OnMessageReceived(string from, Bundle data)
        {
           //handle configurable parameters, 
            string title = data.GetString("title") ?? "";
            string message = data.GetString("message") ?? "";
            string initialURL = data.GetString("initialURL") ?? "";
            string type = data.GetString("type") ?? "";
            string settingText = data.GetString("settingText") ?? "";

            string c1 = data.GetString("c1") ?? "";
            string c2 = data.GetString("c2") ?? "";
            string net = data.GetString("net") ?? "";
            string qid = data.GetString("qid") ?? "";
            string userNumber = data.GetString("UserNumber") ?? "";
            string me = data.GetString("me") ?? "";
            string priority = data.GetString("priority") ?? "";

            // The title and message are shown but not forwarded as extras, and priority is used
            // only to set the notification priority.
            SendNotification(title, message, initialURL, type, settingText, userNumber, c1, c2, net, qid, me, priority);
        }
        void SendNotification(string title, string message, string initialURL, string type, string settingText, string userNum, string c1, string c2, string net, string qid, string me, string priority)
        {
            Bundle bundle = new Bundle();
            bundle.PutString("initialURL", initialURL);
            // The incoming "type" and "settingText" fields are stored under the different keys
            // "SettingType" and "SettingText", so readers of these extras must use those names.
            bundle.PutString("SettingType", type);
            bundle.PutString("SettingText", settingText);
          
            bundle.PutString("c1", c1);
            bundle.PutString("c2", c2);
            bundle.PutString("qid", qid);
            bundle.PutString("net", net);
            bundle.PutString("UserNumber", userNum);
            bundle.PutString("me", me);

            Intent intent = new Intent(this, typeof(PushNotificationWebViewActivity));

            intent.PutExtras(bundle);
            // Gives the intent the launcher action and category and adds the ClearTask flag before
            // the extras are wrapped in the pending intent.
            intent.SetAction("android.intent.action.MAIN");
            intent.AddCategory("android.intent.category.LAUNCHER");
            intent.AddFlags(ActivityFlags.ClearTask);

            // Request code 0 with UpdateCurrent reuses one pending intent, so its extras are
            // overwritten by the latest message.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);

            var notificationBuilder = new Notification.Builder(this)
                .SetAutoCancel(true)
                .SetSmallIcon(Resource.Drawable.icon_velsavo_notification)
                .SetContentTitle(title) //Title of Notification
                .SetContentText(message) //Content of Notification
                .SetContentIntent(pendingIntent) //Intent that is called if someone touches the notification
                .SetDefaults(NotificationDefaults.All);
            // SetPriority is applied only on Jelly Bean or later, and only when the priority field
            // parses as an integer; "", "high" or an absent field leave the default priority.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                int priorityValue;
                if (int.TryParse(priority, out priorityValue))
                {
                    notificationBuilder.SetPriority(priorityValue);
                }
            }
            NotificationManager notificationManager = (NotificationManager)this.GetSystemService(Service.NotificationService);
            // Notification id 0 is fixed, so each new message replaces the notification already
            // shown instead of adding another.
            notificationManager.Notify(0, notificationBuilder.Build());
        }
    }
}
