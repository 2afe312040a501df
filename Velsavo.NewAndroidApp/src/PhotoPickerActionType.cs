/*
 * Purposes a photo pick can serve, with Default as value zero.
 */
namespace Velsavo.NewAndroidApp
{
	public enum PhotoPickerActionType {
		Default = 0,
		ChangeProfilePhoto = 1,
		ChangeCoverPhoto = 2,
		PostPhotos = 3,
		ProductListing = 4
	}
}
