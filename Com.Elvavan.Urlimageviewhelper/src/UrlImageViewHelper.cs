/*
 * Exposes the Java helper class's static API to managed code. Static properties read the
 * downloader list, the pending-download count, the request-properties callback and the
 * bitmap-scaling flag. SetUrlDrawable starts loading a URL into an ImageView. Every static call
 * first resolves its method ID lazily into a static field, then calls through class_ref, which
 * finds the Java class on demand and stores its handle. A nested interface and invoker bridge the
 * request-headers callback in both directions, using the same pattern as the other invoker types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Android.Content;

namespace Com.Elvavan.Urlimageviewhelper
{
	[Register ("com/elvavan/urlimageviewhelper/UrlImageViewHelper", DoNotGenerateAcw = true)]
	public sealed class UrlImageViewHelper : Java.Lang.Object
	{
		/// <summary>
		/// Filled in by JNIEnv.FindClass through class_ref on first use, and reused on every later
		/// call.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Static because the class is fixed, so one cached method ID serves every call and every
		/// instance.
		/// </summary>
		static IntPtr id_ctor;
		static IntPtr id_getDownloaders;
		static IntPtr id_getPendingDownloads;
		static IntPtr id_getRequestPropertiesCallback;
		static IntPtr id_setRequestPropertiesCallback_Lcom_elvavan_urlimageviewhelper_UrlImageViewHelper_RequestPropertiesCallback_;
		static IntPtr id_getUseBitmapScaling;
		static IntPtr id_setUseBitmapScaling_Z;
		static IntPtr id_cleanup_Landroid_content_Context_;
		static IntPtr id_cleanup_Landroid_content_Context_J;
		static IntPtr id_copyStream_Ljava_io_InputStream_Ljava_io_OutputStream_;
		static IntPtr id_getCachedBitmap_Ljava_lang_String_;
		static IntPtr id_getFilenameForUrl_Ljava_lang_String_;
		static IntPtr id_loadUrlDrawable_Landroid_content_Context_Ljava_lang_String_;
		static IntPtr id_loadUrlDrawable_Landroid_content_Context_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlImageViewCallback_;
		static IntPtr id_loadUrlDrawable_Landroid_content_Context_Ljava_lang_String_J;
		static IntPtr id_loadUrlDrawable_Landroid_content_Context_Ljava_lang_String_JLcom_elvavan_urlimageviewhelper_UrlImageViewCallback_;
		static IntPtr id_remove_Ljava_lang_String_;
		static IntPtr id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_;
		static IntPtr id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_Landroid_graphics_drawable_Drawable_;
		static IntPtr id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_Landroid_graphics_drawable_Drawable_Lcom_elvavan_urlimageviewhelper_UrlImageViewCallback_;
		static IntPtr id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_Landroid_graphics_drawable_Drawable_J;
		static IntPtr id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_Landroid_graphics_drawable_Drawable_JLcom_elvavan_urlimageviewhelper_UrlImageViewCallback_;
		static IntPtr id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_Lcom_elvavan_urlimageviewhelper_UrlImageViewCallback_;
		static IntPtr id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_I;
		static IntPtr id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_ILcom_elvavan_urlimageviewhelper_UrlImageViewCallback_;
		static IntPtr id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_IJ;
		static IntPtr id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_IJLcom_elvavan_urlimageviewhelper_UrlImageViewCallback_;

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes over the given
		/// reference.
		/// </summary>
		internal UrlImageViewHelper (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public UrlImageViewHelper ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java peer already exists for this object, so no new Java
			// instance is created.
			if (Handle != IntPtr.Zero)
				return;

			if (GetType () != typeof (UrlImageViewHelper)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// Creation happens in two steps. StartCreateInstance allocates the object and returns
			// a local reference, which SetHandle takes over. FinishCreateInstance then runs the
			// no-argument Java constructor on it.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// java_class_handle is passed by ref, so the first lookup stores the class handle and
		/// later reads return the stored value.
		/// </summary>
		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/elvavan/urlimageviewhelper/UrlImageViewHelper", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (UrlImageViewHelper); }
		}

		/// <summary>
		/// Returns the Java ArrayList wrapped as IList&lt;IUrlDownloader&gt;. TransferLocalRef
		/// hands the local reference from the call to the wrapper.
		/// </summary>
		public static IList<IUrlDownloader> Downloaders {
			[Register ("getDownloaders", "()Ljava/util/ArrayList;", "GetGetDownloadersHandler")]
			get {
				if (id_getDownloaders == IntPtr.Zero)
					id_getDownloaders = JNIEnv.GetStaticMethodID (class_ref, "getDownloaders", "()Ljava/util/ArrayList;");
				return JavaList<IUrlDownloader>.FromJniHandle (JNIEnv.CallStaticObjectMethod (class_ref, id_getDownloaders), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Asks Java on every read; the count itself is never cached on the managed side.
		/// </summary>
		public static int PendingDownloads {
			[Register ("getPendingDownloads", "()I", "GetGetPendingDownloadsHandler")]
			get {
				if (id_getPendingDownloads == IntPtr.Zero)
					id_getPendingDownloads = JNIEnv.GetStaticMethodID (class_ref, "getPendingDownloads", "()I");
				return JNIEnv.CallStaticIntMethod (class_ref, id_getPendingDownloads);
			}
		}

		/// <summary>
		/// The interface's Register attribute names IRequestPropertiesCallbackInvoker as the
		/// wrapper type for Java implementations. TransferLocalRef gives the returned reference to
		/// that wrapper.
		/// </summary>
		public static IRequestPropertiesCallback RequestPropertiesCallback {
			[Register ("getRequestPropertiesCallback", "()Lcom/elvavan/urlimageviewhelper/UrlImageViewHelper$RequestPropertiesCallback;", "GetGetRequestPropertiesCallbackHandler")]
			get {
				if (id_getRequestPropertiesCallback == IntPtr.Zero)
					id_getRequestPropertiesCallback = JNIEnv.GetStaticMethodID (class_ref, "getRequestPropertiesCallback", "()Lcom/elvavan/urlimageviewhelper/UrlImageViewHelper$RequestPropertiesCallback;");
				return Java.Lang.Object.GetObject<IRequestPropertiesCallback> (JNIEnv.CallStaticObjectMethod (class_ref, id_getRequestPropertiesCallback), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// "()Z": no arguments and a boolean result, read through CallStaticBooleanMethod.
		/// </summary>
		public static bool UseBitmapScaling {
			[Register ("getUseBitmapScaling", "()Z", "GetGetUseBitmapScalingHandler")]
			get {
				if (id_getUseBitmapScaling == IntPtr.Zero)
					id_getUseBitmapScaling = JNIEnv.GetStaticMethodID (class_ref, "getUseBitmapScaling", "()Z");
				return JNIEnv.CallStaticBooleanMethod (class_ref, id_getUseBitmapScaling);
			}
		}

		/// <summary>
		/// The URL is turned into a Java string for the call and its local reference freed
		/// afterwards. The ImageView is passed as its own handle.
		/// </summary>
		[Register ("setUrlDrawable", "(Landroid/widget/ImageView;Ljava/lang/String;)V", "")]
		public static void SetUrlDrawable (Android.Widget.ImageView p0, string p1)
		{
			if (id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_ == IntPtr.Zero)
				id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "setUrlDrawable", "(Landroid/widget/ImageView;Ljava/lang/String;)V");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setUrlDrawable_Landroid_widget_ImageView_Ljava_lang_String_, new JValue [] { new JValue (p0), new JValue (native_p1) });
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Implemented to supply request headers for a given Context and URL. The Register
		/// attribute ties the Java interface name to the invoker that wraps Java implementations.
		/// </summary>
		[Register ("com/elvavan/urlimageviewhelper/UrlImageViewHelper$RequestPropertiesCallback", "", "Com.Elvavan.Urlimageviewhelper.UrlImageViewHelper/IRequestPropertiesCallbackInvoker")]
		public interface IRequestPropertiesCallback : IJavaObject, IDisposable
		{
			/// <summary>
			/// Returns a non-generic IList because the Java signature returns a raw
			/// java.util.ArrayList.
			/// </summary>
			[Register ("getHeadersForRequest", "(Landroid/content/Context;Ljava/lang/String;)Ljava/util/ArrayList;", "GetGetHeadersForRequest_Landroid_content_Context_Ljava_lang_String_Handler:Com.Elvavan.Urlimageviewhelper.UrlImageViewHelper/IRequestPropertiesCallbackInvoker, PicassoJarBinding")]
			IList GetHeadersForRequest (Context p0, string p1);
		}

		[Register ("com/elvavan/urlimageviewhelper/UrlImageViewHelper$RequestPropertiesCallback", DoNotGenerateAcw = true)]
		internal partial class IRequestPropertiesCallbackInvoker : Java.Lang.Object, IRequestPropertiesCallback, IJavaObject, IDisposable
		{
			/// <summary>
			/// The Java class for the callback interface, looked up once; Validate tests handles
			/// against it.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/elvavan/urlimageviewhelper/UrlImageViewHelper$RequestPropertiesCallback");

			/// <summary>
			/// Global reference to the wrapped object's concrete class, created in the constructor
			/// and released in Dispose.
			/// </summary>
			IntPtr class_ref;
			static Delegate cb_getHeadersForRequest_Landroid_content_Context_Ljava_lang_String_;
			IntPtr id_getHeadersForRequest_Landroid_content_Context_Ljava_lang_String_;

			/// <summary>
			/// Validate runs before the base constructor, so an object that does not implement the
			/// callback throws InvalidCastException.
			/// </summary>
			public IRequestPropertiesCallbackInvoker (IntPtr handle, JniHandleOwnership transfer)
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
				get { return typeof (IRequestPropertiesCallbackInvoker); }
			}

			public static IRequestPropertiesCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return Java.Lang.Object.GetObject<IRequestPropertiesCallback> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.elvavan.urlimageviewhelper.UrlImageViewHelper.RequestPropertiesCallback"));
				return handle;
			}

			/// <summary>
			/// Deleting the global reference and zeroing it means a repeated Dispose skips the
			/// delete.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Built once and cached; the delegate's Func signature takes the JNI env, this,
			/// Context and String, and returns a list handle.
			/// </summary>
			static Delegate GetGetHeadersForRequest_Landroid_content_Context_Ljava_lang_String_Handler ()
			{
				if (cb_getHeadersForRequest_Landroid_content_Context_Ljava_lang_String_ == null)
					cb_getHeadersForRequest_Landroid_content_Context_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetHeadersForRequest_Landroid_content_Context_Ljava_lang_String_);
				return cb_getHeadersForRequest_Landroid_content_Context_Ljava_lang_String_;
			}

			/// <summary>
			/// Called by Java on a managed implementation: unwraps the Context and URL, then passes
			/// the managed result back as a Java list.
			/// </summary>
			static IntPtr n_GetHeadersForRequest_Landroid_content_Context_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				IRequestPropertiesCallback __this = Java.Lang.Object.GetObject<IRequestPropertiesCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				Context p0 = Java.Lang.Object.GetObject<Context> (native_p0, JniHandleOwnership.DoNotTransfer);
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				// JavaList.ToLocalJniHandle turns the managed IList into a local reference to a
				// Java list, which is returned to the Java caller as the method's result.
				IntPtr __ret = JavaList.ToLocalJniHandle (__this.GetHeadersForRequest (p0, p1));
				return __ret;
			}

			/// <summary>
			/// Calls the Java implementation directly, caching the method ID on first use.
			/// </summary>
			public IList GetHeadersForRequest (Context p0, string p1)
			{
				if (id_getHeadersForRequest_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
					id_getHeadersForRequest_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getHeadersForRequest", "(Landroid/content/Context;Ljava/lang/String;)Ljava/util/ArrayList;");
				IntPtr native_p1 = JNIEnv.NewString (p1);
				// The returned ArrayList reference is taken over by the JavaList wrapper. The URL
				// string reference is freed only after the call, since Java reads it during the
				// call.
				IList __ret = JavaList.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getHeadersForRequest_Landroid_content_Context_Ljava_lang_String_, new JValue [] { new JValue (p0), new JValue (native_p1) }), JniHandleOwnership.TransferLocalRef);
				JNIEnv.DeleteLocalRef (native_p1);
				return __ret;
			}
		}
	}
}
