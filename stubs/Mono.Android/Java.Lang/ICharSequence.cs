// Stand-in for Java.Lang.ICharSequence: a Java CharSequence (text, possibly with spans).
namespace Java.Lang
{
	public interface ICharSequence : Android.Runtime.IJavaObject
	{
		char CharAt (int index);
		int Length ();
		ICharSequence SubSequenceFormatted (int start, int end);
	}
}
