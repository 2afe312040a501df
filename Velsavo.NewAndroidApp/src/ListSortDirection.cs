using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// A value that tells you the sort direction of items in your collection.
	/// </summary>
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum ListSortDirection : short {
		/// <summary>
		/// The collection is in chronological order, according to the default sort.
		/// </summary>
		Newer = 1,
		/// <summary>
		/// The collection is in anti-chronological order, with items reordered either in ascending or descending order.
		/// </summary>
		Older = -1
	}
}
