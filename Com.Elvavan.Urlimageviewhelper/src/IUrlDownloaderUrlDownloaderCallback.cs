using System;
using System.IO;
using Android.Runtime;

namespace Com.Elvavan.Urlimageviewhelper
{
	[Register ("com/elvavan/urlimageviewhelper/UrlDownloader$UrlDownloaderCallback", "", "Com.Elvavan.Urlimageviewhelper.IUrlDownloaderUrlDownloaderCallbackInvoker")]
	public interface IUrlDownloaderUrlDownloaderCallback : IJavaObject, IDisposable
	{
		[Register ("onDownloadComplete", "(Lcom/elvavan/urlimageviewhelper/UrlDownloader;Ljava/io/InputStream;Ljava/lang/String;)V", "GetOnDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_Handler:Com.Elvavan.Urlimageviewhelper.IUrlDownloaderUrlDownloaderCallbackInvoker, PicassoJarBinding")]
		void OnDownloadComplete (IUrlDownloader p0, Stream p1, string p2);
	}
}
