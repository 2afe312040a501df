// Stand-in for Android.Gms.Gcm.Iid.InstanceID: the app's instance; a token is made on the device (a GUID) and kept per sender and scope.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.Gms.Gcm.Iid
{
	public class InstanceID : Java.Lang.Object
	{
		static readonly InstanceID instance = new InstanceID ();
		readonly Dictionary<string, string> tokens = new Dictionary<string, string> ();

		public static InstanceID GetInstance (Context context) => instance;

		public string GetToken (string authorizedEntity, string scope, Bundle extras)
		{
			string key = authorizedEntity + "|" + scope;
			lock (tokens) {
				if (!tokens.TryGetValue (key, out string token))
					tokens[key] = token = Guid.NewGuid ().ToString ("N");
				return token;
			}
		}
	}
}
