// Stand-in for Android.Util.DisplayMetricsDensity: screen density classes in dots per inch.
namespace Android.Util
{
	public enum DisplayMetricsDensity
	{
		Low = 120,
		Medium = 160,
		High = 240,
		Xhigh = 320,
		Xxhigh = 480,
	}
}
