// Stand-in for Android.OS.Bundle: values by key; a missing key or a value of another type gives the default.
using System.Collections.Generic;

namespace Android.OS
{
	public sealed class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object> ();

		public Bundle ()
		{
		}

		public Bundle (Bundle b)
		{
			PutAll (b);
		}

		internal T Get<T> (string key, T defaultValue) => key != null && Values.TryGetValue (key, out var v) && v is T t ? t : defaultValue;

		internal void Set (string key, object value) => Values [key] = value;

		public bool IsEmpty => Values.Count == 0;

		public void Remove (string key) => Values.Remove (key);

		public void PutAll (Bundle b)
		{
			if (b != null)
				foreach (var kv in b.Values)
					Values [kv.Key] = kv.Value;
		}

		public void PutString (string key, string value) => Set (key, value);
		public void PutBoolean (string key, bool value) => Set (key, value);
		public void PutFloat (string key, float value) => Set (key, value);

		public string GetString (string key) => Get<string> (key, null);
		public string GetString (string key, string defaultValue) => Get (key, defaultValue);
		public bool GetBoolean (string key) => Get (key, false);
		public bool GetBoolean (string key, bool defaultValue) => Get (key, defaultValue);
		public float GetFloat (string key) => Get (key, 0f);
		public float GetFloat (string key, float defaultValue) => Get (key, defaultValue);
	}
}
