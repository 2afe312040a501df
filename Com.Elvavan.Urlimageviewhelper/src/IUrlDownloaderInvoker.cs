/*
 * Lets managed code call a Java object that implements the downloader interface, and gives Java a
 * way to call a downloader written in managed code. When a wrapper is built, the Java object's
 * type is checked and its runtime class is pinned with a global reference. Each outgoing method
 * looks up its Java method ID against that class on first use and caches it on the instance. The
 * static n_ methods work the other way: they turn raw JNI handles into managed objects without
 * taking ownership, then forward the call to the managed interface. Dispose frees the pinned class
 * reference before the base object is disposed.
 */
using System;
using Android.Content;
using Android.Runtime;

namespace Com.Elvavan.Urlimageviewhelper
{
	[Register ("com/elvavan/urlimageviewhelper/UrlDownloader", DoNotGenerateAcw = true)]
	internal partial class IUrlDownloaderInvoker : Java.Lang.Object, IUrlDownloader, IJavaObject, IDisposable
	{
		/// <summary>
		/// Resolved once, when the type is first used. Validate tests every incoming handle against
		/// this class.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/elvavan/urlimageviewhelper/UrlDownloader");

		/// <summary>
		/// Global reference to the wrapped object's own runtime class, which may be a subclass of
		/// the interface. Method IDs are looked up against it. It is created in the constructor and
		/// freed in Dispose.
		/// </summary>
		IntPtr class_ref;
		/// <summary>
		/// Built on the first request and reused for every request after that, so only one delegate
		/// ever exists per Java method.
		/// </summary>
		static Delegate cb_allowCache;
		/// <summary>
		/// Cached per instance; zero means the ID has not been looked up yet.
		/// </summary>
		IntPtr id_allowCache;
		static Delegate cb_canDownloadUrl_Ljava_lang_String_;
		IntPtr id_canDownloadUrl_Ljava_lang_String_;
		static Delegate cb_download_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_;
		IntPtr id_download_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_;

		/// <summary>
		/// Validate runs before the base constructor takes the handle, so a Java object of the
		/// wrong type throws InvalidCastException before any wrapper state exists.
		/// </summary>
		public IUrlDownloaderInvoker (IntPtr handle, JniHandleOwnership transfer)
			: base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is only valid in the current native
			// frame. It is promoted to a global reference so it can outlive this call, and the
			// local one is released at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (IUrlDownloaderInvoker); }
		}

		/// <summary>
		/// Maps a handle to an IUrlDownloader through the runtime's object mapping. The transfer
		/// argument says whether the caller's reference is taken over.
		/// </summary>
		public static IUrlDownloader GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IUrlDownloader> (handle, transfer);
		}

		/// <summary>
		/// Runs as a static guard inside the base-constructor call, because instance state does not
		/// exist yet at that point.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.elvavan.urlimageviewhelper.UrlDownloader"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// If Dispose is called a second time, class_ref is already zero, so the delete is
			// skipped.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate GetAllowCacheHandler ()
		{
			if (cb_allowCache == null)
				cb_allowCache = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_AllowCache);
			return cb_allowCache;
		}

		/// <summary>
		/// Called when Java invokes allowCache on a managed implementation. DoNotTransfer is used
		/// because the this-reference belongs to the calling JNI frame, not to the wrapper.
		/// </summary>
		static bool n_AllowCache (IntPtr jnienv, IntPtr native__this)
		{
			IUrlDownloader __this = Java.Lang.Object.GetObject<IUrlDownloader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AllowCache ();
		}

		public bool AllowCache ()
		{
			// The "()Z" signature means no arguments and a boolean return, which is why
			// CallBooleanMethod is used.
			if (id_allowCache == IntPtr.Zero)
				id_allowCache = JNIEnv.GetMethodID (class_ref, "allowCache", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_allowCache);
		}

		static Delegate GetCanDownloadUrl_Ljava_lang_String_Handler ()
		{
			if (cb_canDownloadUrl_Ljava_lang_String_ == null)
				cb_canDownloadUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_CanDownloadUrl_Ljava_lang_String_);
			return cb_canDownloadUrl_Ljava_lang_String_;
		}

		static bool n_CanDownloadUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IUrlDownloader __this = Java.Lang.Object.GetObject<IUrlDownloader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string is copied into a managed string. The JNI reference is left for the
			// caller to release.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.CanDownloadUrl (p0);
			return __ret;
		}

		public bool CanDownloadUrl (string p0)
		{
			if (id_canDownloadUrl_Ljava_lang_String_ == IntPtr.Zero)
				id_canDownloadUrl_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "canDownloadUrl", "(Ljava/lang/String;)Z");
			// NewString creates a local JNI reference. Deleting it right after the call stops
			// repeated calls from piling up references in the same native frame.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			bool __ret = JNIEnv.CallBooleanMethod (Handle, id_canDownloadUrl_Ljava_lang_String_, new JValue [] { new JValue (native_p0) });
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		static Delegate GetDownload_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_Handler ()
		{
			if (cb_download_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_ == null)
				cb_download_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Download_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_);
			return cb_download_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_;
		}

		/// <summary>
		/// Unwraps all five arguments. The callback and the runnable arrive as Java objects and are
		/// wrapped as managed interfaces, so the managed implementation can call back through them.
		/// </summary>
		static void n_Download_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4)
		{
			IUrlDownloader __this = Java.Lang.Object.GetObject<IUrlDownloader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A Context is already a Java object, so it is only looked up as a managed peer, never
			// converted.
			Context p0 = Java.Lang.Object.GetObject<Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			IUrlDownloaderUrlDownloaderCallback p3 = Java.Lang.Object.GetObject<IUrlDownloaderUrlDownloaderCallback> (native_p3, JniHandleOwnership.DoNotTransfer);
			Java.Lang.IRunnable p4 = Java.Lang.Object.GetObject<Java.Lang.IRunnable> (native_p4, JniHandleOwnership.DoNotTransfer);
			__this.Download (p0, p1, p2, p3, p4);
		}

		public void Download (Context p0, string p1, string p2, IUrlDownloaderUrlDownloaderCallback p3, Java.Lang.IRunnable p4)
		{
			if (id_download_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_ == IntPtr.Zero)
				id_download_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "download", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Lcom/elvavan/urlimageviewhelper/UrlDownloader$UrlDownloaderCallback;Ljava/lang/Runnable;)V");
			// Only the two strings need converting. The Context, callback and runnable pass to
			// JValue as their existing Java handles.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			JNIEnv.CallVoidMethod (Handle, id_download_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlDownloader_UrlDownloaderCallback_Ljava_lang_Runnable_, new JValue [] { new JValue (p0), new JValue (native_p1), new JValue (native_p2), new JValue (p3), new JValue (p4) });
			// Both string references are freed after the call returns. Freeing them earlier would
			// hand Java invalid references.
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p2);
		}
	}
}
