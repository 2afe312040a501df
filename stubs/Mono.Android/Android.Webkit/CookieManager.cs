// Stand-in for Android.Webkit.CookieManager: the WebViews' cookie store; pages are not loaded, so it holds none.
namespace Android.Webkit
{
	public class CookieManager : Java.Lang.Object
	{
		CookieManager ()
		{
		}

		public static CookieManager Instance { get; } = new CookieManager ();

		public void RemoveAllCookie ()
		{
		}

		public void RemoveSessionCookie ()
		{
		}

		/// <summary>Tells callback (if any) whether cookies were removed: none were stored.</summary>
		public void RemoveAllCookies (IValueCallback callback) => callback?.OnReceiveValue (false);

		public void Flush ()
		{
		}
	}
}
