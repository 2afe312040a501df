using System;
using Android.Runtime;

namespace Velsavo.NewAndroidApp
{
	/// <summary>
	/// A type of a FanFeedStory.FeedStyle number indicating an style of a feed story with two layers of attachment.
	/// </summary>
	/// <remarks>
	/// To use this enum during viewing a feed story, fetching 50.59 is necessary.
	/// </remarks>
	[Serializable]
	[Preserve (AllMembers = true)]
	public enum TwoLayerStory {
		/// <summary>
		/// These style numbers share the FeedStyle space with OneLayerStory, so they must not
		/// collide with its values.
		/// </summary>
		RepostedWallPost = 20,
		LikeWallPost = 30
	}
}
