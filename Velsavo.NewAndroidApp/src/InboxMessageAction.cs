/*
 * Actions on an inbox message, numbered from zero with MarkRead first.
 */
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	public enum InboxMessageAction {
		MarkRead = 0,
		MarkUnread = 1,
		Star = 2,
		Unstar = 3,
		Reply = 4,
		Delete = 5,
		MarkSpam = 6
	}
}
