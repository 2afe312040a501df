/*
 * Empty class with only a constructor that does nothing; it holds no data and has no behavior.
 */
namespace Velsavo.NewAndroidApp
{
	public class MyClass
	{
		public MyClass()
		{
		}
	}
}
