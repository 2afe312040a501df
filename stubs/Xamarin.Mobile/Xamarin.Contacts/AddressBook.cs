// Stand-in for Xamarin.Contacts.AddressBook: the device's address book; reading it is always permitted.
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;

namespace Xamarin.Contacts
{
	public class AddressBook : IEnumerable<Contact>
	{
		/// <summary>The phone's contacts: the device stand-in or a test puts them here.</summary>
		public static readonly List<Contact> DeviceContacts = new List<Contact> ();

		public AddressBook (Context context)
		{
		}

		public Task<bool> RequestPermission () => Task.FromResult (true);

		public IEnumerator<Contact> GetEnumerator () => DeviceContacts.GetEnumerator ();

		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
	}
}
