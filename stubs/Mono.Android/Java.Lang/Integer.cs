// Stand-in for Java.Lang.Integer: a boxed int.
namespace Java.Lang
{
	public sealed class Integer : Object
	{
		readonly int value;

		public Integer (int value)
		{
			this.value = value;
		}

		public int IntValue () => value;

		public override string ToString () => value.ToString ();
	}
}
