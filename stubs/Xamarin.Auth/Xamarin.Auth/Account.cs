// Stand-in for Xamarin.Auth.Account: a signed-in account with its user name and token properties.
using System.Collections.Generic;

namespace Xamarin.Auth
{
	public class Account
	{
		public Account (string username, IDictionary<string, string> properties)
		{
			Username = username;
			Properties = new Dictionary<string, string> (properties);
		}

		public string Username { get; set; }
		public Dictionary<string, string> Properties { get; }
	}
}
