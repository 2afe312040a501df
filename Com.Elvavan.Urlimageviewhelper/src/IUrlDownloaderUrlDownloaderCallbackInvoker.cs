/*
 * Bridges the download-complete callback in both directions. OnDownloadComplete forwards a managed
 * call to a Java callback object, and n_OnDownloadComplete turns a Java call into a call on a
 * managed callback. The notable step is the stream argument. Going from Java to managed, a
 * java.io.InputStream is wrapped as a .NET Stream. Going from managed to Java, a .NET Stream is
 * wrapped as a Java InputStream handle. As with the other invokers, the method ID is cached per
 * instance against the class pinned in the constructor, and Dispose frees that class reference.
 */
using System;
using System.IO;
using Android.Runtime;

namespace Com.Elvavan.Urlimageviewhelper
{
	[Register ("com/elvavan/urlimageviewhelper/UrlDownloader$UrlDownloaderCallback", DoNotGenerateAcw = true)]
	internal partial class IUrlDownloaderUrlDownloaderCallbackInvoker : Java.Lang.Object, IUrlDownloaderUrlDownloaderCallback, IJavaObject, IDisposable
	{
		/// <summary>
		/// The '$' is the JVM separator for nested types: UrlDownloaderCallback is declared inside
		/// UrlDownloader.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/elvavan/urlimageviewhelper/UrlDownloader$UrlDownloaderCallback");

		/// <summary>
		/// Global class reference taken from the actual object, so method lookups hit its concrete
		/// class. It is released in Dispose.
		/// </summary>
		IntPtr class_ref;
		static Delegate cb_onDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_;
		IntPtr id_onDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_;

		/// <summary>
		/// Validate throws InvalidCastException if the handle is not a UrlDownloaderCallback,
		/// before the base constructor stores the handle.
		/// </summary>
		public IUrlDownloaderUrlDownloaderCallbackInvoker (IntPtr handle, JniHandleOwnership transfer)
			: base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (IUrlDownloaderUrlDownloaderCallbackInvoker); }
		}

		public static IUrlDownloaderUrlDownloaderCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IUrlDownloaderUrlDownloaderCallback> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.elvavan.urlimageviewhelper.UrlDownloader.UrlDownloaderCallback"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and zeroes it before base disposal, so a repeated
		/// Dispose does not delete it twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate GetOnDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_Handler ()
		{
			if (cb_onDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_ == null)
				cb_onDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_OnDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_);
			return cb_onDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_;
		}

		/// <summary>
		/// p0 is the downloader that produced the data, p1 the Java input stream, and p2 a string.
		/// All three are unwrapped without taking ownership of their references.
		/// </summary>
		static void n_OnDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			IUrlDownloaderUrlDownloaderCallback __this = Java.Lang.Object.GetObject<IUrlDownloaderUrlDownloaderCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			IUrlDownloader p0 = Java.Lang.Object.GetObject<IUrlDownloader> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Java stream is wrapped with DoNotTransfer, so its reference stays with the Java
			// caller.
			Stream p1 = InputStreamInvoker.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.OnDownloadComplete (p0, p1, p2);
		}

		public void OnDownloadComplete (IUrlDownloader p0, Stream p1, string p2)
		{
			if (id_onDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_ == IntPtr.Zero)
				id_onDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onDownloadComplete", "(Lcom/elvavan/urlimageviewhelper/UrlDownloader;Ljava/io/InputStream;Ljava/lang/String;)V");
			// ToLocalJniHandle wraps the Stream in a Java InputStream and returns a new local
			// reference. That reference is freed after the call, together with the string.
			IntPtr native_p1 = InputStreamAdapter.ToLocalJniHandle (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			// p0 goes out as its existing Java handle; only the stream and the string needed new
			// references.
			JNIEnv.CallVoidMethod (Handle, id_onDownloadComplete_Lcom_elvavan_urlimageviewhelper_UrlDownloader_Ljava_io_InputStream_Ljava_lang_String_, new JValue [] { new JValue (p0), new JValue (native_p1), new JValue (native_p2) });
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p2);
		}
	}
}
