// Stand-in for Org.Json.JSONException: bad JSON text.
namespace Org.Json
{
	public class JSONException : Java.Lang.Exception
	{
		public JSONException (string message)
			: base (message)
		{
		}
	}
}
