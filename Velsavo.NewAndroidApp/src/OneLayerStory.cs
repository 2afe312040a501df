using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// FanFeedStory.FeedStyle number indicating a style of feed story with one layer of attachment.
	/// </summary>
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum OneLayerStory {
		WallPost = 1,
		PhotoUpload = 2,
		PhotoComment = 6,
		LikePhoto = 26,
		ProfileAlbumPhotoUpload = 112,
		VelsavoWelcome = 124,
		VelsavoDefaultAvatar = 128,
		NewCashOut = 132,

		/// <summary>
		/// This value is out of numeric order but is a fixed style number, so leave it as it is.
		/// </summary>
		CommunityCreation = 116
	}
}
