// Stand-in for Android.Text.SpanTypes, with Android's values.
namespace Android.Text
{
	[System.Flags]
	public enum SpanTypes
	{
		InclusiveExclusive = 17,
		InclusiveInclusive = 18,
		ExclusiveExclusive = 33,
		ExclusiveInclusive = 34,
	}
}
