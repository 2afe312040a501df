namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// ACTION extra for FriendCategoryActivity when it opens with a selection to filter the feed.
	/// </summary>
	public enum FragmentAction {
		GROUP_FICATEGORY_FEEDSFILTER
	}
}
