/*
 * Holds a Facebook page's id, name, image URL and token, all filled in by the constructor.
 */
namespace Velsavo.NewAndroidApp
{
	public class FacebookPage
	{
		public string Id;
		public string Name;
		public string UserImageURL;
		public string Token;

		public FacebookPage (string id, string name, string userImageURL, string token)
		{
			Id = id;
			Name = name;
			UserImageURL = userImageURL;
			Token = token;
		}
	}
}
