// Stand-in for Android.Runtime.JNINativeWrapper: hands back the delegate that Java would call (no Java VM calls it here).
using System;

namespace Android.Runtime
{
	public static class JNINativeWrapper
	{
		public static Delegate CreateDelegate (Delegate dlg) => dlg ?? throw new ArgumentNullException (nameof (dlg));
	}
}
