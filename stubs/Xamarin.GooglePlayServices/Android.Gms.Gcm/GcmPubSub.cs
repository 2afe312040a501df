// Stand-in for Android.Gms.Gcm.GcmPubSub: topic subscription; checks its arguments as GCM does, nothing is sent (no network).
using System;
using System.Text.RegularExpressions;
using Android.Content;
using Android.OS;

namespace Android.Gms.Gcm
{
	public class GcmPubSub : Java.Lang.Object
	{
		static readonly GcmPubSub instance = new GcmPubSub ();

		public static GcmPubSub GetInstance (Context context) => instance;

		public void Subscribe (string registrationToken, string topic, Bundle extras)
		{
			if (string.IsNullOrEmpty (registrationToken))
				throw new ArgumentException ("Invalid appInstanceToken: " + registrationToken);
			if (topic == null || !Regex.IsMatch (topic, "^/topics/[a-zA-Z0-9-_.~%]{1,900}$"))
				throw new ArgumentException ("Invalid topic name: " + topic);
		}
	}
}
