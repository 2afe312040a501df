// Stand-in for Android.Net.NetworkInfo: the state of a network.
namespace Android.Net
{
	public class NetworkInfo : Java.Lang.Object
	{
		internal NetworkInfo (bool connected)
		{
			IsConnected = connected;
		}

		public bool IsConnected { get; }
		public bool IsConnectedOrConnecting => IsConnected;
	}
}
