// Stand-in for Java.Util.Date: an instant in milliseconds since 1970 (UTC).
using System;

namespace Java.Util
{
	public class Date : Java.Lang.Object
	{
		public Date ()
			: this (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ())
		{
		}

		public Date (long date)
		{
			Time = date;
		}

		public long Time { get; set; }
	}
}
