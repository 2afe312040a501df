// Stand-in for Android.Webkit.WebView: LoadUrl records the URL in its history and calls the client's OnPageStarted and OnPageFinished; pages are not rendered.
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
	public class WebView : ViewGroup
	{
		readonly List<string> history = new List<string> ();
		int current = -1, loads;

		public WebView (Context context) : base (context)
		{
		}

		public WebView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public WebView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public WebSettings Settings { get; } = new WebSettings ();
		public string Url => current < 0 ? null : history [current];
		internal WebViewClient WebViewClient { get; private set; }
		internal WebChromeClient WebChromeClient { get; private set; }
		internal int InitialScale { get; private set; }
		/// <summary>The HTML last given to LoadDataWithBaseURL.</summary>
		internal string Data { get; private set; }

		public void SetWebViewClient (WebViewClient client)
		{
			WebViewClient = client;
		}

		public void SetWebChromeClient (WebChromeClient client)
		{
			WebChromeClient = client;
		}

		public void SetInitialScale (int scaleInPercent)
		{
			InitialScale = scaleInPercent;
		}

		public void LoadUrl (string url)
		{
			history.RemoveRange (current + 1, history.Count - current - 1);
			history.Add (url);
			current++;
			loads++;
			Data = null;
			Load ();
		}

		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			LoadUrl (baseUrl ?? "about:blank");
			Data = data;
		}

		/// <summary>The user follows a link to url: the client may take it over, else the page loads here; a load the client starts meanwhile replaces it.</summary>
		internal void FollowLink (string url)
		{
			int before = loads;
			if (WebViewClient?.ShouldOverrideUrlLoading (this, url) != true && loads == before)
				LoadUrl (url);
		}

		/// <summary>The user taps the page's file field (it takes images): the chrome client may show a chooser; the files it hands back are shown as an event.</summary>
		internal void ChooseFile () => WebChromeClient?.OnShowFileChooser (this, new Upload (), new ImageField ());

		sealed class Upload : Java.Lang.Object, IValueCallback
		{
			public void OnReceiveValue (Java.Lang.Object value)
			{
				var files = (value as Android.Runtime.JavaObject)?.Instance as Java.Lang.Object [];
				lock (Android.App.Device.Events)
					Android.App.Device.Events.Add ("web page: " + (files == null ? "no file chosen" : "uploads " + string.Join<Java.Lang.Object> (", ", files)));
			}
		}

		sealed class ImageField : WebChromeClient.FileChooserParams
		{
			public override string Title => null;
			public override Intent CreateIntent () => new Intent (Intent.ActionGetContent).AddCategory (Intent.CategoryOpenable).SetType ("image/*");
		}

		void Load ()
		{
			WebViewClient?.OnPageStarted (this, Url, null);
			WebViewClient?.OnPageFinished (this, Url);
		}

		public void Reload ()
		{
			if (current >= 0)
				Load ();
		}

		/// <summary>Pauses the page's work (scripts, media); no page runs here, so there is nothing to pause.</summary>
		public void OnPause ()
		{
		}

		/// <summary>Resumes the page's work; no page runs here.</summary>
		public void OnResume ()
		{
		}

		public bool CanGoBack () => current > 0;

		public void GoBack ()
		{
			if (current > 0) {
				current--;
				Load ();
			}
		}

		public void ClearHistory ()
		{
			if (current < 0)
				return;
			string url = history [current];
			history.Clear ();
			history.Add (url);
			current = 0;
		}

		/// <summary>No page is cached, so there is nothing to clear.</summary>
		public void ClearCache (bool includeDiskFiles)
		{
		}

		public void SetLayerType (LayerType layerType, Android.Graphics.Paint paint)
		{
		}
	}
}
