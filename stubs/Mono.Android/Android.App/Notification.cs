// Stand-in for Android.App.Notification (and its Builder): what the status bar shows and the intent it starts when touched.
using Android.Content;

namespace Android.App
{
	public class Notification : Java.Lang.Object
	{
		internal string Title { get; private set; }
		internal string Text { get; private set; }
		internal int SmallIcon { get; private set; }
		internal bool AutoCancel { get; private set; }
		internal int Priority { get; private set; }
		internal NotificationDefaults Defaults { get; private set; }
		public PendingIntent ContentIntent { get; set; }

		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification ();

			public Builder (Context context)
			{
			}

			public Builder SetAutoCancel (bool autoCancel) { n.AutoCancel = autoCancel; return this; }
			public Builder SetSmallIcon (int icon) { n.SmallIcon = icon; return this; }
			public Builder SetContentTitle (string title) { n.Title = title; return this; }
			public Builder SetContentText (string text) { n.Text = text; return this; }
			public Builder SetContentIntent (PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Builder SetDefaults (NotificationDefaults defaults) { n.Defaults = defaults; return this; }
			public Builder SetPriority (int pri) { n.Priority = pri; return this; }

			public Notification Build () => (Notification) n.MemberwiseClone ();
		}
	}
}
