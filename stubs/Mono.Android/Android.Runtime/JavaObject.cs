// Stand-in for Android.Runtime.JavaObject: a .NET value carried as a Java.Lang.Object.
namespace Android.Runtime
{
	public sealed class JavaObject : Java.Lang.Object
	{
		public JavaObject (object instance)
		{
			Instance = instance;
		}

		public object Instance { get; }

		/// <summary>The value as a Java object: Java objects as they are, strings, ints and bools boxed, anything else wrapped.</summary>
		public static Java.Lang.Object ToJava (object value) => value switch {
			null => null,
			Java.Lang.Object o => o,
			string s => new Java.Lang.String (s),
			int i => new Java.Lang.Integer (i),
			bool b => new Java.Lang.Boolean (b),
			_ => new JavaObject (value),
		};

		public override string ToString () => Instance?.ToString ();
	}
}
