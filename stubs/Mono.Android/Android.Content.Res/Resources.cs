// Stand-in for Android.Content.Res.Resources: the app's resource values by id (the device's runtime loads them) and the screen metrics.
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		internal readonly Dictionary<int, string> Strings = new Dictionary<int, string> ();
		internal readonly Dictionary<int, int> Colors = new Dictionary<int, int> ();
		internal readonly Dictionary<int, float> Dimensions = new Dictionary<int, float> ();

		internal Resources ()
		{
		}

		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics {
			WidthPixels = 720, HeightPixels = 1280, Density = 2, ScaledDensity = 2, DensityDpi = DisplayMetricsDensity.Xhigh,
		};

		static T Find<T> (Dictionary<int, T> table, int id)
		{
			lock (table)
				if (table.TryGetValue (id, out var value))
					return value;
			throw new NotFoundException ("Resource ID #0x" + id.ToString ("x"));
		}

		public string GetString (int id) => Find (Strings, id);

		public Color GetColor (int id) => new Color (Find (Colors, id));

		public float GetDimension (int id) => Find (Dimensions, id);

		public Drawable GetDrawable (int id) => new ResourceDrawable (id);

		public int GetDimensionPixelSize (int id) => (int) (GetDimension (id) + 0.5f);

		public class NotFoundException : Java.Lang.Exception
		{
			public NotFoundException (string name)
				: base (name)
			{
			}
		}

		public sealed class Theme : Java.Lang.Object
		{
			public TypedArray ObtainStyledAttributes (IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) =>
				new TypedArray (Android.App.Device.ResolveAttributes (set, attrs));
		}
	}
}
