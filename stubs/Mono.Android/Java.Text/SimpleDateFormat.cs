// Stand-in for Java.Text.SimpleDateFormat: formats a date in the device's time zone with a Java date pattern.
using System;
using System.Globalization;
using System.Text;

namespace Java.Text
{
	public class SimpleDateFormat : Java.Lang.Object
	{
		readonly string pattern;

		public SimpleDateFormat (string pattern)
		{
			this.pattern = pattern;
		}

		/// <summary>Letters y M d E a H h m s S and 'quoted text'; other letters throw, as Java rejects unknown ones.</summary>
		public string Format (Java.Util.Date date)
		{
			var t = DateTimeOffset.FromUnixTimeMilliseconds (date.Time).ToLocalTime ();
			var names = CultureInfo.CurrentCulture.DateTimeFormat;
			var sb = new StringBuilder ();
			for (int i = 0; i < pattern.Length;) {
				char c = pattern [i];
				int n = 1;
				while (i + n < pattern.Length && pattern [i + n] == c)
					n++;
				if (c == '\'') {
					int end = pattern.IndexOf ('\'', i + 1);
					if (end < 0)
						throw new ArgumentException ("Unterminated quote");
					sb.Append (end == i + 1 ? "'" : pattern.Substring (i + 1, end - i - 1));
					i = end + 1;
					continue;
				}
				string Num (int v) => v.ToString ().PadLeft (n, '0');
				sb.Append (c switch {
					'y' => n == 2 ? (t.Year % 100).ToString ("D2") : Num (t.Year),
					'M' => n >= 4 ? names.GetMonthName (t.Month) : n == 3 ? names.GetAbbreviatedMonthName (t.Month) : Num (t.Month),
					'd' => Num (t.Day),
					'E' => n >= 4 ? names.GetDayName (t.DayOfWeek) : names.GetAbbreviatedDayName (t.DayOfWeek),
					'a' => t.Hour < 12 ? "AM" : "PM",
					'H' => Num (t.Hour),
					'h' => Num (t.Hour % 12 == 0 ? 12 : t.Hour % 12),
					'm' => Num (t.Minute),
					's' => Num (t.Second),
					'S' => Num (t.Millisecond),
					_ when char.IsLetter (c) => throw new ArgumentException ("Illegal pattern character '" + c + "'"),
					_ => pattern.Substring (i, n),
				});
				i += n;
			}
			return sb.ToString ();
		}
	}
}
