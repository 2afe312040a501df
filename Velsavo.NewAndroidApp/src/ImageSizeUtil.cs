namespace Velsavo.NewAndroidApp
{
	public static class ImageSizeUtil
	{
		/// <summary>
		/// Keys of UserInfo.profilePhotos, by the size in pixels.
		/// </summary>
		public static class SizeType
		{
			public const int ProfileTrustPeoples = 80;
		}
	}
}
