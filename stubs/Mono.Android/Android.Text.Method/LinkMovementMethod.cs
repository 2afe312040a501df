// Stand-in for Android.Text.Method.LinkMovementMethod: lets taps reach a TextView's ClickableSpans.
namespace Android.Text.Method
{
	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		static LinkMovementMethod instance;

		public static IMovementMethod Instance => instance ??= new LinkMovementMethod ();
	}
}
