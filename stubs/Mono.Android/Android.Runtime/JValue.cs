// Stand-in for Android.Runtime.JValue: one argument of a JNI call.
using System;

namespace Android.Runtime
{
	public struct JValue
	{
		readonly IntPtr l;
		readonly bool z;

		public JValue (IntPtr value)
		{
			l = value;
			z = false;
		}

		public JValue (IJavaObject value)
			: this (value == null ? IntPtr.Zero : value.Handle)
		{
		}

		public JValue (bool value)
		{
			l = IntPtr.Zero;
			z = value;
		}
	}
}
