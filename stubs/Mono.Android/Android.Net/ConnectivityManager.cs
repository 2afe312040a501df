// Stand-in for Android.Net.ConnectivityManager: the device is online (its network reaches the server stand-in).
namespace Android.Net
{
	public class ConnectivityManager : Java.Lang.Object
	{
		internal ConnectivityManager ()
		{
		}

		/// <summary>The network in use, or null when the device is offline.</summary>
		public NetworkInfo ActiveNetworkInfo { get; internal set; } = new NetworkInfo (true);
	}
}
