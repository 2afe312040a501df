// Stand-in for Java.Lang.Throwable: a Java exception seen from .NET.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public class Throwable : System.Exception, IJavaObject
	{
		public Throwable ()
		{
		}

		public Throwable (string message)
			: base (message)
		{
		}

		public IntPtr Handle => IntPtr.Zero;

		public void Dispose ()
		{
		}
	}
}
