/*
 * Byte-sized notification filter flags; All is zero, so HasFlag(All) always holds.
 */
using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	[Flags]
	public enum NotificationFilter : byte {
		All = 0,
		SurgeEarningsQuests = 1,
		PeerToPeer = 2
	}
}
