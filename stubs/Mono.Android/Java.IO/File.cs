// Stand-in for Java.IO.File: a path on the real file system.
using System.IO;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public static readonly string Separator = "/";

		public File (string pathname)
		{
			Path = pathname.Length > 1 ? pathname.TrimEnd ('/') : pathname;
		}

		public File (File parent, string child)
			: this (parent == null ? child : System.IO.Path.Combine (parent.Path, child))
		{
		}

		public File (string parent, string child)
			: this (parent == null ? child : System.IO.Path.Combine (parent, child))
		{
		}

		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath (Path);

		public bool Exists () => System.IO.File.Exists (Path) || Directory.Exists (Path);

		public bool Mkdir () => Directory.Exists (System.IO.Path.GetDirectoryName (AbsolutePath)) && Mkdirs ();

		public bool Mkdirs ()
		{
			if (Exists ())
				return false;
			try {
				Directory.CreateDirectory (Path);
				return true;
			} catch (IOException) {
				return false;
			} catch (System.UnauthorizedAccessException) {
				return false;
			}
		}

		public override string ToString () => Path;
	}
}
