// Stand-in for Android.Runtime.JavaList and JavaList<T>: wrap a Java list; no Java VM exists, so an empty handle gives null.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
	public class JavaList : Java.Lang.Object
	{
		public static IList FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => null;

		public static IntPtr ToLocalJniHandle (IList items) => IntPtr.Zero;
	}

	public class JavaList<T> : JavaList
	{
		public static new IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => null;
	}
}
