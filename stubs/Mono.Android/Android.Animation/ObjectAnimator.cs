// Stand-in for Android.Animation.ObjectAnimator: Start sets the target's property to the end value at once (no frames are drawn).
using System.Reflection;

namespace Android.Animation
{
	public sealed class ObjectAnimator : Java.Lang.Object
	{
		Java.Lang.Object target;
		string propertyName;
		float[] values;

		public long Duration { get; private set; } = 300;
		public ITimeInterpolator Interpolator { get; private set; }

		public static ObjectAnimator OfFloat (Java.Lang.Object target, string propertyName, params float[] values) =>
			new ObjectAnimator { target = target, propertyName = propertyName, values = values };

		public ObjectAnimator SetDuration (long duration)
		{
			Duration = duration;
			return this;
		}

		public void SetInterpolator (ITimeInterpolator value)
		{
			Interpolator = value;
		}

		/// <summary>Calls the Java-style setter (set + Property) with the last value, as the animation's end does.</summary>
		public void Start ()
		{
			string setter = "set" + char.ToUpperInvariant (propertyName [0]) + propertyName.Substring (1);
			target.GetType ().GetMethod (setter, BindingFlags.Public | BindingFlags.Instance, new[] { typeof (float) })
				?.Invoke (target, new object[] { values [values.Length - 1] });
		}
	}
}
