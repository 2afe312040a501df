// Stand-in for Java.Lang.String: a boxed .NET string.
namespace Java.Lang
{
	public sealed class String : Object
	{
		readonly string value;

		public String (string value)
		{
			this.value = value;
		}

		public override string ToString () => value;
	}
}
