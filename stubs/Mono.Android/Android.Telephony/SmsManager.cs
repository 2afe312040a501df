// Stand-in for Android.Telephony.SmsManager: text messages are recorded, not sent.
using System.Collections.Generic;
using Android.App;

namespace Android.Telephony
{
	public sealed class SmsManager : Java.Lang.Object
	{
		SmsManager ()
		{
		}

		public static SmsManager Default { get; } = new SmsManager ();

		/// <summary>Each message "sent": its destination and text.</summary>
		public List<(string Destination, string Text)> Sent { get; } = new List<(string, string)> ();

		public void SendTextMessage (string destinationAddress, string scAddress, string text, PendingIntent sentIntent, PendingIntent deliveryIntent)
		{
			if (string.IsNullOrEmpty (destinationAddress) || string.IsNullOrEmpty (text))
				throw new System.ArgumentException ("Invalid destinationAddress or message");
			lock (Sent)
				Sent.Add ((destinationAddress, text));
		}
	}
}
