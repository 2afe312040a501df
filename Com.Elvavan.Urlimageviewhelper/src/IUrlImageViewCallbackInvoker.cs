/*
 * Bridges the image-loaded callback in both directions. OnLoaded forwards a managed call to a Java
 * callback object, and n_OnLoaded turns a Java call into a call on a managed
 * IUrlImageViewCallback. Only the string needs converting: the ImageView and Bitmap are Java
 * objects that travel as their handles, and the boolean passes through as a JNI primitive with no
 * wrapping.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;

namespace Com.Elvavan.Urlimageviewhelper
{
	[Register ("com/elvavan/urlimageviewhelper/UrlImageViewCallback", DoNotGenerateAcw = true)]
	internal partial class IUrlImageViewCallbackInvoker : Java.Lang.Object, IUrlImageViewCallback, IJavaObject, IDisposable
	{
		/// <summary>
		/// Looked up once per type; every handle passed to the constructor is checked against it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/elvavan/urlimageviewhelper/UrlImageViewCallback");

		/// <summary>
		/// Holds a global reference to the concrete class of the wrapped object. It backs
		/// ThresholdClass and the onLoaded lookup.
		/// </summary>
		IntPtr class_ref;
		static Delegate cb_onLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_Z;
		IntPtr id_onLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_Z;

		/// <summary>
		/// The local class reference from GetObjectClass is turned into a global reference and then
		/// released, so class_ref stays valid for the life of the wrapper.
		/// </summary>
		public IUrlImageViewCallbackInvoker (IntPtr handle, JniHandleOwnership transfer)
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
			get { return typeof (IUrlImageViewCallbackInvoker); }
		}

		public static IUrlImageViewCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IUrlImageViewCallback> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.elvavan.urlimageviewhelper.UrlImageViewCallback"));
			return handle;
		}

		/// <summary>
		/// Releases the global class reference once. Zeroing it makes a later Dispose skip the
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
		/// The delegate is created on first request and cached in a static field, so every
		/// registration reuses the same instance.
		/// </summary>
		static Delegate GetOnLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_ZHandler ()
		{
			if (cb_onLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_Z == null)
				cb_onLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_OnLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_Z);
			return cb_onLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_Z;
		}

		/// <summary>
		/// The trailing 'Z' in the signature is the boolean p3, which JNI delivers as a plain value
		/// and needs no unwrapping.
		/// </summary>
		static void n_OnLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, bool p3)
		{
			IUrlImageViewCallback __this = Java.Lang.Object.GetObject<IUrlImageViewCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			ImageView p0 = Java.Lang.Object.GetObject<ImageView> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Bitmap is looked up with DoNotTransfer; the Java caller keeps ownership of its
			// reference.
			Bitmap p1 = Java.Lang.Object.GetObject<Bitmap> (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.OnLoaded (p0, p1, p2, p3);
		}

		public void OnLoaded (ImageView p0, Bitmap p1, string p2, bool p3)
		{
			if (id_onLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_Z == IntPtr.Zero)
				id_onLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_Z = JNIEnv.GetMethodID (class_ref, "onLoaded", "(Landroid/widget/ImageView;Landroid/graphics/Bitmap;Ljava/lang/String;Z)V");
			// Only the string gets a new local reference, and it is deleted once the Java method
			// returns.
			IntPtr native_p2 = JNIEnv.NewString (p2);
			JNIEnv.CallVoidMethod (Handle, id_onLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_Z, new JValue [] { new JValue (p0), new JValue (p1), new JValue (native_p2), new JValue (p3) });
			JNIEnv.DeleteLocalRef (native_p2);
		}
	}
}
