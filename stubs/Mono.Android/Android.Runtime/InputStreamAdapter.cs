// Stand-in for Android.Runtime.InputStreamAdapter: a Stream handed to Java; no Java VM exists, so the handle is empty.
using System;
using System.IO;

namespace Android.Runtime
{
	public class InputStreamAdapter : Java.Lang.Object
	{
		public static IntPtr ToLocalJniHandle (Stream value) => IntPtr.Zero;
	}
}
