// Stand-in for Android.Text.Html: FromHtml gives the plain text of an HTML fragment, as Android shows it.
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
	public class Html : Java.Lang.Object
	{
		public static ISpanned FromHtml (string source)
		{
			string s = Regex.Replace (source ?? "", @"\s+", " ");
			s = Regex.Replace (s, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
			s = Regex.Replace (s, @"</?(p|div)\b[^>]*>", "\n\n", RegexOptions.IgnoreCase);
			s = Regex.Replace (s, @"<[^>]*>", "");
			return new SpannableString (WebUtility.HtmlDecode (s));
		}
	}
}
