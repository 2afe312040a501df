// Stand-in for Xamarin.Facebook.GraphResponse: the answer to a Graph API request (none is made: no network).
namespace Xamarin.Facebook
{
	public class GraphResponse : Java.Lang.Object
	{
	}
}
