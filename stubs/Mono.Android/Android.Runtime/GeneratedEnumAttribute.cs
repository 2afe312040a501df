// Stand-in for Android.Runtime.GeneratedEnumAttribute: marks an int parameter bound as an enum.
namespace Android.Runtime
{
	[System.AttributeUsage (System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : System.Attribute
	{
	}
}
