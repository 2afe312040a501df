/*
 * Flattens a Xamarin.Contacts contact into a serializable record. The record keeps the display,
 * first and last names, the email addresses and phone numbers as plain strings, and two integers,
 * reward and flow, supplied by the caller. The parameterless constructor leaves every property at
 * its default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	[Preserve(AllMembers = true), Serializable]
    public class MobileContact
    {
        public MobileContact() { }
        public MobileContact(Xamarin.Contacts.Contact contact, Int32 reward, Int32 flow)
        {
            displayName = contact.DisplayName;

            firstName = contact.FirstName;
            lastName = contact.LastName;

            // Emails and phones are copied in enumeration order into arrays holding only the
            // address or number text. A contact with none of them gets an empty array, not null.
            var emailList = contact.Emails.ToList<Xamarin.Contacts.Email>();
            var emailStringList = new List<String>();
            foreach (var item in emailList)
            {
                emailStringList.Add(item.Address);
            }
            emails = emailStringList.ToArray();

            var phoneList = contact.Phones.ToList<Xamarin.Contacts.Phone>();
            var phoneStringList = new List<String>();
            foreach (var item in phoneList)
            {
                phoneStringList.Add(item.Number);
            }
            phones = phoneStringList.ToArray();

            // reward and flow come straight from the arguments and are not read from the contact.
            this.reward = reward;
            this.flow = flow;
        }
        public string displayName { get; set; }
        public string[] emails { get; set; }
        public string[] phones { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public Int32 reward { get; set; }
        public Int32 flow { get; set; }
    }
}
