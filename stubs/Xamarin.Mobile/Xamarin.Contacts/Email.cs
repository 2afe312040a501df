// Stand-in for Xamarin.Contacts.Email: one email address of a contact.
namespace Xamarin.Contacts
{
	public class Email
	{
		public string Address { get; set; }
	}
}
