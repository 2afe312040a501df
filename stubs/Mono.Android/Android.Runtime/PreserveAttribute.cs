// Stand-in for Android.Runtime.PreserveAttribute: tells the linker to keep a member (no linker runs here).
namespace Android.Runtime
{
	[System.AttributeUsage (System.AttributeTargets.All)]
	public sealed class PreserveAttribute : System.Attribute
	{
		public bool AllMembers;
		public bool Conditional;
	}
}
