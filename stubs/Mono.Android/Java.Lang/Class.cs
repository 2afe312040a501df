// Stand-in for Java.Lang.Class: a class of the stand-in, found by its Java name (android.webkit.WebView is Android.Webkit.WebView).
using System;
using System.Linq;

namespace Java.Lang
{
	public sealed class Class : Object
	{
		internal Class (Type type)
		{
			Type = type;
		}

		internal Type Type { get; }

		public string Name => Type.FullName;

		public string SimpleName => Type.Name;

		public static Class FromType (Type type) => new Class (type);

		public static Class ForName (string className)
		{
			var name = string.Join (".", className.Split ('.').Select (s => s.Length == 0 ? s : char.ToUpperInvariant (s [0]) + s.Substring (1)));
			var type = typeof (Class).Assembly.GetType (name) ?? Type.GetType (className);
			if (type == null)
				throw new ClassNotFoundException (className);
			return new Class (type);
		}

		public Reflect.Method GetMethod (string name, params Class[] parameterTypes)
		{
			var types = (parameterTypes ?? new Class [0]).Select (c => c.Type).ToArray ();
			var method = Type.GetMethod (char.ToUpperInvariant (name [0]) + name.Substring (1), types) ?? Type.GetMethod (name, types);
			if (method == null)
				throw new NoSuchMethodException (name);
			return new Reflect.Method (method);
		}
	}
}
