// Stand-in for Android.App.NotificationManager: keeps the app's posted notifications by id.
using System.Collections.Generic;

namespace Android.App
{
	public class NotificationManager : Java.Lang.Object
	{
		internal readonly Dictionary<int, Notification> Posted = new Dictionary<int, Notification> ();

		internal NotificationManager ()
		{
		}

		public void Notify (int id, Notification notification)
		{
			lock (Posted)
				Posted [id] = notification;
		}

		public void Cancel (int id)
		{
			lock (Posted)
				Posted.Remove (id);
		}
	}
}
