/*
 * Marks a link inside text by the link's text and its start position.
 */
using System;

namespace Velsavo.NewAndroidApp
{
	[Serializable]
public class textLinkObject
    {
        public string linkText;
        public int start;
    }
}
