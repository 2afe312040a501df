// Stand-in for Android.Content.ContextWrapper: the base of the app's components; each is a Context of the one app.
namespace Android.Content
{
	public class ContextWrapper : Context
	{
	}
}
