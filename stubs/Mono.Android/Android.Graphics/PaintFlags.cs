// Stand-in for Android.Graphics.PaintFlags (Paint.*_FLAG).
using System;

namespace Android.Graphics
{
	[Flags]
	public enum PaintFlags
	{
		AntiAlias = 1,
		FilterBitmap = 2,
		UnderlineText = 8,
	}
}
