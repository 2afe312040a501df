// Stand-in for Android.Text.Method.PasswordTransformationMethod: shows each character as a dot.
using Android.Views;
using Java.Lang;

namespace Android.Text.Method
{
	public class PasswordTransformationMethod : Object, ITransformationMethod
	{
		public ICharSequence GetTransformationFormatted (ICharSequence source, View view) =>
			new SpannableString (new string ('\u2022', source.Length ()));
	}
}
