// Stand-in for Org.Json.JSONObject: a JSON object read from and written as real JSON (Newtonsoft.Json underneath).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Org.Json
{
	public class JSONObject : Java.Lang.Object
	{
		readonly JObject value;

		public JSONObject (string json)
		{
			try {
				value = JObject.Parse (json);
			} catch (JsonReaderException e) {
				throw new JSONException (e.Message);
			}
		}

		public override string ToString () => value.ToString (Formatting.None);
	}
}
