// Stand-in for Android.Content.Intent: names what to start (a class, or an action with data) and carries extras by key.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
	public class Intent : Java.Lang.Object
	{
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryHome = "android.intent.category.HOME";
		public const string CategoryOpenable = "android.intent.category.OPENABLE";

		Bundle extras = new Bundle ();

		public Intent ()
		{
		}

		public Intent (string action)
		{
			Action = action;
		}

		public Intent (string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent (Context packageContext, Type type)
		{
			Class = type;
			Component = new ComponentName (packageContext?.PackageName, type.FullName);
		}

		public Intent (Context packageContext, Java.Lang.Class cls)
			: this (packageContext, cls.Type)
		{
		}

		/// <summary>The activity or service class this intent names, if any.</summary>
		internal Type Class { get; }

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string DataString => Data?.ToString ();
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public ICollection<string> Categories { get; } = new List<string> ();
		public ComponentName Component { get; set; }
		public Bundle Extras => extras.IsEmpty ? null : extras;

		public static Intent CreateChooser (Intent target, string title) =>
			new Intent (ActionChooser).Put (ExtraIntent, target).Put (ExtraTitle, title);

		public Intent SetAction (string action)
		{
			Action = action;
			return this;
		}

		public Intent SetData (Android.Net.Uri data)
		{
			Data = data;
			Type = null;
			return this;
		}

		public Intent SetType (string type)
		{
			Type = type;
			Data = null;
			return this;
		}

		public Intent SetFlags (ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}

		public Intent AddFlags (ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		public Intent AddCategory (string category)
		{
			if (!Categories.Contains (category))
				Categories.Add (category);
			return this;
		}

		Intent Put (string name, object value)
		{
			extras.Set (name, value);
			return this;
		}

		public Intent PutExtra (string name, string value) => Put (name, value);
		public Intent PutExtra (string name, bool value) => Put (name, value);
		public Intent PutExtra (string name, short value) => Put (name, value);
		public Intent PutExtra (string name, int value) => Put (name, value);
		public Intent PutExtra (string name, long value) => Put (name, value);
		public Intent PutExtra (string name, float value) => Put (name, value);
		public Intent PutExtra (string name, double value) => Put (name, value);
		public Intent PutExtra (string name, string[] value) => Put (name, value);
		public Intent PutExtra (string name, long[] value) => Put (name, value);
		public Intent PutExtra (string name, IParcelable value) => Put (name, value);
		public Intent PutStringArrayListExtra (string name, IList<string> value) => Put (name, value == null ? null : new List<string> (value));
		public Intent PutParcelableArrayListExtra (string name, IList<IParcelable> value) => Put (name, value == null ? null : new List<IParcelable> (value));

		public Intent PutExtras (Bundle extras)
		{
			this.extras.PutAll (extras);
			return this;
		}

		public string GetStringExtra (string name) => extras.Get<string> (name, null);
		public bool GetBooleanExtra (string name, bool defaultValue) => extras.Get (name, defaultValue);
		public short GetShortExtra (string name, short defaultValue) => extras.Get (name, defaultValue);
		public int GetIntExtra (string name, int defaultValue) => extras.Get (name, defaultValue);
		public long GetLongExtra (string name, long defaultValue) => extras.Get (name, defaultValue);
		public float GetFloatExtra (string name, float defaultValue) => extras.Get (name, defaultValue);
		public double GetDoubleExtra (string name, double defaultValue) => extras.Get (name, defaultValue);
		public string[] GetStringArrayExtra (string name) => extras.Get<string[]> (name, null);
		public long[] GetLongArrayExtra (string name) => extras.Get<long[]> (name, null);
		public IList<string> GetStringArrayListExtra (string name) => extras.Get<IList<string>> (name, null);
		public IList<IParcelable> GetParcelableArrayListExtra (string name) => extras.Get<IList<IParcelable>> (name, null);
	}
}
