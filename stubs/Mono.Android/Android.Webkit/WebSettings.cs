// Stand-in for Android.Webkit.WebSettings: keeps a WebView's settings.
namespace Android.Webkit
{
	public class WebSettings : Java.Lang.Object
	{
		internal WebSettings ()
		{
		}

		public bool JavaScriptEnabled { get; set; }
		public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
		public bool DomStorageEnabled { get; set; }
		public bool AllowContentAccess { get; set; } = true;
		public bool AllowUniversalAccessFromFileURLs { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool DisplayZoomControls { get; set; } = true;
		public bool UseWideViewPort { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public CacheModes CacheMode { get; set; } = CacheModes.Default;
		public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 6.0; wv) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Mobile Safari/537.36";
		internal PluginState Plugins { get; private set; } = PluginState.Off;
		internal RenderPriority Priority { get; private set; } = RenderPriority.Normal;
		internal bool SupportZoom { get; private set; } = true;

		public void SetPluginState (PluginState state) => Plugins = state;

		public void SetRenderPriority (RenderPriority priority) => Priority = priority;

		public void SetSupportZoom (bool support) => SupportZoom = support;

		public sealed class PluginState : Java.Lang.Object
		{
			PluginState ()
			{
			}

			public static PluginState On { get; } = new PluginState ();
			public static PluginState Off { get; } = new PluginState ();
		}

		public sealed class RenderPriority : Java.Lang.Object
		{
			RenderPriority ()
			{
			}

			public static RenderPriority Normal { get; } = new RenderPriority ();
			public static RenderPriority High { get; } = new RenderPriority ();
		}
	}
}
