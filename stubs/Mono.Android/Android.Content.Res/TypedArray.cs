// Stand-in for Android.Content.Res.TypedArray: a view's styled attribute values by index, read from its layout element.
using System.Collections.Generic;
using System.Globalization;
using Android.Graphics;

namespace Android.Content.Res
{
	public class TypedArray : Java.Lang.Object
	{
		readonly IDictionary<int, string> values;

		internal TypedArray (IDictionary<int, string> values)
		{
			this.values = values;
		}

		string Raw (int index) => values.TryGetValue (index, out var v) ? v : null;

		internal static float ParseDimension (string s)
		{
			var unit = s.TrimStart ('-', '.', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
			var n = float.Parse (s.Substring (0, s.Length - unit.Length), CultureInfo.InvariantCulture);
			var m = Android.App.Device.Resources.DisplayMetrics;
			return unit == "dp" || unit == "dip" ? n * m.Density : unit == "sp" ? n * m.ScaledDensity : n;
		}

		public bool GetBoolean (int index, bool defValue) => Raw (index) is string s ? bool.Parse (s) : defValue;

		public float GetFloat (int index, float defValue) => Raw (index) is string s ? float.Parse (s, CultureInfo.InvariantCulture) : defValue;

		public Color GetColor (int index, int defValue) => new Color (Raw (index) is string s ? Color.ParseColor (s) : defValue);

		public float GetDimension (int index, float defValue) => Raw (index) is string s ? ParseDimension (s) : defValue;

		public int GetDimensionPixelSize (int index, int defValue) => Raw (index) is string s ? (int) (ParseDimension (s) + 0.5f) : defValue;

		public void Recycle ()
		{
		}
	}
}
