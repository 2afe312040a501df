/*
 * Extension method that unwraps a managed object from a Java wrapper by reading its public
 * Instance property through reflection. It returns null when the wrapper has no such property or
 * when the value is not a T.
 */
namespace Velsavo.NewAndroidApp
{
    public static class ObjectTypeHelper
	{
		public static T Cast<T>(this Java.Lang.Object obj) where T : class
		{
			var propertyInfo = obj.GetType().GetProperty("Instance");
			return propertyInfo == null ? null : propertyInfo.GetValue(obj, null) as T;
		}
    }
}
