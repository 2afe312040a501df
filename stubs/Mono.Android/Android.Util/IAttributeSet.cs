// Stand-in for Android.Util.IAttributeSet: the attributes of a view element in a layout file.
using Android.Runtime;

namespace Android.Util
{
	public interface IAttributeSet : IJavaObject
	{
		int AttributeCount { get; }
		string GetAttributeName (int index);
		string GetAttributeValue (int index);
	}
}
