// Stand-in for Android.Webkit.SslErrorHandler: the client's answer to a TLS error (go on or cancel).
namespace Android.Webkit
{
	public class SslErrorHandler : Java.Lang.Object
	{
		/// <summary>True once Proceed is called, false once Cancel is; null before either.</summary>
		internal bool? Proceeded { get; private set; }

		public void Proceed () => Proceeded = true;

		public void Cancel () => Proceeded = false;
	}
}
