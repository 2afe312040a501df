// Stand-in for Java.Lang.Boolean: a boxed bool.
namespace Java.Lang
{
	public sealed class Boolean : Object
	{
		readonly bool value;

		public Boolean (bool value)
		{
			this.value = value;
		}

		public bool BooleanValue () => value;

		public override string ToString () => value ? "true" : "false";
	}
}
