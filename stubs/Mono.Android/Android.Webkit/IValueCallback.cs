// Stand-in for Android.Webkit.IValueCallback: receives a value a WebView hands back (e.g. picked files).
namespace Android.Webkit
{
	public interface IValueCallback : Android.Runtime.IJavaObject
	{
		void OnReceiveValue (Java.Lang.Object value);
	}
}
