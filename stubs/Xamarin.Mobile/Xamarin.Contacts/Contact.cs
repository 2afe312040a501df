// Stand-in for Xamarin.Contacts.Contact: one address book entry with its names, emails and phones.
using System.Collections.Generic;

namespace Xamarin.Contacts
{
	public class Contact
	{
		public string DisplayName { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public IEnumerable<Email> Emails { get; set; } = new List<Email> ();
		public IEnumerable<Phone> Phones { get; set; } = new List<Phone> ();
	}
}
