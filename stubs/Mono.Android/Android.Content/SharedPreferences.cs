// Stand-in for Android's SharedPreferencesImpl behind ISharedPreferences: values in memory (the device saves them); a getter of the wrong type throws as Android does.
using System;
using System.Collections.Generic;

namespace Android.Content
{
	internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		readonly Dictionary<string, object> values;

		internal SharedPreferences (IDictionary<string, object> saved)
		{
			values = new Dictionary<string, object> (saved);
		}

		/// <summary>Raised after a commit; the device saves the values then.</summary>
		internal event Action<SharedPreferences> Committed;

		public IDictionary<string, object> All {
			get { lock (values) return new Dictionary<string, object> (values); }
		}

		public bool Contains (string key)
		{
			lock (values)
				return values.ContainsKey (key);
		}

		T Get<T> (string key, T defValue)
		{
			lock (values)
				return values.TryGetValue (key, out var v) ? (T) v : defValue;
		}

		public bool GetBoolean (string key, bool defValue) => Get (key, defValue);
		public float GetFloat (string key, float defValue) => Get (key, defValue);
		public int GetInt (string key, int defValue) => Get (key, defValue);
		public long GetLong (string key, long defValue) => Get (key, defValue);
		public string GetString (string key, string defValue) => Get (key, defValue);

		public ISharedPreferencesEditor Edit () => new Editor (this);

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences owner;
			readonly Dictionary<string, object> changes = new Dictionary<string, object> ();
			bool clear;

			public Editor (SharedPreferences owner)
			{
				this.owner = owner;
			}

			ISharedPreferencesEditor Put (string key, object value)
			{
				changes [key] = value;
				return this;
			}

			public ISharedPreferencesEditor PutBoolean (string key, bool value) => Put (key, value);
			public ISharedPreferencesEditor PutFloat (string key, float value) => Put (key, value);
			public ISharedPreferencesEditor PutInt (string key, int value) => Put (key, value);
			public ISharedPreferencesEditor PutLong (string key, long value) => Put (key, value);
			public ISharedPreferencesEditor PutString (string key, string value) => Put (key, value);
			public ISharedPreferencesEditor Remove (string key) => Put (key, null);

			public ISharedPreferencesEditor Clear ()
			{
				clear = true;
				return this;
			}

			public bool Commit ()
			{
				lock (owner.values) {
					if (clear)
						owner.values.Clear ();
					foreach (var kv in changes)
						if (kv.Value == null)
							owner.values.Remove (kv.Key);
						else
							owner.values [kv.Key] = kv.Value;
				}
				clear = false;
				changes.Clear ();
				owner.Committed?.Invoke (owner);
				return true;
			}

			public void Apply () => Commit ();
		}
	}
}
