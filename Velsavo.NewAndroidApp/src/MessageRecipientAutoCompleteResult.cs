/*
 * Recipient autocomplete reply: a success flag and a list of suggested participants.
 */
using System;
using System.Collections.Generic;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
public class MessageRecipientAutoCompleteResult
    {
        public bool success;
        public List<Participent> suggestions;
    }
}
