// Stand-in for Android.Runtime.ResourceIdManager: would renumber library resource ids; the stand-in has no libraries to merge, so nothing changes.
namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues ()
		{
		}
	}
}
