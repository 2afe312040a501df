using System;
using Android.Content;
using Android.Runtime;

namespace Com.Elvavan.Urlimageviewhelper
{
	[Register ("com/elvavan/urlimageviewhelper/UrlDownloader", "", "Com.Elvavan.Urlimageviewhelper.IUrlDownloaderInvoker")]
	public interface IUrlDownloader : IJavaObject, IDisposable
	{
		[Register ("allowCache", "()Z", "GetAllowCacheHandler:Com.Elvavan.Urlimageviewhelper.IUrlDownloaderInvoker, PicassoJarBinding")]
		bool AllowCache ();

		[Register ("canDownloadUrl", "(Ljava/lang/String;)Z", "GetCanDownloadUrl_Ljava_lang_String_Handler:Com.Elvavan.Urlimageviewhelper.IUrlDownloaderInvoker, PicassoJarBinding")]
		bool CanDownloadUrl (string p0);

		[Register ("download", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Lcom/elvavan/urlimageviewhelper/UrlDownloader$UrlDownloaderCallback;Ljava/lang/Runnable;)V", "GetDownload_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_Handler:Com.Elvavan.Urlimageviewhelper.IUrlDownloaderInvoker, PicassoJarBinding")]
		void Download (Context p0, string p1, string p2, IUrlDownloaderUrlDownloaderCallback p3, Java.Lang.IRunnable p4);
	}
}
