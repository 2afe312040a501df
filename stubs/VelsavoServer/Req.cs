// Stand-in for the back end's request object: what one call to a handler carries (query, form or multipart fields, files, cookie, user).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace VelsavoServer
{
	public class Req
	{
		public readonly string Method, Name, Cookie;
		public readonly Uri Url;
		public readonly byte[] Body;
		public readonly Dictionary<string, List<string>> Args = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
		public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The caller: by form code (formCode, FormCode, fc), else by cookie, else the device's signed-in user.</summary>
		public User User;
		public int Status = 200;

		public Req(string method, Uri url, Dictionary<string, string> head, byte[] body)
		{
			Method = method;
			Url = url;
			Body = body;
			Name = System.IO.Path.GetFileNameWithoutExtension(url.AbsolutePath);
			head.TryGetValue("Cookie", out Cookie);
			Add(url.Query.TrimStart('?'));
			var type = head.GetValueOrDefault("Content-Type") ?? "";
			if (type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
				Multipart(type.Substring(type.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"'));
			else if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
				Add(Encoding.UTF8.GetString(body));
		}

		public string this[string key] => Args.TryGetValue(key, out var v) ? v[0] : null;
		public List<string> All(string key) => Args.TryGetValue(key, out var v) ? v : new List<string>();
		public int Int(string key) => int.TryParse(this[key], out var i) ? i : 0;
		public long Long(string key) => long.TryParse(this[key], out var i) ? i : 0;
		public decimal Dec(string key) => decimal.TryParse(this[key], NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : 0;
		public string FormCode => this["formCode"] ?? this["fc"];

		void Add(string s)
		{
			foreach (var p in s.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int i = p.IndexOf('=');
				Put(WebUtility.UrlDecode(i < 0 ? p : p.Substring(0, i)).Trim(), i < 0 ? "" : WebUtility.UrlDecode(p.Substring(i + 1)));
			}
		}

		void Put(string key, string value)
		{
			if (!Args.TryGetValue(key, out var l))
				Args[key] = l = new List<string>();
			l.Add(value);
		}

		void Multipart(string boundary)
		{
			foreach (var part in Encoding.Latin1.GetString(Body).Split("--" + boundary)) {
				int i = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				var name = Regex.Match(i < 0 ? "" : part.Substring(0, i), "(?<![a-z])name=\"?([^\";\r\n]*)");
				if (!name.Success)
					continue;
				var data = Encoding.Latin1.GetBytes(part.Substring(i + 4, part.Length - i - 4 - (part.EndsWith("\r\n") ? 2 : 0)));
				if (part.Substring(0, i).Contains("filename"))
					Files[name.Groups[1].Value] = data;
				else
					Put(name.Groups[1].Value, Encoding.UTF8.GetString(data));
			}
		}
	}
}
