// Stand-in for Java.Lang.Reflect.Method: calls a stand-in method by reflection.
using System.Linq;
using System.Reflection;

namespace Java.Lang.Reflect
{
	public sealed class Method : Object
	{
		readonly MethodInfo method;

		internal Method (MethodInfo method)
		{
			this.method = method;
		}

		public Object Invoke (Object receiver, params Object[] args)
		{
			try {
				return method.Invoke (receiver, args?.Cast<object> ().ToArray ()) as Object;
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
		}
	}
}
