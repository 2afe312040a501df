// Stand-in for Android.Widget.ImageView: keeps its image (resource id, bitmap, drawable or URI) and scale type.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class ImageView : View
	{
		public ImageView (Context context) : base (context)
		{
		}

		public ImageView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public ImageView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public Drawable Drawable { get; private set; }
		internal int ImageResource { get; private set; }
		internal Bitmap ImageBitmap { get; private set; }
		internal Android.Net.Uri ImageUri { get; private set; }
		internal ScaleType ImageScaleType { get; private set; }

		void SetImage (int resId, Bitmap bm, Drawable drawable, Android.Net.Uri uri)
		{
			ImageResource = resId;
			ImageBitmap = bm;
			Drawable = drawable;
			ImageUri = uri;
			Invalidate ();
		}

		public virtual void SetImageResource (int resId) => SetImage (resId, null, null, null);

		public virtual void SetImageBitmap (Bitmap bm) => SetImage (0, bm, null, null);

		public virtual void SetImageDrawable (Drawable drawable) => SetImage (0, null, drawable, null);

		public virtual void SetImageURI (Android.Net.Uri uri) => SetImage (0, null, null, uri);

		public void SetScaleType (ScaleType scaleType)
		{
			ImageScaleType = scaleType;
		}

		public sealed class ScaleType : Java.Lang.Object
		{
			readonly string name;

			ScaleType (string name)
			{
				this.name = name;
			}

			public static ScaleType CenterCrop { get; } = new ScaleType ("CENTER_CROP");

			public override string ToString () => name;
		}
	}
}
