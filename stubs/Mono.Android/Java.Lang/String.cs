// Stand-in for Java.Lang.String: a boxed .NET string; Format reads Java's %s, %d and %n$s formats.
using System.Text.RegularExpressions;

namespace Java.Lang
{
	public sealed class String : Object
	{
		readonly string value;

		public String (string value)
		{
			this.value = value;
		}

		public static string Format (string format, params Object[] args)
		{
			int next = 0;
			return Regex.Replace (format, @"%(?:(\d+)\$)?([sd%n])", m => m.Groups [2].Value switch {
				"%" => "%",
				"n" => "\n",
				_ => args [m.Groups [1].Success ? int.Parse (m.Groups [1].Value) - 1 : next++]?.ToString () ?? "null",
			});
		}

		public override string ToString () => value;
	}
}
