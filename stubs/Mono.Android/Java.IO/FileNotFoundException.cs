// Stand-in for Java.IO.FileNotFoundException: thrown when a file to read does not exist.
namespace Java.IO
{
	public class FileNotFoundException : IOException
	{
		public FileNotFoundException ()
		{
		}

		public FileNotFoundException (string message)
			: base (message)
		{
		}
	}
}
