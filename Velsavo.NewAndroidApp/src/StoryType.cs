/*
 * Story content kinds, with Text as the zero default value.
 */
namespace Velsavo.NewAndroidApp
{
	public enum StoryType
	{
		Text = 0,
		Image = 1,
		Video = 2,
		Blog = 3
	}
}
