// Stand-in for Xamarin.Contacts.Phone: one phone number of a contact.
namespace Xamarin.Contacts
{
	public class Phone
	{
		public string Number { get; set; }
	}
}
