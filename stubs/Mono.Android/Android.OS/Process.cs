// Stand-in for Android.OS.Process: the app's own process (killing it ends the program).
namespace Android.OS
{
	public class Process : Java.Lang.Object
	{
		public static int MyPid () => System.Environment.ProcessId;

		public static void KillProcess (int pid)
		{
			if (pid == MyPid ())
				System.Environment.Exit (0);
		}
	}
}
