// Stand-in for Android.Util.DisplayMetrics: the size and density of the screen.
namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; }
		public DisplayMetricsDensity DensityDpi { get; set; }
		public float ScaledDensity { get; set; }
		public int HeightPixels { get; set; }
		public int WidthPixels { get; set; }
	}
}
