// Stand-in for Android.Runtime.InputStreamInvoker: a Java InputStream seen as a Stream; no Java VM exists, so an empty handle gives null.
using System;
using System.IO;

namespace Android.Runtime
{
	public class InputStreamInvoker
	{
		public static Stream FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => null;
	}
}
