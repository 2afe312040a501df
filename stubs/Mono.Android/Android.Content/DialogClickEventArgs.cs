// Stand-in for Android.Content.DialogClickEventArgs: which dialog button was pressed.
using System;

namespace Android.Content
{
	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which)
		{
			Which = which;
		}

		public int Which { get; }
	}
}
