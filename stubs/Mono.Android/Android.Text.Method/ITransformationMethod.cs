// Stand-in for Android.Text.Method.ITransformationMethod: how a TextView shows its text (e.g. as dots).
using Android.Views;
using Java.Lang;

namespace Android.Text.Method
{
	public interface ITransformationMethod : Android.Runtime.IJavaObject
	{
		ICharSequence GetTransformationFormatted (ICharSequence source, View view);
	}
}
