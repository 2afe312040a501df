using System;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;

namespace Com.Elvavan.Urlimageviewhelper
{
	[Register ("com/elvavan/urlimageviewhelper/UrlImageViewCallback", "", "Com.Elvavan.Urlimageviewhelper.IUrlImageViewCallbackInvoker")]
	public interface IUrlImageViewCallback : IJavaObject, IDisposable
	{
		[Register ("onLoaded", "(Landroid/widget/ImageView;Landroid/graphics/Bitmap;Ljava/lang/String;Z)V", "GetOnLoaded_Landroid_widget_ImageView_Landroid_graphics_Bitmap_Ljava_lang_String_ZHandler:Com.Elvavan.Urlimageviewhelper.IUrlImageViewCallbackInvoker, PicassoJarBinding")]
		void OnLoaded (ImageView p0, Bitmap p1, string p2, bool p3);
	}
}
