// Stand-in for Java.Lang.StringBuilder: builds a string by appending.
namespace Java.Lang
{
	public sealed class StringBuilder : Object
	{
		readonly System.Text.StringBuilder text = new System.Text.StringBuilder ();

		public StringBuilder Append (string str)
		{
			text.Append (str);
			return this;
		}

		public StringBuilder Append (long l)
		{
			text.Append (l);
			return this;
		}

		public StringBuilder Append (char c)
		{
			text.Append (c);
			return this;
		}

		public override string ToString () => text.ToString ();
	}
}
