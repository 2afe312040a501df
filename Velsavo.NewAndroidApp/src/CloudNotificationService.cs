/*
 * Runs as a background intent service that registers the device for push messages. It gets a GCM
 * token for the app's sender id, subscribes that token to the "/topics/global" topic, and reports
 * it to the server with the device serial and the stored app version. It then broadcasts
 * "registrationComplete" through LocalBroadcastManager. Any exception is only logged, which also
 * skips that broadcast.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Support.V4.Content;
using Android.Preferences;
using Android.Gms.Gcm.Iid;
using Android.Gms.Gcm;
using Android.Net;

namespace Velsavo.NewAndroidApp
{
    [Service(Exported = false)]
    class CloudNotificationService: IntentService
    {
        /// <summary>
        /// Static, so it is shared by every instance of the service, and the token fetch,
        /// subscription and upload run one at a time.
        /// </summary>
        private static object locker = new object();
        private readonly string TAG = "Velsavo.Android";
        public CloudNotificationService() : base("SurgeEarningServices") { }

        protected override void OnHandleIntent(Intent intent)
        {
          ISharedPreferences sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(this);
          try
          {
            Log.Info(TAG, "Calling InstanceID.GetToken");

            lock (locker)
            {
                var instanceID = Android.Gms.Gcm.Iid.InstanceID.GetInstance(this);

                //giving a handler in the third argument may be too complicated for this program.
                var token = instanceID.GetToken(Utilities.SENDER_ID, Android.Gms.Gcm.GoogleCloudMessaging.InstanceIdScope, null);

                Log.Info(TAG, "GCM Registration Token received");
              
                 Subscribe(token);

                // Resets the "sentTokenToServer" preference to false before the upload; nothing in
                // this class sets it back to true.
                sharedPreferences.Edit().PutBoolean("sentTokenToServer", false).Apply();

                //associate push notification id with the user and upload it to the server.
                UploadPushNotificationStatusRecord(token);
            }
            // Notify UI that registration is complete
            var registrationComplete = new Intent("registrationComplete");
            // Reached only when every step inside the lock finished without throwing, because an
            // exception jumps straight to the catch below.
            LocalBroadcastManager.GetInstance(this).SendBroadcast(registrationComplete);
          }
          catch (Exception ex)
          {
            // Only the exception message is logged.
            Log.Error(TAG, ex.Message);
          }
        }
        void UploadPushNotificationStatusRecord(string token)
        {
            ISharedPreferences sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(this);
            // Falls back to an empty version string when "AppVersion" was never stored.
            string versionStr = sharedPreferences.GetString("AppVersion", "");
            WebDataRequest.SendPushNotificationStatusRecord(Build.Serial, versionStr, token);
        }
        void Subscribe(string token)
        {
            var pubSub = GcmPubSub.GetInstance(this);
            pubSub.Subscribe(token, "/topics/global", null);
        }
       
    }
   
}
