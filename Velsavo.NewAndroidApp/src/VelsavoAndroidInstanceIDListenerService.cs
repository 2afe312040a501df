/*
 * Handles GCM instance ID token refreshes by starting CloudNotificationService, which fetches,
 * subscribes and uploads a new token.
 */
using Android.App;
using Android.Content;
using Android.Gms.Gcm.Iid;

namespace Velsavo.NewAndroidApp
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.gms.iid.InstanceID" })]
    public class VelsavoAndroidInstanceIDListenerService : InstanceIDListenerService
    {
        //default implementation has changed since update https://developers.google.com/cloud-messaging/android/client
        public override void OnTokenRefresh()
        {
            this.StartService(new Intent(this, typeof(CloudNotificationService)));
        }
    }
}
